/*
 * Shows a remote web page in the webframe browser control and hides it behind mask1 while pages
 * load. When the control loads, mask1 is raised and the first page is requested. Every later
 * navigation raises the mask again, and each completed load drops it behind the browser.
 */
using System.Windows.Controls;
using System.Windows.Navigation;
using System;
using System.Windows;
using Microsoft.Phone.Controls;

namespace pelreRen
{
    public partial class MainPage : PhoneApplicationPage 
    {
        string URL = "http://www.galmera.example/question_wp.aspx";
        // Constructor
        public MainPage()
        {
            
            InitializeComponent();
        }


        private void webframe_Loaded(object sender, RoutedEventArgs e)
        {
          // A Z-index of 1 puts mask1 above the browser, so a half-loaded page stays hidden until
          // webframe_LoadCompleted lowers it to -1.
          this.mask1.SetValue(Canvas.ZIndexProperty, 1);
          webframe.Navigate(new Uri(URL, UriKind.Absolute));
        }

        private void webframe_LoadCompleted(object sender, NavigationEventArgs e)
        {
            this.mask1.SetValue(Canvas.ZIndexProperty, -1);
        }


        private void webframe_Navigated(object sender, NavigationEventArgs e)
        {
        }

        private void webframe_Navigating(object sender, NavigatingEventArgs e)
        {
            this.mask1.SetValue(Canvas.ZIndexProperty, 1);
        }            
    }
}
