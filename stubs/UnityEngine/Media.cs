// Engine stand-in: sound sources, the listener, animations and textures, without output of their own.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		public float volume = 1;
		/// <summary>
		/// In this stub, isPlaying stays true after Play until Stop or Pause is called; Unity sets
		/// it back to false by itself when a clip that does not loop ends.
		/// </summary>
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public void Pause() => isPlaying = false;
	}

	public static class AudioListener
	{
		public static bool pause;
		public static float volume = 1;
	}

	// Plays for length seconds after Play; it plays by itself when its object becomes active.
	public class Animation : Behaviour
	{
		public float length;
		public WrapMode wrapMode;
		private float m_end = float.MinValue;

		public bool isPlaying => Engine.s_time < m_end;
		public void Play() => m_end = Engine.s_time + length;
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		// A valid PNG of the texture's size, all pixels blank.
		public byte[] EncodeToPNG()
		{
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			Chunk(png, "IHDR", BigEndian(width).Concat(BigEndian(height)).Concat(new byte[] { 8, 6, 0, 0, 0 }).ToArray());
			MemoryStream pixels = new MemoryStream();
			using (ZLibStream zlib = new ZLibStream(pixels, CompressionLevel.Optimal))
				zlib.Write(new byte[(width * 4 + 1) * height]);
			Chunk(png, "IDAT", pixels.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		private static byte[] BigEndian(int value) => BitConverter.GetBytes(value).Reverse().ToArray();

		private static void Chunk(Stream png, string type, byte[] data)
		{
			byte[] body = type.Select(c => (byte)c).Concat(data).ToArray();
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			png.Write(BigEndian(data.Length));
			png.Write(body);
			png.Write(BigEndian((int)~crc));
		}
	}
}
