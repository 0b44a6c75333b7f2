/*
 * Builds one downloaded-strategy row from its context, choosing the trial label text and which
 * view-workspace buttons show. Trial items compare the trial end date with today's date. Licensed
 * items show only the workspace button and hide the label. A separate check runs for every
 * association and shows a version-required notice when CompareBuild returns a negative value for
 * the active configuration against the item's minimum build.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using QuadaRoAgentCommon.datacontracts;
using QuadaRoAgentCommon.datacontracts.subscriptions;

namespace BelnoVio
{
    public partial class StrategyDownloadItem : UserControl
    {
        /// <summary>
        /// Read once in the static constructor and shared by every instance, so a configuration
        /// change after the type loads is not seen here.
        /// </summary>
        static string currentConfiguration;

        public readonly StrategyDownloadItemContext Context;

        static StrategyDownloadItem()
        {
            currentConfiguration = QuadaRoNetworkLibrary.GeneralUtils.GetActiveConfigurationFull();
        }

        public StrategyDownloadItem(StrategyDownloadItemContext context)
        {
            InitializeComponent();

            Context = context;


            if (context.Association == AssociationType.Trial)
            {
                var trialFinalization = context.TrialFinalization.Date;
                var today = DateTime.Now.Date;
                // Both sides are truncated to dates, so the difference is in whole days: an end
                // date of tomorrow gives 1 and the singular text, and yesterday gives -1 and the
                // ended branch.
                var timeToTrialExp = trialFinalization.Subtract(today);

                if (timeToTrialExp.Days > 0)
                {
                    lblTrialFinalization.Content = string.Format(timeToTrialExp.Days == 1 ? "trial ends in {0} day" :
                                                                                    "trial ends in {0} days", timeToTrialExp.Days);
                    viewWorkspace.SetViewWorkspaceAndSubscribeVisible();
                }
                else if (timeToTrialExp.Days == 0)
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
            else if (context.Association == AssociationType.Licensed)
            {
                viewWorkspace.SetViewWorkspaceVisible();
                lblTrialFinalization.Visibility = Visibility.Collapsed;
            }

            if (QuadaRoNetworkLibrary.GeneralUtils.CompareBuild(currentConfiguration, context.minBuild) < 0)
            {
                // Only the first two parts returned by BuildFormatter are passed on.
                string[] version = QuadaRoNetworkLibrary.GeneralUtils.BuildFormatter(context.minBuild);
                this.viewWorkspace.SetVersionRequiredVisible(version[0], version[1]);

            }

            viewWorkspace.ViewWorkspaceEnable = context.IsViewWorkSpaceEnabled;
        }
    }
}
