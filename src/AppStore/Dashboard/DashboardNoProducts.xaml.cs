/*
 * Shows the empty-dashboard panel used when no products are listed. The constructor picks the
 * welcome image and decides whether the two links show, based on which partner build is installed.
 * The check button raises OnRefreshSubscriptions for any subscriber. The welcome link hands the
 * configured home page setting to Process.Start.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BelnoVio.Utils;

namespace AppStore.Dashboard
{
    /// <summary>
    /// Interaction logic for DashboardNoProducts.xaml
    /// </summary>
    [SuppressMessage("Microsoft.ReliabilityRules.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "LayoutRoot")]
    public partial class DashboardNoProducts : UserControl
    {
        /// <summary>
        /// Parameterless signature, so subscribers to the refresh request receive no data about
        /// which button or state caused it.
        /// </summary>
        public delegate void RefreshSubscriptions();

        public DashboardNoProducts()
        {
            InitializeComponent();

            // This must run after InitializeComponent, because welcomeImage and both links only
            // exist once the markup is loaded. Each partner case loads its own popup image and
            // collapses both links. Only the default case keeps the links visible and uses the
            // generic welcome bitmap.
            switch (GeneralUtils.PartnerInstalled)
            {
                case GeneralUtils.Partner.IXVIREL:
                    welcomeImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"..\Images\IxvirelPopup.png", UriKind.Relative));
                    welcomeLink.Visibility = Visibility.Collapsed;
                    subscriptionLink.Visibility = Visibility.Collapsed;
                    break;
                case GeneralUtils.Partner.TALDENIX:
                    welcomeImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"..\Images\TaldenixPopup.png", UriKind.Relative));
                    welcomeLink.Visibility = Visibility.Collapsed;
                    subscriptionLink.Visibility = Visibility.Collapsed;
                    break;
                case GeneralUtils.Partner.APEX:
                    welcomeImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"..\Images\ApexPopup.png", UriKind.Relative));
                    welcomeLink.Visibility = Visibility.Collapsed;
                    subscriptionLink.Visibility = Visibility.Collapsed;
                    break;
                case GeneralUtils.Partner.GALAXY:
                    welcomeImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"..\Images\GalaxyPopup.png", UriKind.Relative));
                    welcomeLink.Visibility = Visibility.Collapsed;
                    subscriptionLink.Visibility = Visibility.Collapsed;
                    break;
                default:
                    welcomeImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"..\Images\WelcomeImage.bmp", UriKind.Relative));
                    welcomeLink.Visibility = Visibility.Visible;
                    subscriptionLink.Visibility = Visibility.Visible;
                    break;
            }

        }

        public event RefreshSubscriptions OnRefreshSubscriptions;

        private void checkForSubscriptions_Click(object sender, RoutedEventArgs e)
        {
            // With no subscribers the click does nothing instead of throwing a null reference
            // exception.
            if (OnRefreshSubscriptions != null)
            {
                OnRefreshSubscriptions();
            }
        }

        private void welcomeLink_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The homePageUri setting string is passed as the file name to Process.Start. Nothing
            // here checks the value or catches a failure to start the process.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(BelnoVio.Properties.Settings.Default.homePageUri));
        }
    }
}
