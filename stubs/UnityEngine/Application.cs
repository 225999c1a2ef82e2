// Stand-in for Unity's platform services (UnityEngine): Application, Screen, SystemInfo, Resources, Debug, Texture2D, Android bridge.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class Application
	{
		/// <summary>
		/// This reads PERSISTENT_DATA_PATH, or else a .game-data folder in the user profile, and
		/// creates the folder on each read, whereas Unity gives a fixed per-app folder.
		/// </summary>
		public static string persistentDataPath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-data");
				Directory.CreateDirectory(p);
				return p;
			}
		}
		/// <summary>
		/// This is always true here, so editor-only branches run, while Unity gives false in player
		/// builds.
		/// </summary>
		public static bool isEditor => true;
		public static void Quit() { Console.WriteLine("[quit]"); Engine.QuitRequested = true; }
		public static void OpenURL(string url) => Console.WriteLine("[url] " + url);
		public static void CaptureScreenshot(string filename)
		{
			string path = Path.Combine(persistentDataPath, filename);
			// This writes a black image of the fixed screen size rather than the rendered frame.
			File.WriteAllBytes(path, new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false).EncodeToPNG());
			Console.WriteLine("[screenshot] " + path);
		}
		public static void LoadLevel(string name) { Console.WriteLine("[scene] " + name); Engine.PendingLevel = name; }
	}

	public static class Screen
	{
		public static int width => 1080;
		public static int height => 1920;
	}

	public static class SystemInfo
	{
		public static string deviceModel => "Desktop";
	}

	public static class Debug
	{
		public static void LogError(object message) => Console.WriteLine("[error] " + message);
	}

	public enum TextureFormat { RGB24 }

	public class Texture2D : Object
	{
		int w, h;
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { w = width; h = height; }
		/// <summary>
		/// ReadPixels and Apply do nothing, so the texture stays blank.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
		public byte[] EncodeToPNG()
		{
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var hdr = new byte[13];
			BE(hdr, 0, (uint)w); BE(hdr, 4, (uint)h);
			hdr[8] = 8; hdr[9] = 2;
			Chunk(png, "IHDR", hdr);
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Optimal)) { var row = new byte[1 + w * 3]; for (int y = 0; y < h; y++) zs.Write(row); }
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static void BE(byte[] b, int o, uint v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			var b = new byte[12 + data.Length];
			BE(b, 0, (uint)data.Length);
			Encoding.ASCII.GetBytes(type).CopyTo(b, 4);
			data.CopyTo(b, 8);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= b[i];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			BE(b, 8 + data.Length, ~crc);
			s.Write(b);
		}
	}

	public static class Resources
	{
		static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");
		static readonly string[] texts = { ".xml", ".txt", ".json" };
		static Object FromFile(string file, Type type)
		{
			string n = Path.GetFileNameWithoutExtension(file);
			if (type.IsAssignableFrom(typeof(TextAsset)) && texts.Contains(Path.GetExtension(file).ToLowerInvariant()))
				return new TextAsset { name = n, text = File.ReadAllText(file) };
			if (type.IsAssignableFrom(typeof(AudioClip)) && !texts.Contains(Path.GetExtension(file).ToLowerInvariant()))
				return new AudioClip { name = n };
			return null;
		}
		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
		public static Object Load(string path, Type systemTypeInstance)
		{
			string dir = Path.GetDirectoryName(Path.Combine(Root, path));
			if (Directory.Exists(dir))
				foreach (string f in Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal))
					if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path) && FromFile(f, systemTypeInstance) is Object o) return o;
			// A missing audio file still yields an empty clip, while Unity returns null for any
			// asset it can't find.
			return systemTypeInstance == typeof(AudioClip) ? new AudioClip { name = path } : null;
		}
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			string dir = Path.Combine(Root, path);
			if (!Directory.Exists(dir)) return new Object[0];
			return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Select(f => FromFile(f, systemTypeInstance)).Where(o => !(o is null)).OrderBy(o => o.name, StringComparer.Ordinal).ToArray();
		}
	}

	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args) { }
		public T Call<T>(string methodName, params object[] args) => default;
		public void Call(string methodName, params object[] args) { }
		public T GetStatic<T>(string fieldName) => default;
		public T CallStatic<T>(string methodName, params object[] args) => default;
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
