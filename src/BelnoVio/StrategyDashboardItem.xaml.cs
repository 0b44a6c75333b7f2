/*
 * A dashboard entry for one strategy. It binds to itself and chooses which panel of its
 * ViewWorkspaceButton to show from the context it is given. A subscription shows the workspace
 * panel. A trial shows a remaining-days label and the trial or subscribe-only panel. A build older
 * than the context's minBuild then overrides that choice with the version-required panel.
 * IsIndeterminable follows the visibility of the downloading grid and raises PropertyChanged so
 * bindings can react.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Net.NetworkInformation;
using System.ComponentModel;
using QuadaRoNetworkLibrary;
using QuadaRoAgentCommon.datacontracts.subscriptions;

namespace BelnoVio
{
    public partial class StrategyDashboardItem : UserControl, INotifyPropertyChanged
    {
        public readonly StrategyDashboardItemContext Context;
        /// <summary>
        /// Read once, when the type is first used, and shared by every item's build check.
        /// </summary>
        private static string currentConfiguration = GeneralUtils.GetActiveConfigurationFull();

        public delegate void ItemClicked(object tag);
        public event ItemClicked OnItemClicked;

        /// <summary>
        /// Only whole dates are compared, so the time of day has no effect. Example: a trial ending
        /// tomorrow gives Days 1, "trial ends in 1 day", and the trial panel. One that ended 3 days
        /// ago gives -3, "trial has ended", and only the subscribe panel. Other association values
        /// leave the panel and label as they are.
        /// </summary>
        public void UpdateUi(StrategyDashboardItemContext context)
        {
            if (context.Association == AssociationType.Trial)
            {
                DateTime trialFinalization = context.TrialFinalization.Date;
                TimeSpan timeSpan = trialFinalization.Subtract(DateTime.Now.Date);
                if (timeSpan.Days > 0)
                {
                    lblTrialFinalization.Content = String.Format(timeSpan.Days == 1 ? "trial ends in {0} day" : "trial ends in {0} days", timeSpan.Days);
                    viewWorkspace.SetViewWorkspaceAndSubscribeVisible();
                }
                else if (timeSpan.Days == 0)
                {
                    lblTrialFinalization.Content = "trial ends today";
                    viewWorkspace.SetViewWorkspaceAndSubscribeVisible();
                }
                else
                {
                    lblTrialFinalization.Content = "trial has ended";
                    viewWorkspace.SetViewSubscribeVisible();
                }
            }
            else if (context.Association == AssociationType.Subscription)
            {
                viewWorkspace.SetViewWorkspaceVisible();
                lblTrialFinalization.Visibility = Visibility.Hidden;
            }

            // This runs after the association branch, so a version-required panel replaces
            // whichever panel was chosen above.
            UpdateMinBuild(StrategyDashboardItem.currentConfiguration, context.minBuild);
            viewWorkspace.ViewWorkspaceEnable = context.IsViewWorkSpaceEnabled;
        }

        public StrategyDashboardItem(StrategyDashboardItemContext context)
        {
            // The DataContext is set before InitializeComponent, so XAML bindings such as
            // IsIndeterminable resolve against this item.
            this.DataContext = this;
            Context = context;
            InitializeComponent();
            UpdateUi(context);
        }

        private void UpdateMinBuild(string currentConfiguration, string minBuild)
        {
            // The version-required panel is shown only when CompareBuild returns a negative result
            // for the running configuration against minBuild.
            if (GeneralUtils.CompareBuild(currentConfiguration, minBuild) < 0)
            {
                // The first two formatted parts become the version and update texts, so
                // BuildFormatter must return at least two.
                string[] formatted = GeneralUtils.BuildFormatter(minBuild);
                viewWorkspace.SetVersionRequiredVisible(formatted[0], formatted[1]);
            }
        }

        private void ProductDetailClick(object sender, RoutedEventArgs e)
        {
            // The sender must be a Hyperlink whose Tag holds the product address; a non-Hyperlink
            // sender makes the cast throw.
            Hyperlink link = (Hyperlink)sender;
            string uri = link.Tag.ToString();
            AgentUI.ShowProductPage(uri);
        }

        private void alertImage_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (OnItemClicked != null)
            {
                OnItemClicked(this.Tag);
            }
        }

        private bool _isIndeterminable;
        public bool IsIndeterminable
        {
            get { return _isIndeterminable; }
            // PropertyChanged is raised only when the value actually changes.
            set { if (value != _isIndeterminable) { _isIndeterminable = value; NotifyPropertyChanged("IsIndeterminable"); } }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void downloadingGrid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // For IsVisibleChanged the new value is the bool visibility, so IsIndeterminable is
            // true exactly while the downloading grid is visible.
            IsIndeterminable = (bool)e.NewValue;
        }
    }
}
