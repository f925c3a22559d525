/*
 * Turns a bound value into a boolean for WPF bindings: true for null, for a non-string value, or
 * for an empty string, and false otherwise. Converting back is not supported.
 */
namespace BrideBex.Daldazo.Produktkatalog.View.Converters
{
	using System;
	using System.Windows.Data;

	/// <summary>
	/// Tells whether a string is null or empty.
	/// </summary>
	public class StringIsNullOrEmptyConverter : IValueConverter
	{
		/// <inheritdoc/>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value == null)
			{
				return true;
			}

			string text = value as string;
			// A non-string value, such as the int 5, gives null here and so counts as empty.
			if (text == null)
			{
				return true;
			}

			return string.IsNullOrEmpty(text);
		}

		/// <inheritdoc/>
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
