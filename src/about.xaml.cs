/*
 * Shows an about page whose one handler opens the phone's mail composer with a fixed recipient,
 * subject and body for sending feedback.
 */
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace pelreRen
{
    public partial class about : PhoneApplicationPage
    {
        public about()
        {
            InitializeComponent();
        }

        private void SendMailTo(object sender, RoutedEventArgs e)
        {
            EmailComposeTask emailComposeTask = new EmailComposeTask();
            emailComposeTask.Body = "hello world";
            emailComposeTask.Subject = "galmera embedded feedback";
            emailComposeTask.To = "contact@galmera.example";
            // Show hands over to the system composer, so the user can still edit or discard the
            // message before anything is sent.
            emailComposeTask.Show();
        }
    }
}
