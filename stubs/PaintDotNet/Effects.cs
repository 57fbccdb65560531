// Stands in for Paint.NET's effect API, as far as the SpeechBubble plug-in and a host use it.
using System.Drawing;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;

namespace PaintDotNet.Effects
{
	public enum EffectFlags
	{
		Configurable = 1
	}

	public class EffectEnvironmentParameters
	{
		public EffectEnvironmentParameters(ColorBgra primaryColor, ColorBgra secondaryColor, Rectangle selection, Surface sourceSurface)
		{
			PrimaryColor = primaryColor;
			SecondaryColor = secondaryColor;
			Selection = selection;
			SourceSurface = sourceSurface;
		}

		public ColorBgra PrimaryColor { get; }
		public ColorBgra SecondaryColor { get; }
		public Rectangle Selection { get; }
		public Surface SourceSurface { get; }

		// An empty selection means nothing is selected: the whole of bounds.
		public PdnRegion GetSelection(Rectangle bounds) => new PdnRegion(Selection.IsEmpty ? bounds : Selection);
	}

	public abstract class Effect
	{
		protected Effect(string name, Image image, string subMenuName, EffectFlags flags)
		{
			Name = name;
			Image = image;
			SubMenuName = subMenuName;
			Flags = flags;
		}

		public string Name { get; }
		public Image Image { get; }
		public string SubMenuName { get; }
		public EffectFlags Flags { get; }
		public EffectEnvironmentParameters EnvironmentParameters { get; set; }
	}

	public class PropertyBasedEffectConfigToken
	{
		public PropertyBasedEffectConfigToken(PropertyCollection properties)
		{
			Properties = properties;
		}

		public PropertyCollection Properties { get; }
		public Property GetProperty(object propertyName) => Properties[propertyName];
	}

	public abstract class PropertyBasedEffect : Effect
	{
		protected PropertyBasedEffect(string name, Image image, string subMenuName, EffectFlags flags)
			: base(name, image, subMenuName, flags)
		{
		}

		protected RenderArgs DstArgs { get; private set; }
		protected RenderArgs SrcArgs { get; private set; }

		public PropertyCollection CreatePropertyCollection() => OnCreatePropertyCollection();
		public ControlInfo CreateConfigUI(PropertyCollection props) => OnCreateConfigUI(props);

		public PropertyCollection CreateWindowProperties()
		{
			PropertyCollection props = new PropertyCollection(new Property[] { new StringProperty(ControlInfoPropertyNames.WindowTitle, Name, 32767) });
			OnCustomizeConfigUIWindowProperties(props);
			return props;
		}

		public void SetRenderInfo(PropertyBasedEffectConfigToken token, RenderArgs dstArgs, RenderArgs srcArgs) => OnSetRenderInfo(token, dstArgs, srcArgs);
		public void Render(Rectangle[] rois, int startIndex, int length) => OnRender(rois, startIndex, length);

		protected abstract PropertyCollection OnCreatePropertyCollection();
		protected virtual ControlInfo OnCreateConfigUI(PropertyCollection props) => CreateDefaultConfigUI(props);
		protected static ControlInfo CreateDefaultConfigUI(PropertyCollection props) => new ControlInfo(props);

		protected virtual void OnSetRenderInfo(PropertyBasedEffectConfigToken newToken, RenderArgs dstArgs, RenderArgs srcArgs)
		{
			DstArgs = dstArgs;
			SrcArgs = srcArgs;
		}

		protected virtual void OnCustomizeConfigUIWindowProperties(PropertyCollection props)
		{
		}

		protected abstract void OnRender(Rectangle[] rois, int startIndex, int length);
	}
}
