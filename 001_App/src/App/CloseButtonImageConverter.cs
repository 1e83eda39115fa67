/*
 * One-way WPF converter that turns a bool into the close button's image. True selects the white
 * variant, and the parameter picks the state suffix: true with "PressedImage" yields
 * close-white-click.png, and false with "MouseOverImage" yields close-hover.png. ConvertBack is
 * not supported.
 */
using System;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Globalization;

namespace App {
	public class CloseButtonImageConverter : IValueConverter {
        public CloseButtonImageConverter() { }
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			bool invert = (bool)value;
			string argument = parameter == null ? string.Empty : parameter.ToString();
			string format = "pack://application:,,,/PhoneStick;component/Images/CotrolBox/close{0}{1}.png";
			// Any other parameter, including null, leaves the {0}{1} placeholders unformatted in
			// the URI.
			switch (argument) {
				case "StandardImage":
					format = string.Format(format, invert ? "-white" : string.Empty, string.Empty);
					break;
				case "PressedImage":
					format = string.Format(format, invert ? "-white" : string.Empty, "-click");
					break;
				case "MouseOverImage":
					format = string.Format(format, invert ? "-white" : string.Empty, "-hover");
					break;
			}
			return new BitmapImage(new Uri(format, UriKind.RelativeOrAbsolute));
		}
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			throw new NotSupportedException();
		}
	}
}
