/*
 * Shows the intro page with a Start button and an About button in the application bar, and checks
 * the server before Start can open the main page. The constructor starts an asynchronous download
 * of a ping page. The completion handler sets connectivity and enables or disables Start depending
 * on whether the reply passes a key comparison. StartButtonClick navigates only once connectivity
 * has been set to true.
 */
using System;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;


namespace pelreRen
{
    public partial class intropage : PhoneApplicationPage
    {
        string ErrorMessage = "Connectivity error. Please check your internet connection and then press Start.";
        string URL = "http://www.galmera.example/ping.htm"; // communicate with server 
        string hashkey = "123456ABCDEF";

        bool connectivity = false;
        public intropage()
        {
            InitializeComponent();

            // The download runs asynchronously, so this returns the field's current value, false
            // on a new page; the result comes from wc_DownloadStringCompleted.
            connectivity = TestConnectivity();
            // Start looks enabled while the check runs, but taps do nothing until connectivity
            // becomes true.
            StartPlayButton.Opacity = 1;
            StartPlayButton.IsHitTestVisible = true;

            this.ApplicationBar = new ApplicationBar();
            this.ApplicationBar.IsVisible = true;
            this.ApplicationBar.Opacity = 0.5;
            this.ApplicationBar.IsMenuEnabled = true;
            ApplicationBarIconButton buttonAbout = new ApplicationBarIconButton(new Uri("icons/appbar.questionmark.rest.png", UriKind.Relative));
            buttonAbout.Text = "About";
            buttonAbout.Click += buttonAbout_click;
            this.ApplicationBar.Buttons.Add(buttonAbout);
        }


        private void StartButtonClick(object sender, RoutedEventArgs e)
        {
            if (connectivity)
            {
                NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
            }
        }


        private bool TestConnectivity()
        {
            WebClient wc = new WebClient();
            wc.DownloadStringAsync(new Uri(URL));
            wc.DownloadStringCompleted += new DownloadStringCompletedEventHandler(wc_DownloadStringCompleted);
            // Only the completion handler changes connectivity, so this returns whatever that
            // handler has set so far.
            return connectivity;
        }
        private void wc_DownloadStringCompleted(object sender, System.Net.DownloadStringCompletedEventArgs e)
        {
            // A request error, such as no network or a failed server response, fails the check
            // before the reply text is read.
            bool checkPassed = (e.Error == null);
            if (checkPassed == false)
            {
                TxtConnectivity.Text = ErrorMessage;
                // An opacity of 0.2 with hit testing turned off greys out Start and blocks taps,
                // while TxtConnectivity tells the user what went wrong.
                StartPlayButton.Opacity = 0.2;
                StartPlayButton.IsHitTestVisible = false;
            }
            else
            {
                // cross check requesting
                hashkey = hashkey.Substring(1, 10);
                // Compares ten characters starting at index 1 of both strings, so the first
                // character is ignored; a 12-character key keeps its 2nd to 11th characters. A
                // reply shorter than 11 characters fails the check.
                checkPassed = (e.Result.Length > 10 && (hashkey == e.Result.Substring(1, 10)));
                // Only this branch sets connectivity to true, which is what lets StartButtonClick
                // navigate to the main page.
                if (checkPassed == true)
                {
                    // success
                    connectivity = true;
                    StartPlayButton.Opacity = 1;
                    StartPlayButton.IsHitTestVisible = true;
                }
                else
                {
                    // failure
                    TxtConnectivity.Text = ErrorMessage;
                    StartPlayButton.Opacity = 0.2;
                    StartPlayButton.IsHitTestVisible = false;
                }
            }
        }

        private void buttonAbout_click(object sender, EventArgs args)
        {
            NavigationService.Navigate(new Uri("/about.xaml", UriKind.Relative));
        }
    }
}
