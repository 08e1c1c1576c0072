// Stand-in for UnityEngine's textures, render textures and Graphics.Blit: sizes, settings and pixels kept,
// nothing rendered.
namespace UnityEngine
{
	public enum TextureFormat
	{
		RGBA32 = 4
	}

	public enum TextureWrapMode
	{
		Repeat,
		Clamp
	}

	public enum FilterMode
	{
		Point,
		Bilinear,
		Trilinear
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
		public FilterMode filterMode;
		public TextureWrapMode wrapMode;
		public int anisoLevel = 1;

		public int mipmapCount { get; protected set; } = 1;
	}

	public class Texture2D : Texture
	{
		// pixels per mip level
		readonly Color[][] m_Pixels;

		public Texture2D(int _width, int _height, TextureFormat _format, bool _mipChain, bool _linear)
		{
			width = _width;
			height = _height;
			if (_mipChain)
			{
				for (int size = Mathf.Max(_width, _height); size > 1; size /= 2)
				{
					mipmapCount++;
				}
			}
			m_Pixels = new Color[mipmapCount][];
			for (int level = 0; level < mipmapCount; level++)
			{
				m_Pixels[level] = new Color[Mathf.Max(1, _width >> level) * Mathf.Max(1, _height >> level)];
			}
		}

		public Color[] GetPixels(int _miplevel)
		{
			return (Color[])m_Pixels[_miplevel].Clone();
		}

		public void SetPixels(Color[] _colors, int _miplevel)
		{
			m_Pixels[_miplevel] = (Color[])_colors.Clone();
		}

		/// <summary>
		/// Mip levels stay as SetPixels left them, unlike Unity, which rebuilds them from level 0
		/// when _updateMipmaps is true.
		/// </summary>
		public void Apply(bool _updateMipmaps, bool _makeNoLongerReadable)
		{
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture GetTemporary(int _width, int _height, int _depthBuffer)
		{
			return new RenderTexture { width = _width, height = _height };
		}

		public static void ReleaseTemporary(RenderTexture _temp)
		{
		}
	}

	public static class Graphics
	{
		/// <summary>
		/// Nothing is copied into _dest here, unlike Unity.
		/// </summary>
		public static void Blit(Texture _source, RenderTexture _dest, Material _mat)
		{
		}
	}
}
