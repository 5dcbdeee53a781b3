// Stand-in for the third-party WPF control library (assembly Delta.Shared.Wpf): keeps a window's style name.
using System.Windows;

namespace Delta.Windows.Shared
{
    /// <summary>
    /// The library's skinning; here the style name is only kept on the element as an attached
    /// property, and no skin is drawn.
    /// </summary>
    public static class SkinStorage
    {
        public static readonly DependencyProperty VisualStyleProperty =
            DependencyProperty.RegisterAttached("VisualStyle", typeof(string), typeof(SkinStorage));

        public static void SetVisualStyle(DependencyObject element, string value)
        {
            element.SetValue(VisualStyleProperty, value);
        }
    }
}
