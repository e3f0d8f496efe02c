// Stand-in of the phone's Silverlight runtime (System.Windows and its namespaces): only what the app and its XAML use.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Interop;

namespace System.Windows
{
    public class Application
    {
        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }
        public SilverlightHost Host { get; } = new SilverlightHost();
        public UIElement RootVisual { get; set; }
        public List<object> ApplicationLifetimeObjects { get; } = new List<object>();
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        internal void OnUnhandledException(ApplicationUnhandledExceptionEventArgs e) => UnhandledException?.Invoke(this, e);

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            var parts = resourceLocator.OriginalString.TrimStart('/').Split(";component/");
            Xaml.Fill(component, Xaml.Read(Reflection.Assembly.Load(parts[0]), parts[1]), component);
        }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex)
        {
            ExceptionObject = ex;
        }

        public Exception ExceptionObject { get; }
        public bool Handled { get; set; }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public class DependencyProperty
    {
    }

    public class DependencyObject
    {
        readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();

        public void SetValue(DependencyProperty dp, object value) => values[dp] = value;
        /// <summary>
        /// An unset property gives null here, whereas Silverlight returns the property's default
        /// value (0 for Canvas.ZIndex), which is why the host's dump adds ?? 0.
        /// </summary>
        public object GetValue(DependencyProperty dp) => values.GetValueOrDefault(dp);
    }

    public class UIElement : DependencyObject
    {
        public double Opacity { get; set; } = 1;
        public bool IsHitTestVisible { get; set; } = true;
    }

    public class FrameworkElement : UIElement
    {
        public string Name { get; set; }
        public event EventHandler<RoutedEventArgs> Loaded;

        internal void OnLoaded() => Loaded?.Invoke(this, new RoutedEventArgs());
        internal IEnumerable<FrameworkElement> Kids => this is Panel p ? p.Children.Cast<FrameworkElement>() : this is ContentControl { Content: FrameworkElement c } ? [c] : [];
        internal IEnumerable<FrameworkElement> All() => Kids.SelectMany(k => k.All()).Prepend(this);
        /// <summary>
        /// Walks this element's subtree, itself first and depth first, and returns the first match,
        /// where Silverlight resolves the name in the element's XAML namescope.
        /// </summary>
        public object FindName(string name) => All().FirstOrDefault(e => e.Name == name);
    }
}

namespace System.Windows.Interop
{
    public class SilverlightHost
    {
        public Settings Settings { get; } = new Settings();
    }

    public class Settings
    {
        public bool EnableFrameRateCounter { get; set; }
    }
}

namespace System.Windows.Controls
{
    public class ContentControl : FrameworkElement
    {
        public object Content { get; set; }
    }

    public class Button : ContentControl
    {
        public event EventHandler<RoutedEventArgs> Click;

        internal void OnClick() => Click?.Invoke(this, new RoutedEventArgs());
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }

    public class Panel : FrameworkElement
    {
        public List<UIElement> Children { get; } = new List<UIElement>();
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
    }

    public class Canvas : Panel
    {
        public static readonly DependencyProperty ZIndexProperty = new DependencyProperty();
    }
}

namespace System.Windows.Shapes
{
    public class Rectangle : FrameworkElement
    {
    }
}

namespace System.Windows.Navigation
{
    public class NavigationService
    {
        readonly Microsoft.Phone.Controls.PhoneApplicationFrame frame;

        internal NavigationService(Microsoft.Phone.Controls.PhoneApplicationFrame frame)
        {
            this.frame = frame;
        }

        /// <summary>
        /// Returns void here, while Silverlight's Navigate returns a bool saying whether navigation
        /// started.
        /// </summary>
        public void Navigate(Uri source) => frame.Navigate(source);
    }

    public class NavigationEventArgs : EventArgs
    {
    }

    public class NavigationFailedEventArgs : EventArgs
    {
    }
}

namespace System.Windows.Ink
{
    public class Stroke
    {
    }
}

namespace System.Windows.Media.Animation
{
    public class Storyboard
    {
    }
}
