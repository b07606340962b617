// Stand-in for UnityEngine (engine, not rebuilt): WWW doing real HTTP on a background thread, WWWForm (url-encoded POST),
// Caching (the url and version of each bundle fetched, kept in <persistentDataPath>/caching.txt across starts; bundles are blank).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		readonly string m_url;
		volatile bool m_done;
		byte[] m_bytes = new byte[0];
		string m_error;
		Dictionary<string, string> m_headers = new Dictionary<string, string>();
		Texture2D m_texture;
		AssetBundle m_bundle;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, postData, headers, -1) { }

		// With a cache version (LoadFromCacheOrDownload), a cached bundle is done at once and a fetched one is cached.
		WWW(string url, byte[] postData, Dictionary<string, string> headers, int cacheVersion)
		{
			m_url = url;
			m_done = cacheVersion >= 0 && Caching.IsVersionCached(url, cacheVersion);
			if (m_done)
				return;
			Interlocked.Increment(ref PlayerLoop.s_pendingRequests);
			ThreadPool.QueueUserWorkItem(_ => Fetch(postData, headers, cacheVersion));
		}

		void Fetch(byte[] postData, Dictionary<string, string> headers, int cacheVersion)
		{
			try
			{
				WebRequest req = WebRequest.Create(m_url);
				HttpWebRequest http = req as HttpWebRequest;
				if (http != null) http.Timeout = 30000;
				if (postData != null)
				{
					req.Method = "POST";
					req.ContentType = "application/x-www-form-urlencoded";
					if (headers != null)
						foreach (KeyValuePair<string, string> h in headers)
							if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) req.ContentType = h.Value;
							else req.Headers[h.Key] = h.Value;
					using (Stream s = req.GetRequestStream()) s.Write(postData, 0, postData.Length);
				}
				using (WebResponse resp = req.GetResponse()) Read(resp);
				if (cacheVersion >= 0) Caching.Store(m_url, cacheVersion);
			}
			catch (WebException ex)
			{
				HttpWebResponse resp = ex.Response as HttpWebResponse;
				if (resp != null) { m_error = (int)resp.StatusCode + " " + resp.StatusDescription; using (resp) Read(resp); }
				else m_error = ex.Message;
			}
			catch (Exception ex) { m_error = ex.Message; }
			Interlocked.Decrement(ref PlayerLoop.s_pendingRequests);
			m_done = true;
		}

		void Read(WebResponse resp)
		{
			Dictionary<string, string> h = new Dictionary<string, string>();
			foreach (string k in resp.Headers.AllKeys) h[k.ToUpperInvariant()] = resp.Headers[k];
			HttpWebResponse http = resp as HttpWebResponse;
			if (http != null) h["STATUS"] = "HTTP/1.1 " + (int)http.StatusCode + " " + http.StatusDescription;
			using (Stream s = resp.GetResponseStream())
			using (MemoryStream ms = new MemoryStream())
			{
				s.CopyTo(ms);
				m_bytes = ms.ToArray();
			}
			m_headers = h;
		}

		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url, null, null, version); }

		public string url { get { return m_url; } }
		public bool isDone { get { return m_done; } }
		public float progress { get { return m_done ? 1f : 0f; } }
		public float uploadProgress { get { return m_done ? 1f : 0f; } }
		public string error { get { return m_done ? m_error : null; } }
		public byte[] bytes { get { return m_done ? m_bytes : new byte[0]; } }
		public Dictionary<string, string> responseHeaders { get { return m_done ? m_headers : new Dictionary<string, string>(); } }

		public string text
		{
			get
			{
				if (!m_done) return "";
				string s = Encoding.UTF8.GetString(m_bytes);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}

		public Texture2D texture { get { if (m_texture == null) { m_texture = new Texture2D(2, 2); m_texture.LoadImage(bytes); } return m_texture; } }
		public AssetBundle assetBundle { get { if (m_bundle == null) m_bundle = new AssetBundle { name = Path.GetFileNameWithoutExtension(new Uri(m_url).AbsolutePath) }; return m_bundle; } }
		public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(bytes); }
		/// <summary>
		/// Unity's Dispose aborts an unfinished request and frees it; this one does nothing, so a
		/// queued fetch still runs and still changes the shared pending-request count.
		/// </summary>
		public void Dispose() { }

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s.Replace("+", " ")); }
	}

	public sealed class WWWForm
	{
		readonly StringBuilder m_body = new StringBuilder();

		public void AddField(string fieldName, string value)
		{
			if (m_body.Length > 0) m_body.Append('&');
			m_body.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value ?? ""));
		}
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public byte[] data { get { return Encoding.UTF8.GetBytes(m_body.ToString()); } }
		public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
	}

	public static class Caching
	{
		static readonly object s_lock = new object();
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "caching.txt"); } }
		/// <summary>
		/// Unity lets a script turn caching off through this setter; here the value is dropped and
		/// reads stay true.
		/// </summary>
		public static bool enabled { get { return true; } set { } }
		public static bool ready { get { return true; } }
		public static bool IsVersionCached(string url, int version) { lock (s_lock) return File.Exists(FilePath) && Array.IndexOf(File.ReadAllLines(FilePath), url + "#" + version) >= 0; }
		internal static void Store(string url, int version) { lock (s_lock) if (!IsVersionCached(url, version)) File.AppendAllText(FilePath, url + "#" + version + "\n"); }
		public static bool CleanCache() { lock (s_lock) File.Delete(FilePath); return true; }
	}
}
