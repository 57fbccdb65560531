// Stands in for Paint.NET's core types, as far as the SpeechBubble plug-in uses them.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace PaintDotNet
{
	public interface IPluginSupportInfo
	{
		string Author { get; }
		string Copyright { get; }
		string DisplayName { get; }
		Version Version { get; }
		Uri WebsiteUri { get; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class PluginSupportInfoAttribute : Attribute
	{
		public PluginSupportInfoAttribute(Type type)
		{
			Type = type;
		}

		public Type Type { get; }
		public string DisplayName { get; set; }
	}

	public struct Pair<T, U>
	{
		public Pair(T first, U second)
		{
			First = first;
			Second = second;
		}

		public T First { get; }
		public U Second { get; }
		public override string ToString() => First + ", " + Second;
	}

	public static class Pair
	{
		public static Pair<T, U> Create<T, U>(T first, U second) => new Pair<T, U>(first, second);
	}

	// B, G, R, A in memory, as a 32bpp bitmap holds them.
	[StructLayout(LayoutKind.Sequential)]
	public struct ColorBgra
	{
		public byte B, G, R, A;

		public static ColorBgra FromColor(Color c) => new ColorBgra { B = c.B, G = c.G, R = c.R, A = c.A };
	}

	public class Surface
	{
		readonly ColorBgra[] pixels;
		readonly GCHandle handle;

		public Surface(int width, int height)
		{
			Width = width;
			Height = height;
			pixels = new ColorBgra[width * height];
			handle = GCHandle.Alloc(pixels, GCHandleType.Pinned);
		}

		public int Width { get; }
		public int Height { get; }
		public Rectangle Bounds => new Rectangle(0, 0, Width, Height);

		/// <summary>
		/// This stub does no bounds check, unlike Paint.NET, which throws for a point off the
		/// surface; here x = Width reads (0, y + 1).
		/// </summary>
		public ColorBgra this[int x, int y]
		{
			get { return pixels[y * Width + x]; }
			set { pixels[y * Width + x] = value; }
		}

		// A bitmap over the surface's own memory: what is drawn on it lands in the surface.
		public Bitmap CreateAliasedBitmap() => new Bitmap(Width, Height, Width * 4, PixelFormat.Format32bppPArgb, handle.AddrOfPinnedObject());
	}

	public class RenderArgs
	{
		Graphics graphics;

		public RenderArgs(Surface surface)
		{
			Surface = surface;
		}

		public Surface Surface { get; }
		public Graphics Graphics => graphics ?? (graphics = Graphics.FromImage(Surface.CreateAliasedBitmap()));
	}

	/// <summary>
	/// In this stub a region is only a rectangle, unlike Paint.NET's region of any shape.
	/// </summary>
	public class PdnRegion
	{
		readonly Rectangle bounds;

		public PdnRegion(Rectangle bounds)
		{
			this.bounds = bounds;
		}

		public Rectangle GetBoundsInt() => bounds;
	}
}
