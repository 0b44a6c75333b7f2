/*
 * A help panel that collapses itself when its close button is clicked. Its home link starts the
 * process for the helpUri held in the application settings.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Diagnostics;

namespace BelnoVio
{
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
    public partial class MySubscriptionHelp : UserControl
    {
        public MySubscriptionHelp()
        {
            InitializeComponent();
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            Visibility = System.Windows.Visibility.Collapsed;
        }

        private void helpHome_Click(object sender, RoutedEventArgs e)
        {
            // Whatever helpUri holds is passed to Process.Start as the file to open.
            Process.Start(new ProcessStartInfo(Properties.Settings.Default.helpUri));
        }
    }
}
