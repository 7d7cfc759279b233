// Stands in for the Unity engine: WWW, a real HTTP request through one shared HttpClient (the process's http_proxy applies).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient client = new HttpClient();

		volatile bool done;
		byte[] body;
		string errorText;
		Dictionary<string, string> headers = new Dictionary<string, string>();

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			HttpRequestMessage request;
			try
			{
				request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			}
			catch (Exception e)
			{
				Finish(null, e.Message, new Dictionary<string, string>());
				return;
			}
			if (postData != null)
			{
				request.Content = new ByteArrayContent(postData);
				request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
			}
			if (headers != null)
			{
				foreach (KeyValuePair<string, string> h in headers)
				{
					if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
					{
						if (request.Content != null)
							request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(h.Value);
					}
					else
						request.Headers.TryAddWithoutValidation(h.Key, h.Value);
				}
			}
			Interlocked.Increment(ref Engine.wwwInFlight);
			Task.Run(() => Send(request));
		}

		async Task Send(HttpRequestMessage request)
		{
			Dictionary<string, string> got = new Dictionary<string, string>();
			try
			{
				using (HttpResponseMessage response = await client.SendAsync(request))
				{
					byte[] data = await response.Content.ReadAsByteArrayAsync();
					got["STATUS"] = "HTTP/" + response.Version.ToString(2) + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
					foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers)
						got[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					foreach (KeyValuePair<string, IEnumerable<string>> h in response.Content.Headers)
						got[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					string err = response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase;
					Finish(data, err, got);
				}
			}
			catch (Exception e)
			{
				Finish(null, e.Message, got);
			}
			finally
			{
				Interlocked.Decrement(ref Engine.wwwInFlight);
			}
		}

		void Finish(byte[] data, string error, Dictionary<string, string> got)
		{
			body = data;
			errorText = error;
			headers = got;
			done = true;
		}

		public bool isDone
		{
			get { return done; }
		}

		public string error
		{
			get { return done ? errorText : null; }
		}

		public byte[] bytes
		{
			get { return done && body != null ? body : new byte[0]; }
		}

		public string text
		{
			get
			{
				byte[] b = bytes;
				int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, skip, b.Length - skip);
			}
		}

		public Dictionary<string, string> responseHeaders
		{
			get { return done ? headers : new Dictionary<string, string>(); }
		}
	}
}
