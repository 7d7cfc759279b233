/*
 * Download registers a new Downloader under the name, replacing any earlier one, and starts its
 * Run on the thread pool without waiting. Callers poll it through GetDownloader for state and byte
 * counts. Run streams the body into savePath plus ".tmp", hashes that file, and moves it over
 * savePath only when the hash matches. Any error ends in state Failed with the temp file removed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Threading.Tasks;
using UnityEngine;
using jalriNor.Cs;

namespace jalriNor.Net
{
	/// <summary>
	/// Downloads bundles in the background, one downloader per bundle name. A file counts only
	/// when its md5 matches: it is written beside the target and moved there after the check.
	/// Requests go through the process's standard proxy settings (http_proxy).
	/// </summary>
	public class DownloadManager : Singleton<DownloadManager>
	{
		public static string DIR
		{
			// Built with "/" and ending in a slash, so a file name can be appended directly.
			get { return Application.persistentDataPath + "/AssetBundles/"; }
		}

		private static readonly HttpClient client = new HttpClient();

		private Dictionary<string, Downloader> downloaders = new Dictionary<string, Downloader>();

		public IDownloader GetDownloader(string name)
		{
			Downloader downloader;
			// A null or unknown name gives null rather than throwing.
			if (name != null && downloaders.TryGetValue(name, out downloader))
			{
				return downloader;
			}
			return null;
		}

		/// <summary>
		/// flag: the callers always pass false (a fresh download); nothing else is known of it.
		/// </summary>
		public void Download(string name, string url, string savePath, string md5, bool flag)
		{
			Downloader downloader = new Downloader(name);
			downloaders[name] = downloader;
			Task.Run(() => downloader.Run(url, savePath, md5));
		}

		private class Downloader : IDownloader
		{
			/// <summary>
			/// Written on a pool thread and read by pollers, hence volatile here and Interlocked
			/// for the two sizes.
			/// </summary>
			private volatile State state = State.Downloading;
			private long totalSize;
			private long currentSize;

			public Downloader(string id)
			{
				Id = id;
			}

			public string Id { get; private set; }
			public State CurrentState { get { return state; } }
			public long TotalSize { get { return System.Threading.Interlocked.Read(ref totalSize); } }
			public long CurrentSize { get { return System.Threading.Interlocked.Read(ref currentSize); } }

			public async Task Run(string url, string savePath, string md5)
			{
				string tmpPath = savePath + ".tmp";
				try
				{
					Directory.CreateDirectory(Path.GetDirectoryName(savePath));
					// ResponseHeadersRead returns once the headers arrive, so CurrentSize grows
					// while the body is still streaming.
					using (HttpResponseMessage response = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead))
					{
						response.EnsureSuccessStatusCode();
						// Without a Content-Length header, TotalSize stays 0 while CurrentSize
						// still counts bytes.
						System.Threading.Interlocked.Exchange(ref totalSize, response.Content.Headers.ContentLength ?? 0);
						using (Stream input = await response.Content.ReadAsStreamAsync())
						using (FileStream output = File.Create(tmpPath))
						{
							byte[] buffer = new byte[8192];
							int read;
							while ((read = await input.ReadAsync(buffer, 0, buffer.Length)) > 0)
							{
								output.Write(buffer, 0, read);
								System.Threading.Interlocked.Add(ref currentSize, read);
							}
						}
					}
					string fileMd5;
					using (FileStream file = File.OpenRead(tmpPath))
					{
						// ToHexString gives uppercase hex, so the comparison below ignores case to
						// accept a lowercase md5.
						fileMd5 = Convert.ToHexString(MD5.HashData(file));
					}
					if (!string.Equals(fileMd5, md5, StringComparison.OrdinalIgnoreCase))
					{
						throw new InvalidDataException("md5 mismatch for " + Id + ": " + fileMd5);
					}
					// The move overwrites any existing file, and Completed is set only after it
					// succeeds.
					File.Move(tmpPath, savePath, true);
					state = State.Completed;
				}
				catch (Exception e)
				{
					if (File.Exists(tmpPath))
					{
						File.Delete(tmpPath);
					}
					Debug.Log("Download failed: " + Id + " " + e.Message);
					state = State.Failed;
				}
			}
		}
	}
}
