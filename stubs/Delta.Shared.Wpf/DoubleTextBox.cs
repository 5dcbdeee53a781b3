// Stand-in for the third-party WPF control library (assembly Delta.Shared.Wpf): a text box for numbers.
using System.Globalization;
using System.Windows.Controls;

namespace Delta.Windows.Shared
{
    /// <summary>
    /// A text box whose Value is the number it shows, or null when its text is not a number.
    /// </summary>
    public class DoubleTextBox : TextBox
    {
        public double? Value
        {
            get
            {
                double value;
                if (double.TryParse(Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value))
                    return value;
                return null;
            }
            set { Text = value.HasValue ? value.Value.ToString(CultureInfo.CurrentCulture) : string.Empty; }
        }
    }
}
