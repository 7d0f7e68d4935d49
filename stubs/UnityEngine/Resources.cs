// Stand-in for Unity 4's asset loading (UnityEngine): Resources.Load from the folder Resources/ beside the assembly,
// TextAsset, WWW (a real HTTP GET on a background task) and AssetBundle (holds the downloaded bytes).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] m_bytes;
		/// Host-only (Unity makes text assets from files): a text asset holding the given text.
		public TextAsset(string text) { m_bytes = Encoding.UTF8.GetBytes(text ?? ""); }
		internal TextAsset(byte[] bytes) { m_bytes = bytes; }

		public string text { get { return new StreamReader(new MemoryStream(m_bytes), Encoding.UTF8).ReadToEnd(); } }
	}

	public static class Resources
	{
		static readonly string[] textExtensions = { ".txt", ".csv", ".bytes", ".json", ".xml" };
		static readonly string[] imageExtensions = { ".png", ".jpg", ".jpeg" };
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		/// A text file gives a TextAsset, an image a blank Texture2D named after the file; null when missing or of another type.
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (!loaded.TryGetValue(path, out Object asset))
			{
				string basePath = Path.Combine(AppContext.BaseDirectory, "Resources", path);
				foreach (string ext in textExtensions)
					if (asset == null && File.Exists(basePath + ext)) asset = new TextAsset(File.ReadAllBytes(basePath + ext)) { name = Path.GetFileName(path) };
				foreach (string ext in imageExtensions)
					if (asset == null && File.Exists(basePath + ext)) asset = new Texture2D(Path.GetFileName(path));
				if (asset == null) return null;
				loaded[path] = asset;
			}
			return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}
	}

	public sealed class AssetBundle : Object
	{
		/// Host-only: the downloaded bytes.
		public byte[] bytes { get; private set; }
		internal AssetBundle(byte[] bytes) { this.bytes = bytes; }
	}

	/// The engine's coroutines wait on a yielded WWW until isDone.
	public sealed class WWW
	{
		static readonly HttpClient client = new HttpClient();
		volatile bool done;
		byte[] m_bytes;
		string m_error;
		AssetBundle bundle;

		public string url { get; private set; }

		public WWW(string url)
		{
			this.url = url;
			Task.Run(async () =>
			{
				try
				{
					using (HttpResponseMessage response = await client.GetAsync(url))
					{
						byte[] body = await response.Content.ReadAsByteArrayAsync();
						if (response.IsSuccessStatusCode) m_bytes = body;
						else m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
				catch (Exception e) { m_error = e.Message; }
				done = true;
			});
		}

		/// Unity caches bundles by version; this stand-in always downloads.
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		public bool isDone { get { return done; } }
		public string error { get { return done ? m_error : null; } }
		public byte[] bytes { get { return done && m_bytes != null ? m_bytes : new byte[0]; } }
		public string text { get { return new TextAsset(bytes).text; } }
		public AssetBundle assetBundle
		{
			get
			{
				if (bundle == null && done && m_bytes != null) bundle = new AssetBundle(m_bytes);
				return bundle;
			}
		}
	}
}
