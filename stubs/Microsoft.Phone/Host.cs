// Stand-in of the phone's shell: runs the app's UI loop, prints its screen and takes taps typed on standard input.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace Microsoft.Phone
{
    public static class Host
    {
        internal static PhoneApplicationFrame Frame;

        static IEnumerable<ApplicationBarIconButton> AppBar => (Frame.Content as PhoneApplicationPage)?.ApplicationBar?.Buttons.OfType<ApplicationBarIconButton>() ?? [];

        public static void Run(Func<Application> create)
        {
            // Fixes the culture to invariant so numbers print alike on every machine, whereas the
            // phone uses the device's regional settings.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            var dispatcher = new Dispatcher();
            SynchronizationContext.SetSynchronizationContext(dispatcher);
            var app = create();
            var services = app.ApplicationLifetimeObjects.OfType<PhoneApplicationService>().ToList();
            services.ForEach(s => s.OnLaunching());
            var manifest = Xaml.Read(app.GetType().Assembly, "WMAppManifest.xml");
            var start = manifest.Descendants().First(e => e.Name.LocalName == "DefaultTask").Attribute("NavigationPage").Value;
            Frame.Navigate(new Uri("/" + start, UriKind.Relative));
            string shown = null;
            while (true)
            {
                dispatcher.RunUntilIdle();
                var screen = Screen(app.RootVisual as FrameworkElement);
                if (screen != shown)
                {
                    Console.Write(shown = screen);
                }
                var line = Console.ReadLine();
                if (line == null)
                {
                    break;
                }
                var button = Frame.All().OfType<Button>().FirstOrDefault(b => b.Content as string == line);
                if (button == null)
                {
                    // App bar buttons are matched by Text alone and always receive the tap, while
                    // the phone ignores taps on a button whose IsEnabled is false.
                    AppBar.FirstOrDefault(b => b.Text == line)?.OnClick();
                }
                else if (button.IsHitTestVisible)
                {
                    button.OnClick();
                }
            }
            // Closing is raised when input ends, and Activated and Deactivated, which the phone
            // raises on switching apps, never fire here.
            services.ForEach(s => s.OnClosing());
        }

        static string Screen(FrameworkElement root)
        {
            if (root == null)
            {
                return null;
            }
            var b = new StringBuilder("----\n");
            Dump(b, root, "");
            foreach (var button in AppBar)
            {
                b.Append("AppBar ").Append(button.Text).Append('\n');
            }
            return b.ToString();
        }

        static void Dump(StringBuilder b, FrameworkElement e, string indent)
        {
            var text = (e as ContentControl)?.Content as string ?? (e as TextBlock)?.Text;
            b.Append($"{indent}{e.GetType().Name} {e.Name} \"{text}\" Opacity={e.Opacity} HitTest={e.IsHitTestVisible} ZIndex={e.GetValue(Canvas.ZIndexProperty) ?? 0}");
            if (e is WebBrowser w)
            {
                b.Append($" Source={w.Source} Loaded={w.IsLoaded}");
            }
            b.Append('\n');
            foreach (var k in e.Kids)
            {
                Dump(b, k, indent + "  ");
            }
        }
    }

    class Dispatcher : SynchronizationContext
    {
        readonly BlockingCollection<(SendOrPostCallback, object)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
        int operations;

        public override void Post(SendOrPostCallback d, object state) => queue.Add((d, state));
        public override void OperationStarted() => operations++;
        public override void OperationCompleted() => Post(_ => operations--, null);

        public void RunUntilIdle()
        {
            while (operations > 0 || queue.Count > 0)
            {
                var (d, state) = queue.Take();
                try
                {
                    d(state);
                }
                catch (Exception ex)
                {
                    var e = new ApplicationUnhandledExceptionEventArgs(ex);
                    Application.Current.OnUnhandledException(e);
                    if (!e.Handled)
                    {
                        throw;
                    }
                }
            }
        }
    }
}
