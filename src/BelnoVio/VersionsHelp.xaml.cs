/*
 * Code-behind for a help panel control: one button hides the panel, and the other starts a process
 * on the help address stored in the application settings.
 */
using System.Windows;
using System.Windows.Controls;
using BelnoVio.Properties;

namespace BelnoVio {
	using System.Diagnostics;
	using System.Windows.Interop;

	/// <summary>
	/// Interaction logic for VersionsHelp.xaml
	/// </summary>
	public partial class VersionsHelp : UserControl
	{
		public VersionsHelp()
		{
			this.InitializeComponent();
		}

        private void button_Click(object sender, RoutedEventArgs e) {
            // Hidden keeps the panel's layout space reserved, and the host can show it again by
            // setting Visibility back.
            Visibility = Visibility.Hidden;
        }

        private void helpHome_Click(object sender, RoutedEventArgs e) {
	        var psi = new ProcessStartInfo(
				Settings.Default.helpUri);
	        Process.Start(psi);
        }
	}
}
