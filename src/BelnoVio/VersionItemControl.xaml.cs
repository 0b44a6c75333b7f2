/*
 * Renders one strategy in the version list. It sets up its view-workspace button from the
 * strategy's association, trial end and first build, and forwards clicks on its link and icons
 * through OnItemClick. Each handler passes the control's Tag with an ItemClickedType naming the
 * element clicked, and does nothing when there are no subscribers.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using QuadaRoNetworkLibrary;
using QuadaRoAgentCommon.datacontracts.subscriptions;

namespace BelnoVio
{
    public partial class VersionItemControl : UserControl
    {
        static string currentConfiguration;

        public delegate void ItemClicked(ItemClickedType typeClicked, object tag);
        public enum ItemClickedType { link, notepad, alert, expired }

        public event ItemClicked OnItemClick;

        static VersionItemControl()
        {
            VersionItemControl.currentConfiguration = GeneralUtils.GetActiveConfigurationFull();
        }

        public VersionItemControl(bool isWorkSpaceAvailable, QuadaRoAgentCommon.datacontracts.subscriptions.Strategy strategy)
        {

            InitializeComponent();

            viewWorkspaceButton.ViewWorkspaceEnable = isWorkSpaceAvailable;

            if (strategy.Association == AssociationType.Licensed)
                viewWorkspaceButton.SetViewWorkspaceVisible();
            else if (strategy.Association == AssociationType.Trial)
            {
                // The end time is compared with the current time, not with dates, and
                // TimeSpan.Days truncates toward zero: a trial that ended 10 hours ago gives 0 and
                // still shows workspace and subscribe. Only a full day past the end gives a
                // negative value.
                if (strategy.TrialFinalization.Subtract(System.DateTime.Now).Days < 0)
                    this.viewWorkspaceButton.SetViewSubscribeVisible();
                else
                    this.viewWorkspaceButton.SetViewWorkspaceAndSubscribeVisible();
            }

            // The first entry of Builds is treated as the minimum build; an empty Builds throws
            // InvalidOperationException.
            UpdateMinBuild(currentConfiguration, strategy.Builds.First());

        }

        /// <summary>
        /// The parameter hides the static field of the same name; the notice appears only when
        /// CompareBuild returns a negative value.
        /// </summary>
        private void UpdateMinBuild(string currentConfiguration, string minBuild)
        {
            if (GeneralUtils.CompareBuild(currentConfiguration, minBuild) < 0)
            {
                string[] version = GeneralUtils.BuildFormatter(minBuild);
                this.viewWorkspaceButton.SetVersionRequiredVisible(version[0], version[1]);
            }
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            if (OnItemClick != null)
                OnItemClick(ItemClickedType.link, Tag);
        }

        private void notepadImage_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (OnItemClick != null)
                OnItemClick(ItemClickedType.notepad, Tag);

        }

        private void alertImage_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (OnItemClick != null)
                OnItemClick(ItemClickedType.alert, Tag);
        }

        private void expiredImage_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (OnItemClick != null)
                OnItemClick(ItemClickedType.expired, Tag);
        }
    }
}
