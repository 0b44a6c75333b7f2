/*
 * Shows one trial product row with a countdown label and a subscribe button, and raises
 * OnItemClicked with the control's Tag when the button is clicked. TrialExpirationDialog creates
 * these rows. It sets Tag to the product's SEO-friendly name and subscribes so that a click opens
 * the subscription page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using QuadaRoAgentCommon.datacontracts;
using QuadaRoAgentCommon.datacontracts.subscriptions;

namespace BelnoVio
{
    public partial class StrategyTrialExpiredItem : UserControl
    {
        public delegate void SubscribeClick(string productName);

        public readonly StrategyTrialExpiredContext Context;

        public event StrategyTrialExpiredItem.SubscribeClick OnItemClicked;

        public StrategyTrialExpiredItem(StrategyTrialExpiredContext context)
        {
            InitializeComponent();

            Context = context;

            var trialFinalization = context.TrialFinalization.Date;
            var today = DateTime.Now.Date;
            // Only dates are compared, so the span counts whole days; an end date of today gives 0
            // and "trial ends today".
            var timeToTrialExp = trialFinalization.Subtract(today);

            if (timeToTrialExp.Days > 0)
            {
                lblTrialFinalization.Content = string.Format(timeToTrialExp.Days == 1 ?
                                                              "trial ends in {0} day" :
                                                              "trial ends in {0} days", timeToTrialExp.Days);
            }
            else if (timeToTrialExp.Days == 0)
            {
                lblTrialFinalization.Content = "trial ends today";
            }
            else
            {
                lblTrialFinalization.Content = "trial has ended";
            }

        }

        private void btnSubscribe_Click(object sender, RoutedEventArgs e)
        {
            // Tag is cast to string, so a null Tag passes null and a non-string Tag throws
            // InvalidCastException; with no subscribers nothing happens.
            if (OnItemClicked != null)
                OnItemClicked((string)Tag);
        }


    }

    public class StrategyTrialExpiredContext : StrategyItemContext
    {
        public StrategyTrialExpiredContext(string minBuild, AssociationType association, DateTime trialFinalization)
            : base(minBuild, association, trialFinalization)
        {
        }
    }
}
