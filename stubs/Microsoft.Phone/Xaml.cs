// Stand-in of the runtime's XAML loader: builds a page's element tree from its embedded XAML at run time.
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Xml.Linq;

namespace System.Windows
{
    internal static class Xaml
    {
        internal static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";
        static readonly string[] presentation = { "System.Windows.", "System.Windows.Controls.", "System.Windows.Shapes." };

        internal static XElement Read(Assembly assembly, string name)
        {
            using var stream = assembly.GetManifestResourceStream(name);
            return stream == null ? null : XElement.Load(stream);
        }

        static Type Find(XName name)
        {
            var ns = name.NamespaceName;
            if (ns.StartsWith("clr-namespace:"))
            {
                var parts = ns.Substring(14).Split(";assembly=");
                return Type.GetType(parts[0] + "." + name.LocalName + ", " + parts[1], true);
            }
            return presentation.Select(p => typeof(Xaml).Assembly.GetType(p + name.LocalName)).First(t => t != null);
        }

        static object Create(XElement element, object component)
        {
            var o = Activator.CreateInstance(Find(element.Name));
            Fill(o, element, component);
            return o;
        }

        internal static void Fill(object o, XElement element, object component)
        {
            var type = o.GetType();
            foreach (var a in element.Attributes())
            {
                var name = a.Name.LocalName;
                if (a.Name == X + "Name")
                {
                    ((FrameworkElement)o).Name = a.Value;
                }
                // Markup extensions such as {Binding} or {StaticResource} and dotted attached
                // properties such as Grid.Row are skipped, where the runtime's parser applies
                // them.
                if (a.IsNamespaceDeclaration || a.Name.Namespace == X || name.Contains('.') || a.Value.StartsWith("{"))
                {
                    continue;
                }
                var ev = type.GetEvent(name);
                var p = type.GetProperty(name);
                var t = p?.PropertyType;
                if (ev != null)
                {
                    ev.AddEventHandler(o, Delegate.CreateDelegate(ev.EventHandlerType, component, a.Value));
                }
                else if (p?.GetSetMethod() == null)
                {
                    continue;
                }
                else if (t.IsEnum)
                {
                    p.SetValue(o, Enum.Parse(t, a.Value));
                }
                else if (t == typeof(object) || typeof(IConvertible).IsAssignableFrom(t))
                {
                    // Only enum and IConvertible types are converted, and a property typed object
                    // gets the raw string; values the runtime turns into brushes, margins and the
                    // like through type converters are dropped.
                    p.SetValue(o, Convert.ChangeType(a.Value, t == typeof(object) ? typeof(string) : t, CultureInfo.InvariantCulture));
                }
            }
            foreach (var child in element.Elements())
            {
                var name = child.Name.LocalName;
                if (!name.Contains('.'))
                {
                    var c = Create(child, component);
                    if (o is Panel panel)
                    {
                        panel.Children.Add((UIElement)c);
                    }
                    else
                    {
                        ((ContentControl)o).Content = c;
                    }
                }
                else if (type.GetProperty(name.Split('.')[1])?.GetValue(o) is IList list)
                {
                    foreach (var item in child.Elements())
                    {
                        list.Add(Create(item, component));
                    }
                }
            }
        }
    }
}
