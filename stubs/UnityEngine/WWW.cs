// Stands in for Unity's engine: WWW and WWWForm (real HTTP, done at once; proxy from the http_proxy setting at each request).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		public string error { get; private set; }
		public string text { get; private set; } = "";
		public byte[] bytes { get; private set; } = new byte[0];
		public bool isDone { get { return true; } }

		public WWW (string url) : this (url, null, null)
		{
		}

		// GET when postData is null, else POST of the url-encoded form
		public WWW (string url, byte[] postData, Dictionary<string, string> headers)
		{
			string proxy = Environment.GetEnvironmentVariable ("http_proxy");
			HttpClientHandler handler = new HttpClientHandler ();
			if (string.IsNullOrEmpty (proxy))
				handler.UseProxy = false;
			else {
				handler.Proxy = new WebProxy (proxy);
				handler.UseProxy = true;
			}
			try {
				using (HttpClient client = new HttpClient (handler) { Timeout = TimeSpan.FromSeconds (3) }) {
					HttpRequestMessage request = new HttpRequestMessage (postData == null ? HttpMethod.Get : HttpMethod.Post, url);
					if (postData != null) {
						request.Content = new ByteArrayContent (postData);
						request.Content.Headers.TryAddWithoutValidation ("Content-Type", "application/x-www-form-urlencoded");
					}
					// HttpClient treats Content-Type as a content header, not a request header, so
					// a Content-Type passed in headers is dropped and the form type set above is
					// sent; Unity's WWW sends the caller's header.
					if (headers != null)
						foreach (KeyValuePair<string, string> h in headers)
							request.Headers.TryAddWithoutValidation (h.Key, h.Value);
					using (HttpResponseMessage response = client.Send (request)) {
						MemoryStream body = new MemoryStream ();
						response.Content.ReadAsStream ().CopyTo (body);
						bytes = body.ToArray ();
						text = Encoding.UTF8.GetString (bytes);
						if ((int)response.StatusCode >= 400)
							error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			} catch (Exception e) {
				error = e is TaskCanceledException ? "Request timeout" : "Cannot connect to destination host (" + e.Message + ")";
			}
		}

		// Takes the width and height from the PNG header; anything else gives Unity's 8x8 "?" image
		public void LoadImageIntoTexture (Texture2D texture)
		{
			bool png = bytes.Length >= 24 && bytes [0] == 0x89 && bytes [1] == 'P' && bytes [2] == 'N' && bytes [3] == 'G';
			// A JPEG, which Unity decodes, also comes out 8 by 8 here, and no pixels are loaded
			// for any image.
			texture.width = png ? BigEndian (16) : 8;
			texture.height = png ? BigEndian (20) : 8;
		}

		int BigEndian (int at)
		{
			return bytes [at] << 24 | bytes [at + 1] << 16 | bytes [at + 2] << 8 | bytes [at + 3];
		}
	}

	public class WWWForm
	{
		List<string> fields = new List<string> ();

		public void AddField (string fieldName, string value)
		{
			fields.Add (Uri.EscapeDataString (fieldName) + "=" + Uri.EscapeDataString (value ?? ""));
		}

		public void AddField (string fieldName, int i)
		{
			AddField (fieldName, i.ToString ());
		}

		// The fields url-encoded
		public byte[] data {
			get { return Encoding.UTF8.GetBytes (string.Join ("&", fields)); }
		}
	}
}
