// Part of the plain stand-in for the Unity engine (Unity is not available here): WWW and
// UnityWebRequest, handed on to the framework's HTTP client. A local file finishes at once.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	internal static class Fetch
	{
		private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		/// <summary>The body, or the error text; a local path or file:// URL is read at once.</summary>
		public static Task<byte[]> Start(string url)
		{
			if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
			{
				return Task.Run(async () =>
				{
					using (HttpResponseMessage response = await Client.GetAsync(url).ConfigureAwait(false))
					{
						if (!response.IsSuccessStatusCode)
							throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
						return await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					}
				});
			}
			string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? url.Substring("file://".Length) : url;
			var done = new TaskCompletionSource<byte[]>();
			try
			{
				done.SetResult(File.ReadAllBytes(path));
			}
			catch (Exception e)
			{
				done.SetException(e);
			}
			return done.Task;
		}

		/// <summary>Frames take no real time here, so a yielded request holds its frame until the response has arrived.</summary>
		public static bool Arrived(Task task)
		{
			try
			{
				task.Wait();
			}
			catch (AggregateException)
			{
			}
			return true;
		}

		public static string Error(Task<byte[]> task)
		{
			if (!task.IsFaulted)
				return null;
			Exception e = task.Exception.GetBaseException();
			return e.Message;
		}
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		protected readonly Task<byte[]> m_Task;

		public WWW(string url)
		{
			this.url = url;
			m_Task = Fetch.Start(url);
		}

		public string url { get; private set; }

		public bool isDone { get { return m_Task.IsCompleted; } }

		public override bool keepWaiting { get { return !Fetch.Arrived(m_Task); } }

		public string error { get { return isDone ? Fetch.Error(m_Task) : null; } }

		public byte[] bytes { get { return isDone && error == null ? m_Task.Result : new byte[0]; } }

		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }

		public AudioClip GetAudioClip() { return GetAudioClip(true); }

		/// <summary>A clip of the wav read: Loaded with its length, or Failed when the bytes are no wav.</summary>
		public AudioClip GetAudioClip(bool threeD)
		{
			AudioClip clip = new AudioClip { loadState = AudioDataLoadState.Failed };
			byte[] data = bytes;
			if (data.Length < 12 || System.Text.Encoding.ASCII.GetString(data, 0, 4) != "RIFF")
				return clip;
			int byteRate = 0;
			for (int at = 12; at + 8 <= data.Length; at += 8 + ((BitConverter.ToInt32(data, at + 4) + 1) & ~1))
			{
				string chunk = System.Text.Encoding.ASCII.GetString(data, at, 4);
				if (chunk == "fmt ")
					byteRate = BitConverter.ToInt32(data, at + 16);
				else if (chunk == "data" && byteRate > 0)
				{
					clip.length = (float)BitConverter.ToInt32(data, at + 4) / byteRate;
					clip.loadState = AudioDataLoadState.Loaded;
					break;
				}
			}
			return clip;
		}

		public void Dispose() { }
	}
}

namespace UnityEngine.Networking
{
	public class DownloadHandler
	{
		internal byte[] m_Data;

		public byte[] data { get { return m_Data; } }

		public string text { get { return m_Data == null ? null : System.Text.Encoding.UTF8.GetString(m_Data); } }
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		internal Task<byte[]> m_Task;

		public override bool isDone { get { return Fetch.Arrived(m_Task); } }
	}

	public class UnityWebRequest : IDisposable
	{
		private Task<byte[]> m_Task;

		public string url { get; set; }

		public DownloadHandler downloadHandler { get; set; } = new DownloadHandler();

		public static UnityWebRequest Get(string uri) { return new UnityWebRequest { url = uri }; }

		public UnityWebRequestAsyncOperation Send()
		{
			// Done only once the data is handed to downloadHandler.
			m_Task = Fetch.Start(url).ContinueWith(t => downloadHandler.m_Data = t.Result, TaskContinuationOptions.ExecuteSynchronously);
			return new UnityWebRequestAsyncOperation { m_Task = m_Task };
		}

		public bool isDone { get { return m_Task != null && m_Task.IsCompleted; } }

		public string error { get { return isDone ? Fetch.Error(m_Task) : null; } }

		public ulong downloadedBytes { get { return isDone && error == null ? (ulong)m_Task.Result.Length : 0UL; } }

		public void Dispose() { }
	}
}
