// Stand-in for Unity's renderer, which is not rebuilt: Camera.Render fills its target texture with one
// plain colour. Textures hold RGB24 pixels; EncodeToPNG hands on to StbImageWriteSharp.
using System;
using System.IO;
using StbImageWriteSharp;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public RenderTexture targetTexture;

		public void Render()
		{
			var pixels = targetTexture.pixels;
			for (int i = 0; i < pixels.Length; i += 3)
			{
				pixels[i] = 49;
				pixels[i + 1] = 77;
				pixels[i + 2] = 121;
			}
		}
	}

	public enum TextureFormat { RGB24 }

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public class Texture : Object
	{
		internal int width, height;
		internal byte[] pixels;

		internal Texture(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * 3];
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;

		/// <summary>
		/// Depth is ignored; Unity makes a depth buffer of that many bits.
		/// </summary>
		public RenderTexture(int width, int height, int depth) : base(width, height) { }
	}

	public class Texture2D : Texture
	{
		/// <summary>
		/// Format and mipChain are ignored; Unity would add mip levels when mipChain is true.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : base(width, height) { }

		public void ReadPixels(Rect source, int destX, int destY)
		{
			var from = RenderTexture.active;
			for (int row = 0; row < (int)source.height; row++)
				Array.Copy(from.pixels, (((int)source.y + row) * from.width + (int)source.x) * 3, pixels, ((destY + row) * width + destX) * 3, (int)source.width * 3);
		}

		public byte[] EncodeToPNG()
		{
			var png = new MemoryStream();
			new ImageWriter().WritePng(pixels, width, height, ColorComponents.RedGreenBlue, png);
			return png.ToArray();
		}
	}
}
