/*
 * Checks the SpeechBubble plug-in from loading through rendering: its name, menu, icon and support
 * info, the thirteen properties and dialog it declares, and the pixels it draws. Open builds the
 * effect the way the host does, and the Render helpers set property values through the collection
 * before rendering into a fresh surface, either in the host's bands or as one rectangle. Drawn
 * compares two renders that differ only in their text, which isolates the pixels of the text.
 * Shapes are told apart by sampling a few pixels whose colour separates one outline, tail or
 * thickness from another.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using System.Reflection;
using PaintDotNet;
using PaintDotNet.Effects;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using Xunit;
using static SpeechBubbleEffect.SpeechBubbleEffectPlugin;
using Names = SpeechBubbleEffect.SpeechBubbleEffectPlugin.PropertyNames;

namespace SpeechBubbleEffect.Tests
{
	public class SpeechBubbleEffectTests
	{
		/// <summary>
		/// Kept as ColorBgra so they compare by Equals with surface pixels. Red is the primary
		/// colour and yellow the secondary, so a red pixel comes from the primary and a yellow one
		/// from the secondary.
		/// </summary>
		static readonly ColorBgra White = ColorBgra.FromColor(Color.White), Red = ColorBgra.FromColor(Color.Red), Yellow = ColorBgra.FromColor(Color.Yellow);

		// As the host does: a white 200x200 source, primary red, secondary yellow, the whole image selected.
		static SpeechBubbleEffectPlugin Open(out PropertyCollection props, out ControlInfo ui)
		{
			// A new Surface is all zero bytes (transparent black), so this fills it. The index i
			// runs row-major: i = 201 gives x = 1, y = 1.
			Surface src = new Surface(200, 200);
			for (int i = 0; i < 200 * 200; i++)
			{
				src[i % 200, i / 200] = White;
			}
			SpeechBubbleEffectPlugin effect = new SpeechBubbleEffectPlugin();
			effect.EnvironmentParameters = new EffectEnvironmentParameters(Red, Yellow, src.Bounds, src);
			props = effect.CreatePropertyCollection();
			ui = effect.CreateConfigUI(props);
			return effect;
		}

		// The bubble's corner at (0, 0) unless the values move it; the host's bands of 64 rows unless one rectangle is asked for.
		static Surface Render(bool oneRectangle, params object[] namesAndValues)
		{
			PropertyCollection props;
			ControlInfo ui;
			SpeechBubbleEffectPlugin effect = Open(out props, out ui);
			// Set before the caller's pairs so that a pair for Amount2 can override it. It must be
			// a Pair<double, double>, since the stub refuses any other type with
			// ArgumentOutOfRangeException.
			props[Names.Amount2].Value = Pair.Create(-1.0, -1.0);
			// Names sit at even indices and values at odd ones. Each value goes through
			// Property.Value, so a wrong type or an out-of-range value throws here, and ints must
			// be passed as int.
			for (int i = 0; i < namesAndValues.Length; i += 2)
			{
				props[namesAndValues[i]].Value = namesAndValues[i + 1];
			}
			// dst starts all zero. The tests that expect white where no bubble lies (as at (190,
			// 190)) therefore count on the render carrying the source through.
			Surface src = effect.EnvironmentParameters.SourceSurface, dst = new Surface(200, 200);
			PropertyBasedEffectConfigToken token = new PropertyBasedEffectConfigToken(props);
			// Keeps the host's order, render info first and then Render, but passes the whole
			// image as a single rectangle. The bands test compares the two paths.
			if (oneRectangle)
			{
				effect.SetRenderInfo(token, new RenderArgs(dst), new RenderArgs(src));
				effect.Render(new[] { src.Bounds }, 0, 1);
			}
			else
			{
				Host.Render(effect, token, dst);
			}
			return dst;
		}

		static Surface Render(params object[] namesAndValues) => Render(false, namesAndValues);

		/// <summary>
		/// Yields the pixels of r row by row, left to right.
		/// </summary>
		static IEnumerable<ColorBgra> Pixels(Surface s, Rectangle r) => Enumerable.Range(r.Top, r.Height).SelectMany(y => Enumerable.Range(r.Left, r.Width).Select(x => s[x, y]));

		// The bounds of the pixels that differ.
		static Rectangle Drawn(Surface a, Surface b)
		{
			// The bounds start empty and grow one pixel at a time. The IsEmpty check keeps the
			// first pixel from being united with Rectangle.Empty, which would drag in (0, 0).
			// Example: differences at (5, 7) and (9, 3) give (5, 3, 5, 5). Only the top-left
			// 200x200 is compared.
			Rectangle drawn = Rectangle.Empty;
			for (int i = 0; i < 200 * 200; i++)
			{
				if (!a[i % 200, i / 200].Equals(b[i % 200, i / 200]))
				{
					drawn = drawn.IsEmpty ? new Rectangle(i % 200, i / 200, 1, 1) : Rectangle.Union(drawn, new Rectangle(i % 200, i / 200, 1, 1));
				}
			}
			return drawn;
		}

		[Fact]
		public void LoadingGivesTheEffectAndItsSupportInfo()
		{
			SpeechBubbleEffectPlugin effect = new SpeechBubbleEffectPlugin();
			Assert.Equal("Speech bubble (Для комиксов)", effect.Name);
			Assert.Equal("Text Formations", effect.SubMenuName);
			Assert.Equal(EffectFlags.Configurable, effect.Flags);
			Assert.Equal(new Size(16, 16), effect.Image.Size);

			PluginSupportInfoAttribute attribute = typeof(SpeechBubbleEffectPlugin).GetCustomAttribute<PluginSupportInfoAttribute>();
			IPluginSupportInfo info = (IPluginSupportInfo)Activator.CreateInstance(attribute.Type);
			Assert.Equal("Sample Author", info.Author);
			Assert.Contains("Sample Author", info.Copyright);
			Assert.Equal(attribute.DisplayName, info.DisplayName);
			// Only major and minor are compared, so the build and revision parts of the version
			// may be anything.
			Assert.Equal(new Version(2, 1), new Version(info.Version.Major, info.Version.Minor));
			Assert.Equal("http://plugins.example/", info.WebsiteUri.ToString());
		}

		[Fact]
		public void DialogHoldsThePropertiesTheirNamesAndTheImage()
		{
			PropertyCollection props;
			ControlInfo ui;
			SpeechBubbleEffectPlugin effect = Open(out props, out ui);
			FontFamily[] families = new InstalledFontCollection().Families;
			// Exactly thirteen properties, named Amount1 to Amount13, in this order.
			Assert.Equal(Enumerable.Range(1, 13).Select(i => "Amount" + i), props.Select(p => p.Name));
			// The defaults in property order. The font default is the first installed family, so
			// it depends on the fonts of the machine that runs the test.
			Assert.Equal(new object[] { Amount1Options.Amount1Option1, Pair.Create(0.0, 0.0), 10, 10, 2, Amount6Options.Amount6Option1,
				"", families[0], 12, 200, 0, 0, Amount13Options.Amount13Option1 }, props.Select(p => p.Value));

			Assert.Equal("Тип контура", ui.FindControlForPropertyName(Names.Amount1).ControlValues[ControlInfoPropertyNames.DisplayName]);
			Assert.Equal("Овал", ui.FindControlForPropertyName(Names.Amount1).ValueDisplayNames[Amount1Options.Amount1Option2]);
			PropertyControlInfo fonts = ui.FindControlForPropertyName(Names.Amount8);
			// The font choices are the installed families in the order the system lists them, each
			// shown by its own name.
			Assert.Equal(families, ((StaticListChoiceProperty)fonts.Property).ValueChoices);
			Assert.All(families, f => Assert.Equal(f.Name, fonts.ValueDisplayNames[f]));
			Bitmap underlay = (Bitmap)((ImageResource)ui.FindControlForPropertyName(Names.Amount2).ControlValues[ControlInfoPropertyNames.StaticImageUnderlay]).Image;
			// Reading (199, 199) proves the underlay is at least 200x200, and its white shows the
			// source image.
			Assert.Equal(Color.White.ToArgb(), underlay.GetPixel(199, 199).ToArgb());
			Assert.Equal("Speech bubble v2.1 (Текстовые выноски)", effect.CreateWindowProperties()[ControlInfoPropertyNames.WindowTitle].Value);
		}

		[Fact]
		public void RenderingDrawsTheBubbleAndItsText()
		{
			// Diffing this render against one without text leaves only the text's bounds.
			Surface dst = Render(Names.Amount7, "AB\nCD");
			Rectangle text = Drawn(Render(), dst);
			// (0, 60) on the left edge takes the red outline and (120, 60) the yellow inside. The
			// text must fall within (8, 8, 150, 110) and contain red. (190, 190), outside the
			// bubble, keeps the white source.
			Assert.Equal(Red, dst[0, 60]);
			Assert.Equal(Yellow, dst[120, 60]);
			Assert.True(!text.IsEmpty && new Rectangle(8, 8, 150, 110).Contains(text), text.ToString());
			Assert.Contains(Red, Pixels(dst, text));
			Assert.Equal(White, dst[190, 190]);
		}

		[Fact]
		public void OutlineTypesTailsAndThicknessGiveTheirShapes()
		{
			// (8, 8): a corner that the rectangle fills and the oval leaves; (15, 100): the cloud's lower lobe, outside the oval.
			Assert.Equal(Yellow, Render()[8, 8]);
			Assert.Equal(White, Render(Names.Amount1, Amount1Options.Amount1Option2)[8, 8]);
			Assert.Equal(White, Render(Names.Amount1, Amount1Options.Amount1Option2)[15, 100]);
			Assert.Equal(Yellow, Render(Names.Amount1, Amount1Options.Amount1Option3)[15, 100]);
			// With Amount1Option4 not one pixel of the 200x200 image changes from white.
			Assert.All(Pixels(Render(Names.Amount1, Amount1Options.Amount1Option4), new Rectangle(0, 0, 200, 200)), p => Assert.Equal(White, p));

			// The tail, below the oval: (35, 125) on the left one, (125, 125) on the right one.
			Surface left = Render(Names.Amount1, Amount1Options.Amount1Option2);
			Surface right = Render(Names.Amount1, Amount1Options.Amount1Option2, Names.Amount13, Amount13Options.Amount13Option4);
			Surface none = Render(Names.Amount1, Amount1Options.Amount1Option2, Names.Amount13, Amount13Options.Amount13Option7);
			// Read in pairs: the default tail is marked only at (35, 125), Amount13Option4 only at
			// (125, 125), and Amount13Option7 at neither.
			Assert.Equal(new[] { Yellow, White, White, Yellow, White, White }, new[] { left[35, 125], left[125, 125], right[35, 125], right[125, 125], none[35, 125], none[125, 125] });

			// With Amount5 at 0 the inside is still filled yellow at (0, 60), but no red is drawn
			// anywhere.
			Surface thin = Render(Names.Amount5, 0);
			Assert.Equal(Yellow, thin[0, 60]);
			Assert.DoesNotContain(Red, Pixels(thin, new Rectangle(0, 0, 200, 200)));
		}

		[Fact]
		public void VerticalTextIsAColumn()
		{
			// libgdiplus turns a vertical string about the bubble's corner, drawing it at (y, -x) where GDI+ draws it at (x, y):
			// the bubble sits low so that the column lands on the surface.
			Rectangle row = Drawn(Render(Names.Amount2, Pair.Create(-1.0, 0.8)), Render(Names.Amount2, Pair.Create(-1.0, 0.8), Names.Amount7, "ABCDEF"));
			Rectangle column = Drawn(Render(Names.Amount2, Pair.Create(-1.0, 0.8), Names.Amount6, Amount6Options.Amount6Option2),
				Render(Names.Amount2, Pair.Create(-1.0, 0.8), Names.Amount6, Amount6Options.Amount6Option2, Names.Amount7, "ABCDEF"));
			// Six letters side by side make a box more than twice as wide as it is high; in a
			// column the box must be more than twice as high as it is wide.
			Assert.True(row.Width > 2 * row.Height, row.ToString());
			Assert.True(column.Height > 2 * column.Width, column.ToString());
		}

		[Fact]
		public void BandsGiveTheSamePixelsAsOneRectangle()
		{
			// Drawn gives Rectangle.Empty only when the two surfaces agree at every pixel.
			Assert.Equal(Rectangle.Empty, Drawn(Render(true, Names.Amount7, "AB\nCD"), Render(false, Names.Amount7, "AB\nCD")));
		}
	}
}
