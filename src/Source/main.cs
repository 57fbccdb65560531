/*
 * Implements a Paint.NET effect that copies the source image and draws a speech bubble with an
 * optional tail and multi-line text over it. OnCreatePropertyCollection defines the thirteen
 * settings, OnCreateConfigUI labels them, and OnSetRenderInfo copies the chosen values into fields
 * before rendering. OnRender then calls Render once per region of interest, and each call reads
 * those fields. Render copies source pixels, translates the canvas to the bubble position, fills
 * outline and interior shapes from the primary and secondary colours, and draws the text line by
 * line. PluginSupportInfo reports author, version and product details, mostly from assembly
 * attributes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using PaintDotNet;
using PaintDotNet.Effects;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;

namespace SpeechBubbleEffect
{
	/// <summary>
	/// Supplies the plugin metadata that the PluginSupportInfo attribute on the effect class refers
	/// to.
	/// </summary>
	public class PluginSupportInfo
		: IPluginSupportInfo
	{
		public string Author
		{
			get
			{
				return "Sample Author";
			}
		}

		public string Copyright
		{
			get
			{
				// Indexing [0] requires the assembly to declare an AssemblyCopyrightAttribute;
				// without one the array is empty and the indexer throws.
				return ((AssemblyCopyrightAttribute)GetType().Assembly.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false)[0]).Copyright;
			}
		}

		public string DisplayName
		{
			get
			{
				return ((AssemblyProductAttribute)GetType().Assembly.GetCustomAttributes(typeof(AssemblyProductAttribute), false)[0]).Product;
			}
		}

		public Version Version
		{
			get
			{
				return GetType().Assembly.GetName().Version;
			}
		}

		public Uri WebsiteUri
		{
			get
			{
				return new Uri("http://plugins.example/");
			}
		}
	}
	
	/// <summary>
	/// Links the effect to the metadata class above; the DisplayName here is what the host shows
	/// for the plugin.
	/// </summary>
	[PluginSupportInfo(typeof(PluginSupportInfo), DisplayName = "SpeechBubble")]
	
    public class SpeechBubbleEffectPlugin : PropertyBasedEffect
	{
		/// <summary>
		/// These enum values are the keys used to create, label and read back every property, so
		/// each name must stay in step across the three methods below.
		/// </summary>
		public enum PropertyNames
		{
			Amount1,
			Amount2,
			Amount3,
			Amount4,
			Amount5,
			Amount6,
			Amount7,
			Amount8,
			Amount9,
			Amount10,
			Amount11,
			Amount12,
			Amount13
		}
		
		/// <summary>
		/// Read back as an ordinal in OnSetRenderInfo: Render treats 0 as the rounded rectangle, 1
		/// as the oval, 2 as the two-ellipse cloud, and 3 as no shape at all, which leaves only the
		/// text.
		/// </summary>
		public enum Amount1Options
		{
			Amount1Option1,
			Amount1Option2,
			Amount1Option3,
			Amount1Option4
		}
		
		/// <summary>
		/// Render reads this as an ordinal: 0 to 2 put the tail tip at the bubble's left edge and 3
		/// to 5 at its right edge, with the tail getting shorter within each group, and 6
		/// suppresses the tail.
		/// </summary>
		public enum Amount13Options
		{
			Amount13Option1,
			Amount13Option2,
			Amount13Option3,
			Amount13Option4,
			Amount13Option5,
			Amount13Option6,
			Amount13Option7
		}
		
		/// <summary>
		/// Render treats ordinal 0 as horizontal lines stacked downward and 1 as vertical columns
		/// placed right to left.
		/// </summary>
		public enum Amount6Options
		{
			Amount6Option1,
			Amount6Option2
		}

		public static string StaticName
		{
			get
			{
				return "Speech bubble (Для комиксов)";
			}
		}
		
		public static Image StaticIcon
		{
			get
			{
				// Loads an embedded resource named speechbubble.png, looked up in the namespace of
				// this type.
				return new Bitmap(typeof(SpeechBubbleEffectPlugin), "speechbubble.png");
			}
		}
		
		/// <summary>
		/// These defaults match the property defaults, but OnSetRenderInfo overwrites every field
		/// before any render call.
		/// </summary>
		Pair<double, double> Amount2 = Pair.Create(0.0, 0.0);
		Int32 Amount3 = 10;
		Int32 Amount4 = 10;
		Int32 Amount5 = 2;
		string Amount7 = "";
		FontFamily Amount8 = new FontFamily("Arial");
		Int32 Amount9 = 12;
		Int32 Amount10 = 200;
		
		private byte Amount1;
		private byte Amount6;
		private Int32 Amount11;
		private Int32 Amount12;
		private byte Amount13;

		/// <summary>
		/// Passes the Configurable flag, so the host shows the dialog built in OnCreateConfigUI
		/// before rendering.
		/// </summary>
		public SpeechBubbleEffectPlugin() : base(StaticName, StaticIcon, "Text Formations", EffectFlags.Configurable) {}

		protected override PropertyCollection OnCreatePropertyCollection()
		{
			List<Property> list = new List<Property>();

			// The default controls are created in the order of this list, so the order sets the
			// dialog layout.
			list.Add(StaticListChoiceProperty.CreateForEnum(PropertyNames.Amount1, Amount1Options.Amount1Option1, false));
			// Both components are limited to -1 to 1; Render maps them to a fraction of the
			// selection size.
			list.Add(new DoubleVectorProperty(PropertyNames.Amount2, Pair.Create(0.0, 0.0), Pair.Create(-1.0, -1.0), Pair.Create(1.0, 1.0)));
			list.Add(new Int32Property(PropertyNames.Amount3, 10, 1, 100));
			list.Add(new Int32Property(PropertyNames.Amount4, 10, 1, 100));
			list.Add(new Int32Property(PropertyNames.Amount5, 2, 0, 5));
			list.Add(StaticListChoiceProperty.CreateForEnum(PropertyNames.Amount6, Amount6Options.Amount6Option1, false));
			// The second argument caps the text length at 32767 characters.
			list.Add(new StringProperty(PropertyNames.Amount7, "",32767));
			FontFamily[] families = new InstalledFontCollection().Families;
			// Index 0 makes the first installed font family the default choice.
			list.Add(new StaticListChoiceProperty(PropertyNames.Amount8, families, 0, false));
			list.Add(new Int32Property(PropertyNames.Amount9, 12, 6, 48));
			list.Add(new Int32Property(PropertyNames.Amount10, 200, 48, 500));
			list.Add(new Int32Property(PropertyNames.Amount11, 0, -100, 100));
			list.Add(new Int32Property(PropertyNames.Amount12, 0, -100, 100));
			list.Add(StaticListChoiceProperty.CreateForEnum(PropertyNames.Amount13, Amount13Options.Amount13Option1, false));
			return new PropertyCollection(list);
		}
		
		protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
		{
			ControlInfo controlInfo = CreateDefaultConfigUI(props);
			controlInfo.SetPropertyControlValue(PropertyNames.Amount1, ControlInfoPropertyNames.DisplayName, "Тип контура");
			PropertyControlInfo propertyControl1 = controlInfo.FindControlForPropertyName(PropertyNames.Amount1);
            propertyControl1.SetValueDisplayName(Amount1Options.Amount1Option1, "Прямоугольник");
            propertyControl1.SetValueDisplayName(Amount1Options.Amount1Option2, "Овал");
            propertyControl1.SetValueDisplayName(Amount1Options.Amount1Option3, "Облако");
            propertyControl1.SetValueDisplayName(Amount1Options.Amount1Option4, "Без обводки");
			
			
			controlInfo.SetPropertyControlValue(PropertyNames.Amount2, ControlInfoPropertyNames.DisplayName, "Расположение");
			controlInfo.SetPropertyControlValue(PropertyNames.Amount2, ControlInfoPropertyNames.SliderSmallChangeX, 0.05);
			controlInfo.SetPropertyControlValue(PropertyNames.Amount2, ControlInfoPropertyNames.SliderLargeChangeX, 0.25);
			controlInfo.SetPropertyControlValue(PropertyNames.Amount2, ControlInfoPropertyNames.UpDownIncrementX, 0.01);
			controlInfo.SetPropertyControlValue(PropertyNames.Amount2, ControlInfoPropertyNames.SliderSmallChangeY, 0.05);
			controlInfo.SetPropertyControlValue(PropertyNames.Amount2, ControlInfoPropertyNames.SliderLargeChangeY, 0.25);
			controlInfo.SetPropertyControlValue(PropertyNames.Amount2, ControlInfoPropertyNames.UpDownIncrementY, 0.01);
			// Shows the source image behind the position picker so the bubble can be placed
			// against the picture.
			controlInfo.SetPropertyControlValue(PropertyNames.Amount2, ControlInfoPropertyNames.StaticImageUnderlay, ImageResource.FromImage(EnvironmentParameters.SourceSurface.CreateAliasedBitmap()));
			controlInfo.SetPropertyControlValue(PropertyNames.Amount3, ControlInfoPropertyNames.DisplayName, "Размер по ширине");
			controlInfo.SetPropertyControlValue(PropertyNames.Amount4, ControlInfoPropertyNames.DisplayName, "Размер по высоте");
			controlInfo.SetPropertyControlValue(PropertyNames.Amount5, ControlInfoPropertyNames.DisplayName, "Толщина контура");
			controlInfo.SetPropertyControlValue(PropertyNames.Amount6, ControlInfoPropertyNames.DisplayName, "Стиль");
			PropertyControlInfo propertyControl2 = controlInfo.FindControlForPropertyName(PropertyNames.Amount6);
			propertyControl2.SetValueDisplayName(Amount6Options.Amount6Option1, "Надпись по горизонтали");
			propertyControl2.SetValueDisplayName(Amount6Options.Amount6Option2, "Надпись в столбик");
			controlInfo.SetPropertyControlValue(PropertyNames.Amount7, ControlInfoPropertyNames.DisplayName, "Текст");
			controlInfo.SetPropertyControlType(PropertyNames.Amount7, PropertyControlType.TextBox);
			controlInfo.SetPropertyControlValue(PropertyNames.Amount7, ControlInfoPropertyNames.Multiline, true);
			controlInfo.SetPropertyControlValue(PropertyNames.Amount8, ControlInfoPropertyNames.DisplayName, "Шрифт");
			PropertyControlInfo propertyControl3 = controlInfo.FindControlForPropertyName(PropertyNames.Amount8);
			FontFamily[] families = new InstalledFontCollection().Families;
			foreach (FontFamily fontFamily in families)
			{
				propertyControl3.SetValueDisplayName(fontFamily, fontFamily.Name);
			}
			controlInfo.SetPropertyControlValue(PropertyNames.Amount9, ControlInfoPropertyNames.DisplayName, "Размер");
			controlInfo.SetPropertyControlValue(PropertyNames.Amount10, ControlInfoPropertyNames.DisplayName, "Межстрочный интервал (100-500%)");
			controlInfo.SetPropertyControlValue(PropertyNames.Amount11, ControlInfoPropertyNames.DisplayName, "Позиция текста по оси X");
			controlInfo.SetPropertyControlValue(PropertyNames.Amount12, ControlInfoPropertyNames.DisplayName, "Позиция текста по оси Y");
			controlInfo.SetPropertyControlValue(PropertyNames.Amount13, ControlInfoPropertyNames.DisplayName, "Расположение выноски");
			PropertyControlInfo propertyControl4 = controlInfo.FindControlForPropertyName(PropertyNames.Amount13);
            propertyControl4.SetValueDisplayName(Amount13Options.Amount13Option1, "Большая слева");
            propertyControl4.SetValueDisplayName(Amount13Options.Amount13Option2, "Средняя слева");
            propertyControl4.SetValueDisplayName(Amount13Options.Amount13Option3, "Маленькая слева");
            propertyControl4.SetValueDisplayName(Amount13Options.Amount13Option4, "Большая справа");
            propertyControl4.SetValueDisplayName(Amount13Options.Amount13Option5, "Средняя справа");
            propertyControl4.SetValueDisplayName(Amount13Options.Amount13Option6, "Маленькая справа");
            propertyControl4.SetValueDisplayName(Amount13Options.Amount13Option7, "Отсутствует");
			return controlInfo;
		}

		protected override void OnSetRenderInfo(PropertyBasedEffectConfigToken newToken, RenderArgs dstArgs, RenderArgs srcArgs)
		{

            // The double cast turns the enum choice into its ordinal, for example Amount1Option3
            // becomes 2, which is the form Render compares against.
            Amount1 = (byte)(int)((StaticListChoiceProperty)newToken.GetProperty(PropertyNames.Amount1)).Value;
			Amount2 = ((DoubleVectorProperty)newToken.GetProperty(PropertyNames.Amount2)).Value;
			Amount3 = ((Int32Property)newToken.GetProperty(PropertyNames.Amount3)).Value;
			Amount4 = ((Int32Property)newToken.GetProperty(PropertyNames.Amount4)).Value;
			Amount5 = ((Int32Property)newToken.GetProperty(PropertyNames.Amount5)).Value;
			Amount6 = (byte)(int)((StaticListChoiceProperty)newToken.GetProperty(PropertyNames.Amount6)).Value;
			Amount7 = ((StringProperty)newToken.GetProperty(PropertyNames.Amount7)).Value;
			FontFamily fontFamily = (FontFamily)((StaticListChoiceProperty)newToken.GetProperty(PropertyNames.Amount8)).Value;
			// Builds a separate FontFamily from the chosen family's name, so later changes to
			// Amount8 in Render affect only this field.
			Amount8 = new FontFamily(fontFamily.Name);
			Amount9 = ((Int32Property)newToken.GetProperty(PropertyNames.Amount9)).Value;
			Amount10 = ((Int32Property)newToken.GetProperty(PropertyNames.Amount10)).Value;
			Amount11 = ((Int32Property)newToken.GetProperty(PropertyNames.Amount11)).Value;
			Amount12 = ((Int32Property)newToken.GetProperty(PropertyNames.Amount12)).Value;
			Amount13 = (byte)(int)((StaticListChoiceProperty)newToken.GetProperty(PropertyNames.Amount13)).Value;
			base.OnSetRenderInfo(newToken, dstArgs, srcArgs);
		}

		protected override void OnCustomizeConfigUIWindowProperties(PropertyCollection props)
		{
			props[ControlInfoPropertyNames.WindowTitle].Value = "Speech bubble v2.1 (Текстовые выноски)";
			base.OnCustomizeConfigUIWindowProperties(props);
		}
		
		protected override void OnRender(Rectangle[] rois, Int32 startIndex, Int32 length)
		{
			// An empty batch of regions needs no work.
			if (length == 0)
            {
                return;
            }
			for (Int32 i = startIndex; i < startIndex + length; ++i)
			{
				Render(DstArgs.Surface, SrcArgs.Surface, rois[i]);
			}
		}
		
		void Render(Surface dst, Surface src, Rectangle rect)
		{
			
			// Only the selection's bounding rectangle is used; its width and height scale the
			// bubble position.
			Rectangle selection = EnvironmentParameters.GetSelection(src.Bounds).GetBoundsInt();
			ColorBgra primaryColor = EnvironmentParameters.PrimaryColor;
			ColorBgra secondaryColor = EnvironmentParameters.SecondaryColor;

					
			// The outline thickness is 0 to 5; it sets the pen width and the inset of every
			// interior fill.
			Int32 rw = Amount5;

			SolidBrush primaryBrush = new SolidBrush(Color.FromArgb(primaryColor.A, primaryColor.R, primaryColor.G, primaryColor.B));	
			SolidBrush secondaryBrush = new SolidBrush(Color.FromArgb(secondaryColor.A, secondaryColor.R, secondaryColor.G, secondaryColor.B));	
			// Starts as the primary brush; when the thickness is 0 it is swapped for the secondary
			// brush, so the outer shape matches the interior and no outline shows.
			SolidBrush outlineBrush = primaryBrush; 
			
			// The pen draws only the tail's two open sides, and it is used only when the thickness
			// is not 0.
			Pen pen0 = new Pen(primaryBrush, rw);
			
			String erMessage0 = " You can not use Font-";
		    String erMessage1 = " . \n It does not support FontStyle-Regular.\n Changes Font-Arial";
				
			// Fonts without a regular style fall back to Arial after a message box; the field
			// change persists, so later regions and renders use Arial.
			if(!Amount8.IsStyleAvailable(FontStyle.Regular)){
              MessageBox.Show(erMessage0 + Amount8.Name + erMessage1, "Font Error"); 
				Amount8 = new FontFamily("Arial");
			}

			// Copies the untouched source pixels into this region first, so the bubble is drawn
			// over the original image.
			for (Int32 i = rect.Top; i < rect.Bottom; i++)
			{
				for (Int32 j = rect.Left; j < rect.Right; j++)
				{
	            	ColorBgra p = src[j, i];
	            	dst[j, i] = p;
	            }
			}
			
			Int32 w = selection.Right - selection.Left;
			Int32 h = selection.Bottom - selection.Top;
			
			// Maps -1..1 to 0..1, so with Amount2 = (0, 0) and an 800 by 600 selection p1 = 400
			// and p2 = 300; the offset is measured from the surface origin, not from the
			// selection's corner.
			Double a = (Amount2.First + 1.0) / 2.0;
			Double b = (Amount2.Second + 1.0) / 2.0;

			Int32 p1 = (Int32)Math.Round(a * w);
			Int32 p2 = (Int32)Math.Round(b * h);

			
			Graphics canvas = new RenderArgs(dst).Graphics;
			canvas.TextRenderingHint = TextRenderingHint.AntiAlias;
			// Clipping to this region means each Render call changes only its own pixels, even
			// though every call redraws the whole bubble.
			canvas.Clip = new Region(rect);
			
			// After this translation every shape coordinate below is relative to the bubble's
			// top-left corner.
			canvas.TranslateTransform(p1,p2);
			canvas.SmoothingMode = SmoothingMode.AntiAlias;
			Int32 rrx = 0;
            Int32 rx0 = 0;
            // Horizontal grid in multiples of Amount3; with Amount3 = 10 the bubble is rx7 = 160
            // pixels wide, and rz1 sets the corner ellipse width.
            Int32 rx1 = Amount3 * 2;
			Int32 rx2 = Amount3 * 4;
			Int32 rx3 = Amount3 * 6;
			Int32 rx4 = Amount3 * 10;
			Int32 rx5 = Amount3 * 12;
			Int32 rx6 = Amount3 * 14;
			Int32 rx7 = Amount3 * 16;
			// Horizontal position of the tail tip: ordinals 0 to 2 put it at x = 0, ordinals 3 to
			// 5 at the right edge rx7, and ordinal 6 leaves it at 0 but draws no tail.
			if(Amount13 <= 2){rrx = rx0;}
			if(Amount13 > 2 && Amount13 < 6){rrx = rx7;}
			
			Int32 ry0 = 0;
	        Int32 ry1 = Amount4 * 2;
            Int32 ry2 = Amount4 * 4;
            Int32 ry3 = Amount4 * 8;
            Int32 ry4 = Amount4 * 10;
            Int32 ry5 = Amount4 * 12;	
			Int32 ry6 = Amount4 * 16;
			// Vertical position of the tail tip. With Amount4 = 10, ordinal 0 or 3 gives 160,
			// ordinal 1 or 4 gives 140 and ordinal 2 or 5 gives 120; the bubble's bottom edge is
			// at ry5 = 120, so the smallest option ends at the edge.
			if(Amount13 <= 2){ry6 = 2 * Amount4 * (8 - Amount13);}
			if(Amount13 > 2 && Amount13 < 6){ry6 = 2 * Amount4 * (11 - Amount13);}
			
			Int32 rz1 = Amount3 * 4;
			Int32 rz2 = Amount4 * 4;
			if(Amount5 == 0){outlineBrush = secondaryBrush;}
			
			#region Amount1-0＝四角
			if (Amount1 == 0)
			{
				// Two crossing rectangles plus four corner ellipses form a rounded rectangle
				// 16×Amount3 wide and 12×Amount4 tall, filled with the outline colour.
				canvas.FillRectangle(outlineBrush,rx0,ry1,rx7,ry3);
				canvas.FillRectangle(outlineBrush,rx1,ry0,rx5,ry5);
				canvas.FillEllipse(outlineBrush,rx0,ry0,rz1,rz2);
				canvas.FillEllipse(outlineBrush,rx5,ry0,rz1,rz2);
				canvas.FillEllipse(outlineBrush,rx5,ry3,rz1,rz2);
				canvas.FillEllipse(outlineBrush,rx0,ry3,rz1,rz2);
				
				// 三角
				if(Amount13 != 6){
					// The tail base runs along y = 8×Amount4 from 6× to 10×Amount3; DrawLines
					// leaves the three points open, so only the two sides toward the tip are
					// stroked.
					Point[] point1 = {new Point(rx3,ry3),new Point(rrx,ry6),new Point(rx4,ry3)};
				    canvas.FillPolygon(secondaryBrush,point1,FillMode.Winding);
					if(Amount5 != 0){
						canvas.DrawLines(pen0, point1);
					}
				}
				
				// The interior is drawn after the tail so it paints over the tail's base and joins
				// it to the bubble. Each inner rectangle stretches 2 pixels past its inset at both
				// ends so it overlaps the inner corner ellipses.
				canvas.FillRectangle(secondaryBrush,rx0 + rw,ry1 + rw - 2,rx7 - rw * 2, ry3 - rw * 2 + 4);
				canvas.FillRectangle(secondaryBrush,rx1 + rw - 2,ry0 + rw,rx5 - rw * 2 + 4, ry5 - rw * 2);
				canvas.FillEllipse(secondaryBrush,rx0 + rw,ry0 + rw,rz1 - rw * 2, rz2 - rw * 2);
				canvas.FillEllipse(secondaryBrush,rx5 + rw,ry0 + rw,rz1 - rw * 2, rz2 - rw * 2);
				canvas.FillEllipse(secondaryBrush,rx5 + rw,ry3 + rw,rz1 - rw * 2, rz2 - rw * 2);
				canvas.FillEllipse(secondaryBrush,rx0 + rw,ry3 + rw,rz1 - rw * 2, rz2 - rw * 2);
			}
			#endregion
			
			#region Amount1-1＝丸
			if (Amount1 == 1)
			{   
				// The oval uses primaryBrush rather than outlineBrush; at thickness 0 the interior
				// ellipse has the same bounds and covers it fully.
				canvas.FillEllipse(primaryBrush,rx0,ry0,rx7,ry5);
				
				// 三角
				if(Amount13 != 6){
					Point[] point1 = {new Point(rx3,ry3),new Point(rrx,ry6),new Point(rx4,ry3)};
				    canvas.FillPolygon(secondaryBrush,point1,FillMode.Winding);
					if(Amount5 != 0){
						canvas.DrawLines(pen0, point1);
					}
				}

				// Insetting by rw on each side leaves a ring rw pixels wide in the primary colour.
				canvas.FillEllipse(secondaryBrush,rx0 + rw,ry0 + rw,rx7 - rw * 2, ry5 - rw * 2);
			}
			#endregion

			#region Amount1-2＝吹き出し
			// Left-tail cloud: an upper ellipse spanning y 0 to 10×Amount4 and a lower one
			// spanning y 4× to 12×Amount4, with the lower one covering x 0 to 14×Amount3, toward
			// the tip at x = 0.
			if (Amount1 == 2 && Amount13 <= 2)
			{   
				canvas.FillEllipse(outlineBrush,rx0,ry0,rx7,ry4);
				canvas.FillEllipse(outlineBrush,rx0,ry2,rx6,ry3);
				
				// 三角
				if(Amount13 != 6){
					Point[] point1 = {new Point(rx3,ry3),new Point(rrx,ry6),new Point(rx4,ry3)};
				    canvas.FillPolygon(secondaryBrush,point1,FillMode.Winding);
					if(Amount5 != 0){
						canvas.DrawLines(pen0, point1);
					}
				}

				canvas.FillEllipse(secondaryBrush,rx0 + rw,ry0 + rw,rx7 - rw * 2, ry4 - rw * 2);
				canvas.FillEllipse(secondaryBrush,rx0 + rw,ry2 + rw,rx6 - rw * 2, ry3 - rw * 2);
			}
			
			// Right-tail variant, also used when there is no tail (ordinal 6): the lower ellipse
			// starts at 2×Amount3 so it reaches the right edge 16×Amount3.
			if (Amount1 == 2 && Amount13 > 2)
			{   
				canvas.FillEllipse(outlineBrush,rx0,ry0,rx7,ry4);
				canvas.FillEllipse(outlineBrush,rx1,ry2,rx6,ry3);
				
				// 三角
				if(Amount13 != 6){
					Point[] point1 = {new Point(rx3,ry3),new Point(rrx,ry6),new Point(rx4,ry3)};
				    canvas.FillPolygon(secondaryBrush,point1,FillMode.Winding);
					if(Amount5 != 0){
						canvas.DrawLines(pen0, point1);
					}
				}

				canvas.FillEllipse(secondaryBrush,rx0 + rw,ry0 + rw,rx7 - rw * 2, ry4 - rw * 2);
				canvas.FillEllipse(secondaryBrush,rx1 + rw,ry2 + rw,rx6 - rw * 2, ry3 - rw * 2);
			}
			#endregion

			// Starts at -1 because each loop pass increments before drawing, so the first line
			// gets index 0.
			Int32 lineIndex = -1;
				
			canvas.TextRenderingHint = TextRenderingHint.AntiAlias;	
			Font drawFont = new Font(Amount8, Amount9);
			StringReader sr = new StringReader(Amount7);
			StringFormat sf = new StringFormat();
			sf.FormatFlags = StringFormatFlags.DirectionVertical; //縦書きにする
			
			// Line step as a percentage of the font size, using integer division: 200 × 12 / 100 =
			// 24.
			Int32 gyoukan = Amount10 * Amount9 / 100;
			
			// Amount6 can only be 0 or 1, so each pass reads exactly one line and the loop ends
			// after the last line; empty text draws nothing.
			while (sr.Peek() > -1)
			{
				if(Amount6 == 1)
				{
					lineIndex ++;
					// Vertical text puts columns right to left, starting at rx7 − size − 20 and
					// moving left by one line step for each line, with Amount11 and Amount12
					// nudging the whole block.
					canvas.DrawString(sr.ReadLine(), drawFont, primaryBrush, rx7 - lineIndex * gyoukan - Amount9 + Amount11 - 20, 10 + Amount12, sf);
				}
				else if(Amount6 == 0)
				{
					lineIndex ++;
					// Horizontal lines start at (10, 10) plus the Amount11 and Amount12 offsets
					// and move down one line step each.
					canvas.DrawString(sr.ReadLine(), drawFont, primaryBrush, 10 + Amount11, 10 + Amount12 + lineIndex * gyoukan);
				}
			}
			sr.Close();
			
		}
	}
}
