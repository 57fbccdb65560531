// Stands in for Paint.NET itself: a command-line host that loads an effect plug-in and runs it on a PNG.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using PaintDotNet.Effects;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;

namespace PaintDotNet
{
	public static class Host
	{
		/// <summary>
		/// Unlike Paint.NET, which shows the effect's dialog, this host takes the plug-in DLL, the
		/// input and output PNG paths and Name=value settings on the command line. It prints what
		/// each concrete exported Effect declares and runs those that are property based. It
		/// returns 2 for too few arguments, 1 when a setting is refused, and 0 otherwise.
		/// </summary>
		public static int Main(string[] args)
		{
			Console.OutputEncoding = new UTF8Encoding(false);
			if (args.Length < 3)
			{
				Console.Error.WriteLine("usage: PaintDotNet.exe PLUGIN.dll IN.png OUT.png [Name=value ...]");
				return 2;
			}
			Dictionary<string, string> settings = args.Skip(3).Select(a => a.Split(new[] { '=' }, 2)).ToDictionary(a => a[0], a => a.Length > 1 ? a[1] : "");
			foreach (Type type in Assembly.LoadFrom(args[0]).GetExportedTypes().Where(t => typeof(Effect).IsAssignableFrom(t) && !t.IsAbstract))
			{
				Effect effect = (Effect)Activator.CreateInstance(type);
				Console.WriteLine("Effect: {0}\nSubmenu: {1}\nFlags: {2}\nIcon: {3}x{4}", effect.Name, effect.SubMenuName, effect.Flags, effect.Image.Width, effect.Image.Height);
				PluginSupportInfoAttribute attribute = type.GetCustomAttribute<PluginSupportInfoAttribute>();
				if (attribute != null)
				{
					IPluginSupportInfo info = (IPluginSupportInfo)Activator.CreateInstance(attribute.Type);
					Console.WriteLine("Author: {0}\nCopyright: {1}\nDisplay name: {2}\nVersion: {3}\nWebsite: {4}", info.Author, info.Copyright, info.DisplayName, info.Version, info.WebsiteUri);
				}
				if (effect is PropertyBasedEffect propertyBased && Run(propertyBased, args[1], args[2], settings) != 0)
				{
					return 1;
				}
			}
			return 0;
		}

		static int Run(PropertyBasedEffect effect, string inPath, string outPath, Dictionary<string, string> settings)
		{
			Surface src, dst;
			using (Bitmap png = new Bitmap(inPath))
			{
				src = new Surface(png.Width, png.Height);
				dst = new Surface(png.Width, png.Height);
				for (int y = 0; y < png.Height; y++)
				{
					for (int x = 0; x < png.Width; x++)
					{
						dst[x, y] = src[x, y] = ColorBgra.FromColor(png.GetPixel(x, y));
					}
				}
			}
			string value;
			int[] selection = settings.TryGetValue("selection", out value) ? value.Split(',').Select(int.Parse).ToArray() : new[] { 0, 0, src.Width, src.Height };
			effect.EnvironmentParameters = new EffectEnvironmentParameters(Colour(settings, "primary", Color.Black), Colour(settings, "secondary", Color.White),
				new Rectangle(selection[0], selection[1], selection[2], selection[3]), src);

			PropertyCollection props = effect.CreatePropertyCollection();
			ControlInfo ui = effect.CreateConfigUI(props);
			Console.WriteLine("Window title: " + effect.CreateWindowProperties()[ControlInfoPropertyNames.WindowTitle].Value);
			foreach (PropertyControlInfo control in ui.Controls)
			{
				object displayName;
				control.ControlValues.TryGetValue(ControlInfoPropertyNames.DisplayName, out displayName);
				Console.WriteLine("{0} \"{1}\" = {2}  [{3}]{4}", control.Property.Name, displayName, Show(control, control.Property.Value), control.Property.Range,
					control.ControlType == null ? "" : " as " + control.ControlType);
				foreach (object choice in (control.Property as StaticListChoiceProperty)?.ValueChoices ?? new object[0])
				{
					Console.WriteLine("    choice " + Show(control, choice));
				}
				foreach (KeyValuePair<ControlInfoPropertyNames, object> pair in control.ControlValues.Where(p => p.Key != ControlInfoPropertyNames.DisplayName))
				{
					ImageResource image = pair.Value as ImageResource;
					Console.WriteLine("    {0}: {1}", pair.Key, image == null ? pair.Value : "image " + image.Image.Width + "x" + image.Image.Height);
				}
			}

			PropertyBasedEffectConfigToken token = new PropertyBasedEffectConfigToken(props);
			try
			{
				foreach (KeyValuePair<string, string> setting in settings.Where(s => s.Key != "primary" && s.Key != "secondary" && s.Key != "selection"))
				{
					Property property = token.GetProperty(setting.Key);
					property.Value = Parse(property, ui.FindControlForPropertyName(setting.Key), setting.Value);
				}
			}
			catch (Exception e) when (e is ArgumentException || e is FormatException)
			{
				Console.WriteLine("Refused: " + e.Message);
				return 1;
			}
			Render(effect, token, dst);
			dst.CreateAliasedBitmap().Save(outPath, ImageFormat.Png);
			Console.WriteLine("Wrote " + outPath);
			return 0;
		}

		// As Paint.NET does: render info first, then the selection in bands of 64 rows, passed together.
		public static void Render(PropertyBasedEffect effect, PropertyBasedEffectConfigToken token, Surface dst)
		{
			Surface src = effect.EnvironmentParameters.SourceSurface;
			effect.SetRenderInfo(token, new RenderArgs(dst), new RenderArgs(src));
			Rectangle selection = effect.EnvironmentParameters.GetSelection(src.Bounds).GetBoundsInt();
			List<Rectangle> bands = new List<Rectangle>();
			for (int y = selection.Top; y < selection.Bottom; y += 64)
			{
				bands.Add(Rectangle.FromLTRB(selection.Left, y, selection.Right, Math.Min(y + 64, selection.Bottom)));
			}
			effect.Render(bands.ToArray(), 0, bands.Count);
		}

		static ColorBgra Colour(Dictionary<string, string> settings, string name, Color otherwise)
		{
			string hex;
			// Where Paint.NET takes colours from its palette, this host reads hex RGB with the
			// alpha forced to FF: "FF0000" gives opaque red.
			return ColorBgra.FromColor(settings.TryGetValue(name, out hex) ? Color.FromArgb(unchecked((int)0xFF000000) | Convert.ToInt32(hex, 16)) : otherwise);
		}

		static string Show(PropertyControlInfo control, object value)
		{
			string name;
			return control.ValueDisplayNames.TryGetValue(value, out name) ? (value is Enum ? value + " " : "") + "\"" + name + "\"" : value.ToString();
		}

		// A text as the dialog takes it: a number, "x,y", a choice by its name or display name, or the text itself.
		static object Parse(Property property, PropertyControlInfo control, string text)
		{
			string name;
			if (property is Int32Property)
			{
				return int.Parse(text, CultureInfo.InvariantCulture);
			}
			if (property is DoubleVectorProperty)
			{
				double[] xy = text.Split(',').Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
				return Pair.Create(xy[0], xy[1]);
			}
			if (property is StaticListChoiceProperty list)
			{
				return list.ValueChoices.FirstOrDefault(v => v.ToString() == text || control.ValueDisplayNames.TryGetValue(v, out name) && name == text) ?? text;
			}
			return text;
		}
	}
}
