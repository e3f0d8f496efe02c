// Stand-in of the phone SDK's XAML compile step: for each .xaml, the partial class of x:Class with its x:Name fields and InitializeComponent.
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Microsoft.CodeAnalysis;

namespace Microsoft.Phone.Markup
{
    [Generator]
    public class XamlGenerator : IIncrementalGenerator
    {
        static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        public void Initialize(IncrementalGeneratorInitializationContext context)
        {
            var files = context.AdditionalTextsProvider.Where(f => f.Path.EndsWith(".xaml")).Combine(context.CompilationProvider.Select((c, _) => c.AssemblyName));
            context.RegisterSourceOutput(files, (output, file) =>
            {
                var root = XElement.Parse(file.Left.GetText().ToString());
                var cls = (string)root.Attribute(X + "Class");
                var dot = cls.LastIndexOf('.');
                var name = Path.GetFileName(file.Left.Path);
                var named = root.Descendants().Where(e => e.Attribute(X + "Name") != null).Select(e => (Type: TypeName(e.Name), Name: (string)e.Attribute(X + "Name"))).ToList();
                var b = new StringBuilder("using System.Windows;\nusing System.Windows.Controls;\nusing System.Windows.Shapes;\n\n");
                b.Append($"namespace {cls.Substring(0, dot)}\n{{\n    partial class {cls.Substring(dot + 1)}\n    {{\n");
                named.ForEach(n => b.Append($"        internal {n.Type} {n.Name};\n"));
                // The generated InitializeComponent has no guard against a second call, unlike the
                // phone SDK's generated code, which returns early once its _contentLoaded flag is
                // set.
                b.Append($"\n        public void InitializeComponent()\n        {{\n            Application.LoadComponent(this, new System.Uri(\"/{file.Right};component/{name}\", System.UriKind.Relative));\n");
                named.ForEach(n => b.Append($"            {n.Name} = ({n.Type})FindName(\"{n.Name}\");\n"));
                output.AddSource(name + ".g.cs", b.Append("        }\n    }\n}\n").ToString());
            });
        }

        static string TypeName(XName name) => name.NamespaceName.StartsWith("clr-namespace:") ? "global::" + name.NamespaceName.Substring(14).Split(';')[0] + "." + name.LocalName : name.LocalName;
    }
}
