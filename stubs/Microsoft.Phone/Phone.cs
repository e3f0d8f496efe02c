// Stand-in of the phone's own runtime (Microsoft.Phone.*): the frame, pages, browser, app bar, lifetime service and mail composer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationFrame : ContentControl
    {
        public PhoneApplicationFrame()
        {
            Host.Frame = this;
        }

        public event EventHandler<NavigationEventArgs> Navigated;
        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        /// <summary>
        /// Navigation here is synchronous, keeps no back stack and takes the whole URI text, query
        /// string included, as the resource name; Loaded fires on every element before Navigated,
        /// the reverse of the phone's order.
        /// </summary>
        public void Navigate(Uri source)
        {
            var app = Application.Current.GetType().Assembly;
            var xaml = Xaml.Read(app, source.OriginalString.TrimStart('/'));
            if (xaml == null)
            {
                NavigationFailed?.Invoke(this, new NavigationFailedEventArgs());
                return;
            }
            var page = (PhoneApplicationPage)Activator.CreateInstance(app.GetType((string)xaml.Attribute(Xaml.X + "Class")));
            page.NavigationService = new NavigationService(this);
            Content = page;
            foreach (var e in page.All().ToList())
            {
                e.OnLoaded();
            }
            Navigated?.Invoke(this, new NavigationEventArgs());
        }
    }

    public class PhoneApplicationPage : ContentControl
    {
        public NavigationService NavigationService { get; internal set; }
        public Shell.ApplicationBar ApplicationBar { get; set; }
    }

    public class NavigatingEventArgs : EventArgs
    {
    }

    public class WebBrowser : FrameworkElement
    {
        static readonly HttpClient http = new HttpClient();

        public Uri Source { get; private set; }
        internal bool IsLoaded { get; private set; }
        public event EventHandler<NavigatingEventArgs> Navigating;
        public event EventHandler<NavigationEventArgs> Navigated;
        public event EventHandler<NavigationEventArgs> LoadCompleted;

        /// <summary>
        /// Only fetches the page text, and a failed request or error status, which GetStringAsync
        /// throws on, raises no event here, while the phone's control has a NavigationFailed event
        /// for loads that fail.
        /// </summary>
        public async void Navigate(Uri uri)
        {
            Navigating?.Invoke(this, new NavigatingEventArgs());
            Source = uri;
            IsLoaded = false;
            try
            {
                await http.GetStringAsync(uri);
            }
            catch (HttpRequestException)
            {
                return;
            }
            IsLoaded = true;
            Navigated?.Invoke(this, new NavigationEventArgs());
            LoadCompleted?.Invoke(this, new NavigationEventArgs());
        }
    }
}

namespace Microsoft.Phone.Shell
{
    public class ApplicationBar
    {
        public bool IsVisible { get; set; }
        public double Opacity { get; set; }
        public bool IsMenuEnabled { get; set; }
        public List<object> Buttons { get; } = new List<object>();
    }

    public class ApplicationBarIconButton
    {
        /// <summary>
        /// The icon URI is ignored, unlike the phone's button, which keeps it as IconUri.
        /// </summary>
        public ApplicationBarIconButton(Uri iconUri)
        {
        }

        public string Text { get; set; }
        public event EventHandler Click;

        internal void OnClick() => Click?.Invoke(this, EventArgs.Empty);
    }

    public class PhoneApplicationService
    {
        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ClosingEventArgs> Closing;
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;

        internal void OnLaunching() => Launching?.Invoke(this, new LaunchingEventArgs());
        internal void OnClosing() => Closing?.Invoke(this, new ClosingEventArgs());
    }

    public class LaunchingEventArgs : EventArgs
    {
    }

    public class ClosingEventArgs : EventArgs
    {
    }

    public class ActivatedEventArgs : EventArgs
    {
    }

    public class DeactivatedEventArgs : EventArgs
    {
    }
}

namespace Microsoft.Phone.Tasks
{
    public class EmailComposeTask
    {
        public string To { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }

        public void Show() => Console.WriteLine($"Mail composer\nTo: {To}\nSubject: {Subject}\nBody: {Body}");
    }
}
