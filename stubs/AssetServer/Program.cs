// A plain stand-in for the game's asset server (the real one is a game server and is not
// rebuilt): listens on this machine at http://127.0.0.1:80/ and answers /character with a version
// file listing placeholder bundle names, one a line. Runs until stopped.
using System;
using System.Net;
using System.Text;
using System.Threading;

namespace AssetServer
{
	public static class Program
	{
		public const string Prefix = "http://127.0.0.1:80/";

		public static readonly string[] BundleNames = { "mainmenu", "tutorial", "whitecity" };

		/// <summary>Starts serving in the background; Close the listener to stop.</summary>
		public static HttpListener Start()
		{
			var listener = new HttpListener();
			listener.Prefixes.Add(Prefix);
			listener.Start();
			new Thread(() => Serve(listener)) { IsBackground = true }.Start();
			return listener;
		}

		private static void Serve(HttpListener listener)
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				bool found = context.Request.Url.AbsolutePath == "/character";
				byte[] body = Encoding.UTF8.GetBytes(found ? string.Join("\n", BundleNames) + "\n" : "not found");
				context.Response.StatusCode = found ? 200 : 404;
				context.Response.KeepAlive = false;
				context.Response.ContentLength64 = body.Length;
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
		}

		public static int Main()
		{
			Start();
			Console.WriteLine("asset server stand-in on " + Prefix + "character");
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}
}
