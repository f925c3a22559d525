namespace BrideBex.Daldazo.Produktkatalog.View.Converters
{
	using System;
	using System.Windows.Data;

	/// <summary>
	/// Konwerter do sprawdzania czy string jest null lub pusty.
	/// </summary>
	public class StringIsNullOrEmptyConverter : IValueConverter
	{
		/// <inheritdoc/>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// 1. null 
			if (value == null)
			{
				return true;
			}

			// 2. cast
			string nazwa = value as string;
			// A value that is not a string, such as an int, also counts as empty.
			if (nazwa == null)
			{
				return true;
			}

			// 3. sprawdzenie czy empty lub null
			return string.IsNullOrEmpty(nazwa);
		}

		/// <inheritdoc/>
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// This is one-way only. A two-way binding through this converter throws when writing
			// back.
			throw new NotImplementedException();
		}
	}
}
