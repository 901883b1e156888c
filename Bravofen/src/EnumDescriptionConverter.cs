using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace Bravofen
{
    /// <summary>
    /// Shows enum values by their [Description] text, and reads that text (or the plain name) back.
    /// Values without a description are shown by name.
    /// </summary>
    public class EnumDescriptionConverter : EnumConverter
    {
        public EnumDescriptionConverter(Type type)
            : base(type)
        {
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value != null)
            {
                // GetName returns null for a value that matches no single member, such as an
                // undefined number. Such values go to the base converter.
                string name = Enum.GetName(EnumType, value);
                DescriptionAttribute description = name == null ? null : GetDescription(EnumType.GetField(name));
                if (description != null)
                {
                    return description.Description;
                }
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text != null)
            {
                // The public static fields are the enum members. The first member found with the
                // matching description wins. Text matching no description goes to the base
                // converter, which parses member names.
                foreach (FieldInfo field in EnumType.GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    DescriptionAttribute description = GetDescription(field);
                    // The comparison is exact, ordinal and case-sensitive.
                    if (description != null && description.Description == text)
                    {
                        return field.GetValue(null);
                    }
                }
            }

            return base.ConvertFrom(context, culture, value);
        }

        private static DescriptionAttribute GetDescription(FieldInfo field)
        {
            return (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
        }
    }
}
