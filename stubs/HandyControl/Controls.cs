// Stand-in for the HandyControl WPF control library: only the types the app names, each the plain
// WPF control it derives from, and the XAML namespace that maps to them.
using System.Windows.Markup;

[assembly: XmlnsDefinition("https://handyorg.github.io/handycontrol", "HandyControl.Controls")]

namespace HandyControl.Controls
{
    public class Window : System.Windows.Window
    {
    }

    public class ComboBox : System.Windows.Controls.ComboBox
    {
    }

    public class TextBox : System.Windows.Controls.TextBox
    {
    }

    public class TransitioningContentControl : System.Windows.Controls.ContentControl
    {
    }
}
