// Stands in for Paint.NET's IndirectUI, as far as the SpeechBubble plug-in and a host use it.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using PaintDotNet.PropertySystem;

namespace PaintDotNet.IndirectUI
{
	public enum ControlInfoPropertyNames
	{
		DisplayName,
		SliderSmallChangeX,
		SliderLargeChangeX,
		UpDownIncrementX,
		SliderSmallChangeY,
		SliderLargeChangeY,
		UpDownIncrementY,
		StaticImageUnderlay,
		Multiline,
		WindowTitle
	}

	public enum PropertyControlType
	{
		TextBox
	}

	public class ImageResource
	{
		ImageResource(Image image)
		{
			Image = image;
		}

		public Image Image { get; }
		public static ImageResource FromImage(Image image) => new ImageResource(image);
	}

	// The control for one property: a host reads what the plug-in set on it.
	public class PropertyControlInfo
	{
		public PropertyControlInfo(Property property)
		{
			Property = property;
		}

		public Property Property { get; }

		// null: the host's own control for the property's type.
		public PropertyControlType? ControlType { get; set; }
		public Dictionary<ControlInfoPropertyNames, object> ControlValues { get; } = new Dictionary<ControlInfoPropertyNames, object>();
		public Dictionary<object, string> ValueDisplayNames { get; } = new Dictionary<object, string>();

		public void SetValueDisplayName(object value, string displayName)
		{
			ValueDisplayNames[value] = displayName;
		}
	}

	// One control for each property, in order.
	public class ControlInfo
	{
		public ControlInfo(PropertyCollection props)
		{
			Controls = props.Select(p => new PropertyControlInfo(p)).ToList();
		}

		public List<PropertyControlInfo> Controls { get; }

		public PropertyControlInfo FindControlForPropertyName(object propertyName) => Controls.Find(c => c.Property.Name == propertyName.ToString());

		public void SetPropertyControlValue(object propertyName, ControlInfoPropertyNames controlPropertyName, object value)
		{
			FindControlForPropertyName(propertyName).ControlValues[controlPropertyName] = value;
		}

		public void SetPropertyControlType(object propertyName, PropertyControlType controlType)
		{
			FindControlForPropertyName(propertyName).ControlType = controlType;
		}
	}
}
