/*
 * A single control that holds four alternative panels: subscription, trial, trial-subscribe and
 * version-required. Each Set method shows exactly one of them and hides the other three. Each
 * button raises an event carrying the control's Tag, so the owner decides what the click refers to
 * by setting Tag. ViewWorkspaceEnable enables or disables the control and both launch buttons,
 * then dims it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace BelnoVio
{
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
    public partial class ViewWorkspaceButton : UserControl
    {
        public delegate void Click(object tag);
        public event Click OnViewWorkspaceClick;
        public event Click OnSubscribeClick;
        public event Click OnVersionRequiredClick;

        public ViewWorkspaceButton()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (OnViewWorkspaceClick != null)
            {
                OnViewWorkspaceClick(this.Tag);
            }
        }

        public void UpdateOpacity()
        {
            // Disabled controls are shown at 0.4 opacity. This only reads IsEnabled, so it must be
            // called again after IsEnabled changes.
            Opacity = IsEnabled ? 1.0 : 0.4;
        }

        /// <summary>
        /// The property can only be set. It changes IsEnabled on the control and on both launch
        /// buttons, then refreshes the opacity.
        /// </summary>
        public bool ViewWorkspaceEnable
        {
            set
            {
                IsEnabled = value;
                btnLunchSubscription.IsEnabled = value;
                btnLunchTrial.IsEnabled = value;

                UpdateOpacity();
            }
        }

        public void SetViewWorkspaceVisible()
        {
            SubscriptionGrid.Visibility = Visibility.Visible;
            TrialGrid.Visibility = Visibility.Hidden;
            TrialSubscribe.Visibility = Visibility.Hidden;
            Requirements.Visibility = Visibility.Hidden;
        }

        public void SetViewWorkspaceAndSubscribeVisible()
        {
            SubscriptionGrid.Visibility = Visibility.Hidden;
            TrialGrid.Visibility = Visibility.Visible;
            TrialSubscribe.Visibility = Visibility.Hidden;
            Requirements.Visibility = Visibility.Hidden;
        }

        public void SetViewSubscribeVisible()
        {
            SubscriptionGrid.Visibility = Visibility.Hidden;
            TrialGrid.Visibility = Visibility.Hidden;
            TrialSubscribe.Visibility = Visibility.Visible;
            Requirements.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// The version text appears both in its label and as the requirement button's caption.
        /// </summary>
        public void SetVersionRequiredVisible(string version, string update)
        {
            SubscriptionGrid.Visibility = Visibility.Hidden;
            TrialGrid.Visibility = Visibility.Hidden;
            TrialSubscribe.Visibility = Visibility.Hidden;
            Requirements.Visibility = Visibility.Visible;

            lblVersion.Content = version;
            lblUpdate.Content = update;
            btnLunchRequirement.Content = version;
        }

        /// <summary>
        /// Both subscribe buttons raise the same OnSubscribeClick event with the same Tag.
        /// </summary>
        private void btnSubscribeSmall_Click(object sender, RoutedEventArgs e)
        {
            if (OnSubscribeClick != null)
            {
                OnSubscribeClick(this.Tag);
            }
        }

        private void btnSubscribe_Click(object sender, RoutedEventArgs e)
        {
            if (OnSubscribeClick != null)
            {
                OnSubscribeClick(this.Tag);
            }
        }

        private void btnLunchRequirement_Click(object serder, RoutedEventArgs e)
        {
            // Go to Upate Manager.
            if (OnVersionRequiredClick != null)
            {
                OnVersionRequiredClick(this.Tag);
            }
        }
    }
}
