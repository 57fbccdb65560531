// Stands in for Paint.NET's property system, as far as the SpeechBubble plug-in and a host use it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.PropertySystem
{
	// A property is named by an enum value (or any object): its ToString() is the key.
	public class Property
	{
		object value;

		public Property(object name, object defaultValue)
		{
			Name = name.ToString();
			this.value = DefaultValue = defaultValue;
		}

		public string Name { get; }
		public object DefaultValue { get; }

		// The values that the dialog offers, as text: "" where any value of the type goes.
		public virtual string Range => "";

		public object Value
		{
			get { return value; }
			set
			{
				if (!IsValid(value))
				{
					throw new ArgumentOutOfRangeException(Name, value, Name + " takes " + Range);
				}
				this.value = value;
			}
		}

		protected virtual bool IsValid(object value) => true;
	}

	public class Int32Property : Property
	{
		public Int32Property(object name, int defaultValue, int minValue, int maxValue)
			: base(name, defaultValue)
		{
			MinValue = minValue;
			MaxValue = maxValue;
		}

		public int MinValue { get; }
		public int MaxValue { get; }
		public override string Range => MinValue + " to " + MaxValue;
		public new int Value { get { return (int)base.Value; } set { base.Value = value; } }
		protected override bool IsValid(object value) => value is int i && i >= MinValue && i <= MaxValue;
	}

	public class DoubleVectorProperty : Property
	{
		public DoubleVectorProperty(object name, Pair<double, double> defaultValue, Pair<double, double> minValues, Pair<double, double> maxValues)
			: base(name, defaultValue)
		{
			MinValues = minValues;
			MaxValues = maxValues;
		}

		public Pair<double, double> MinValues { get; }
		public Pair<double, double> MaxValues { get; }
		public override string Range => "(" + MinValues + ") to (" + MaxValues + ")";
		public new Pair<double, double> Value { get { return (Pair<double, double>)base.Value; } set { base.Value = value; } }

		protected override bool IsValid(object value) => value is Pair<double, double> p
			&& p.First >= MinValues.First && p.First <= MaxValues.First && p.Second >= MinValues.Second && p.Second <= MaxValues.Second;
	}

	public class StringProperty : Property
	{
		public StringProperty(object name, string defaultValue, int maxLength)
			: base(name, defaultValue)
		{
			MaxLength = maxLength;
		}

		public int MaxLength { get; }
		public override string Range => "at most " + MaxLength + " characters";
		public new string Value { get { return (string)base.Value; } set { base.Value = value; } }
		protected override bool IsValid(object value) => value is string s && s.Length <= MaxLength;
	}

	public class StaticListChoiceProperty : Property
	{
		/// <summary>
		/// This stub ignores isReadOnly, so a read-only choice still takes new values, unlike
		/// Paint.NET, whose read-only properties refuse them.
		/// </summary>
		public StaticListChoiceProperty(object name, object[] valueChoices, int defaultChoiceIndex, bool isReadOnly)
			: base(name, valueChoices[defaultChoiceIndex])
		{
			ValueChoices = valueChoices;
		}

		public object[] ValueChoices { get; }
		public override string Range => "one of its choices";
		protected override bool IsValid(object value) => Array.IndexOf(ValueChoices, value) >= 0;

		public static StaticListChoiceProperty CreateForEnum<TEnum>(object name, TEnum defaultValue, bool isReadOnly)
		{
			object[] choices = Enum.GetValues(typeof(TEnum)).Cast<object>().ToArray();
			return new StaticListChoiceProperty(name, choices, Array.IndexOf(choices, defaultValue), isReadOnly);
		}
	}

	public class PropertyCollection : IEnumerable<Property>
	{
		readonly List<Property> properties;

		public PropertyCollection(IEnumerable<Property> properties)
		{
			this.properties = properties.ToList();
		}

		// An unknown name is refused as a value outside the collection.
		public Property this[object propertyName] => properties.Find(p => p.Name == propertyName.ToString())
			?? throw new ArgumentOutOfRangeException(nameof(propertyName), propertyName, "no such property");

		public IEnumerator<Property> GetEnumerator() => properties.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}
}
