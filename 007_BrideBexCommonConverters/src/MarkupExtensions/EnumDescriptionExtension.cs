/*
 * XAML markup extension that yields a list of display strings for an enum type, one per value in
 * Enum.GetValues order, taking each field's DescriptionAttribute text when present and the value's
 * name otherwise.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Markup;

namespace BrideBex.Common.Converters.MarkupExtensions
{
    /// <summary>
    /// Markup extension for binding comboboxes. 
    /// In the case of enums description attributes will be looked for. 
    /// Alternatively uses enum names as fallback.
    /// </summary>
    public class EnumDescriptionExtension : MarkupExtension
    {
        private readonly Type _enumType;

        public EnumDescriptionExtension(Type enumType)
        {
            // Null or non-enum types throw ArgumentException when the extension is constructed.
            if (enumType is null || !enumType.IsEnum)
            {
                throw new ArgumentException("Type must be an Enum");
            }

            _enumType = enumType;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            var enumList = Enum.GetValues(_enumType);
            var description = new List<string>();

            foreach (var item in enumList)
            {
                DescriptionAttribute attribute = (DescriptionAttribute)System.Attribute.GetCustomAttribute(_enumType.GetField(item.ToString()), typeof(DescriptionAttribute));
                description.Add(attribute != null ? attribute.Description : item.ToString());
            }

            // The list holds strings only, so a bound selection is the text, not the enum value.
            return description;
        }
    }
}
