// Stand-in for the Unity engine: assets and Resources.Load from Player.ResourcesFolder.
using System.IO;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class TextAsset : Object
	{
		public byte[] bytes;
	}

	public class Font : Object {}

	public class AudioClip : Object {}

	public static class Resources
	{
		public static Object Load(string path)
		{
			string file = Path.Combine(Player.ResourcesFolder ?? ".", path);
			if (File.Exists(file + ".bytes")) return new TextAsset { name = path, bytes = File.ReadAllBytes(file + ".bytes") };
			if (File.Exists(file + ".png"))
			{
				// The PNG IHDR chunk holds width and height as big-endian ints at bytes 16 and 20.
				byte[] png = File.ReadAllBytes(file + ".png");
				Texture texture = new Texture { name = path };
				if (png.Length >= 24)
				{
					texture.width = BigEndianInt(png, 16);
					texture.height = BigEndianInt(png, 20);
				}
				return texture;
			}
			if (File.Exists(file + ".wav")) return new AudioClip { name = path };
			if (File.Exists(file + ".prefab")) return new GameObject(Path.GetFileName(path), false);
			return null;
		}

		static int BigEndianInt(byte[] data, int at)
		{
			return data[at] << 24 | data[at + 1] << 16 | data[at + 2] << 8 | data[at + 3];
		}
	}
}
