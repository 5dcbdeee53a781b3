// Stand-in for the third-party WPF control library (assembly Delta.Shared.Wpf): a plain Window.
using System.Windows;

namespace Delta.Windows.Shared
{
    /// <summary>
    /// The library's borderless window; here an ordinary Window with its own chrome.
    /// </summary>
    public class ChromelessWindow : Window
    {
    }
}
