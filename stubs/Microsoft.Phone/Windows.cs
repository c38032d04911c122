// Stand-in for the Windows Phone 8 platform: System.Windows, touch input and a small XAML loader.
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;

namespace System.Windows
{
    public record struct Point(double X, double Y);
    public enum Visibility { Visible, Collapsed }
    public enum MessageBoxResult { None, OK }
    public class RoutedEventArgs : EventArgs { }

    public static class MessageBox
    {
        // Answered by a line of standard input; "back" or its end dismisses the box unanswered.
        public static MessageBoxResult Show(string messageBoxText)
        {
            Console.WriteLine(messageBoxText);
            return Console.ReadLine() is null or "back" ? MessageBoxResult.None : MessageBoxResult.OK;
        }
    }

    public class Application
    {
        public Application() { Current = this; }
        public static Application Current { get; private set; }
        public Dictionary<object, object> Resources { get; } = new();

        public static void LoadComponent(object component, Uri resourceLocator) =>
            Xaml.Load(component, Xaml.Read(resourceLocator.OriginalString, out _));
    }

    public class UIElement
    {
        public Visibility Visibility { get; set; }
        public event EventHandler<MouseButtonEventArgs> MouseLeftButtonDown, MouseLeftButtonUp;
        public event EventHandler<MouseEventArgs> MouseMove, MouseLeave;

        public void Press(Point point) => MouseLeftButtonDown?.Invoke(this, new MouseButtonEventArgs(point));
        public void Move(Point point) => MouseMove?.Invoke(this, new MouseEventArgs(point));
        public virtual void Release(Point point) => MouseLeftButtonUp?.Invoke(this, new MouseButtonEventArgs(point));
        public void Leave() => MouseLeave?.Invoke(this, new MouseEventArgs(default));
    }

    public class FrameworkElement : UIElement
    {
        internal readonly Dictionary<string, object> names = new();
        public event EventHandler<RoutedEventArgs> Loaded;
        public object FindName(string name) => names.GetValueOrDefault(name);
        internal void RaiseLoaded() => Loaded?.Invoke(this, new RoutedEventArgs());
    }

    internal static class Xaml
    {
        // Reads the XAML embedded as "/Assembly;component/Page.xaml", or as a page of the app.
        internal static XElement Read(string path, out Assembly assembly)
        {
            string[] parts = path.TrimStart('/').Split(";component/");
            assembly = parts.Length > 1 ? Assembly.Load(parts[0]) : Application.Current.GetType().Assembly;
            return XElement.Load(assembly.GetManifestResourceStream(parts[^1]));
        }

        // Names elements, wires events and sets Visibility; all else is passed over.
        internal static void Load(object element, XElement xaml, object component = null)
        {
            component ??= element;
            foreach (var attribute in xaml.Attributes())
            {
                if (attribute.Name.LocalName == "Name")
                    ((FrameworkElement)component).names[attribute.Value] = element;
                else if (element.GetType().GetEvent(attribute.Name.LocalName) is { } e)
                    e.AddEventHandler(element, Delegate.CreateDelegate(e.EventHandlerType, component, attribute.Value));
                else if (attribute.Name.LocalName == "Visibility")
                    ((UIElement)element).Visibility = Enum.Parse<Visibility>(attribute.Value);
            }
            foreach (var child in xaml.Elements())
            {
                // Elements whose type is not in System.Windows.Controls of this assembly are
                // skipped along with their children, whereas the platform's XAML parser creates
                // them or fails on an unknown type.
                if (typeof(Xaml).Assembly.GetType("System.Windows.Controls." + child.Name.LocalName) is not { } type) continue;
                var created = Activator.CreateInstance(type);
                Load(created, child, component);
                if (element is Panel panel) panel.Children.Add((UIElement)created);
                else ((ContentControl)element).Content = created;
            }
        }
    }
}

namespace System.Windows.Input
{
    /// <summary>
    /// GetPosition ignores relativeTo and returns the raw point, unlike the platform, which gives
    /// the position relative to that element.
    /// </summary>
    public class MouseEventArgs(Point position) : RoutedEventArgs { public Point GetPosition(UIElement relativeTo) => position; }
    public class MouseButtonEventArgs(Point position) : MouseEventArgs(position) { }
}

namespace System.Windows.Controls
{
    public class Panel : FrameworkElement { public List<UIElement> Children { get; } = new(); }
    public class Grid : Panel { }
    public class Canvas : Panel { }
    public class ContentControl : FrameworkElement { public object Content { get; set; } }
    public class TextBlock : FrameworkElement { public string Text; }

    public class Button : ContentControl
    {
        public event EventHandler<RoutedEventArgs> Click;
        /// <summary>
        /// Click is raised on every release, even with no earlier press, while the platform's
        /// Button clicks only when it is pressed and released over it.
        /// </summary>
        public override void Release(Point point) { base.Release(point); Click?.Invoke(this, new RoutedEventArgs()); }
    }
}

namespace System.Windows.Media
{
    public record struct Color(byte A, byte R, byte G, byte B);
    public static class Colors { public static Color Black => new(255, 0, 0, 0); }
    public class Brush { }
    public class SolidColorBrush(Color color) : Brush { public Color Color => color; }
}

namespace System.Windows.Shapes
{
    public class Line : UIElement { public double X1, Y1, X2, Y2, StrokeThickness; public Media.Brush Stroke; }
}
