// Stand-in for the third-party WPF control library (assembly Delta.Shared.Wpf): a numeric box without spin buttons.
namespace Delta.Windows.Shared
{
    /// <summary>
    /// The library's spin box; here a DoubleTextBox, so the number is typed in.
    /// </summary>
    public class UpDown : DoubleTextBox
    {
    }
}
