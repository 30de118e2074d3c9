/*
 * Fetches a newline-separated list of bundle names, then downloads once per name in sequence and
 * writes each response to a file under the bundle output folder. It loads the Intro scene when the
 * run ends, or at once when skipping is set in the inspector. CheckVersionFile fills the name list
 * and count and raises the first start flag. Update turns each start flag into a
 * SaveAssetBundleOnDisk coroutine and each end flag into either the next start or completion,
 * handling one flag per frame.
 */
using System.IO;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

namespace Asset
{
	public class UpadteAssetBundle : MonoBehaviour
	{
		// Member Variable Area
		// ==================================================
		[SerializeField]
		private bool m_IsSkip;

		private string[] assetBundleNames;
		private float totalFileSize = 0f;
		private float currentDownloadSize = 0f;
		private float onePercentRatio = 0f;
		private int totalCount = 0;
		private int downloadCount = 0;
		private int downloadPercent = 0;
		private bool isCurrentDownloadStart = false;
		private bool isCurrentDownloadEnd = false;
		private bool isTotalDownloadComplete = false;
		// ==================================================

		// Member Method Area
		// ==================================================
		private void Start()
		{
			// With skipping on, the next Update loads Intro without any network request.
			if(m_IsSkip)
			{
				isTotalDownloadComplete = true;
			}
			else
				StartCoroutine(CheckVersionFile());
		}

		private void Update()
		{
			if(isCurrentDownloadStart)
			{
				isCurrentDownloadStart = false;
				// Counted at start, so with three names the third end sees downloadCount equal to
				// totalCount and finishes the run.
				downloadCount++;
				StartCoroutine(SaveAssetBundleOnDisk());
			}
			else if(isCurrentDownloadEnd)
			{
				isCurrentDownloadEnd = false;
				if(downloadCount < totalCount)
					isCurrentDownloadStart = true;
				else
				{
					currentDownloadSize = totalFileSize;
					downloadPercent = 100;
					isTotalDownloadComplete = true;
				}
			}
			else if(isTotalDownloadComplete)
				SceneManager.LoadScene("Intro");
		}

		// 버전 파일을 체크
		private IEnumerator CheckVersionFile()
		{
			string url = "http://127.0.0.1/character";
			WWW wVer = new WWW(url);

			yield return wVer;
			
			if(wVer.error == null)
			{
				Debug.Log("text: " + wVer.text);
			}
			// A failed request gives an empty list, which counts as complete, so Intro still
			// loads.
			assetBundleNames = wVer.error == null ? wVer.text.Split(new[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries) : new string[0];
			totalCount = assetBundleNames.Length;
			wVer.Dispose();
			
			if(assetBundleNames.Length > 0)
				isCurrentDownloadStart = true;
			else
				isTotalDownloadComplete = true;
		}

		private IEnumerator SaveAssetBundleOnDisk()
		{
			string uri = "http://127.0.0.1/character";
            UnityWebRequest request = UnityWebRequest.Get(uri);
            yield return request.Send();
            // A failed download leaves the file as it was and goes on to the next.
            if (request.error != null)
            {
                request.Dispose();
                isCurrentDownloadEnd = true;
                yield break;
            }
            string assetBundleDirectory = AssetBundles.AssetUtility.AssetBundlesOutputPath + "//Download";

            if (!Directory.Exists(assetBundleDirectory))
                Directory.CreateDirectory(assetBundleDirectory);
            // FileMode.Create truncates an existing file, so each download overwrites the same
            // file name. The bytes are copied one at a time up to downloadedBytes.
            FileStream fs = new FileStream(assetBundleDirectory + "/test.unity3d", FileMode.Create);
            for (ulong i = 0; i < request.downloadedBytes; i++)
            {
                fs.WriteByte(request.downloadHandler.data[i]);
            }
            fs.Close();
            request.Dispose();
            isCurrentDownloadEnd = true;
		}
		// ==================================================
	}
}
