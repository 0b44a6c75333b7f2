/*
 * Collects trial products into a list dialog, keeps the rows in name order and wires each row's
 * subscribe button to the subscription page. Add builds one row per product under a lock it shares
 * with Clear. The most recently added item sets the title and message. Show makes the dialog
 * visible only when asked and when at least one row exists; the close button clears everything and
 * collapses the dialog.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using BelnoVio.Interactions;

namespace BelnoVio
{
    public partial class TrialExpirationDialog : UserControl, IUIDialog
    {
        private const int ITEM_NAME_MAX_LENGHT = 32;

        public event ViewWorkspaceButton.Click OnClick;

        /// <summary>
        /// Kept sorted by product name and mirrored by listBox, so a key's index here is its row's
        /// position there.
        /// </summary>
        private SortedList<string, Info> infos = new SortedList<string, Info>();
        private object locker = new object();

        public TrialExpirationDialog()
        {
            InitializeComponent();
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            Clear();
            Visibility = Visibility.Collapsed;
        }

        public void Add(Info itemInfo)
        {
            lock (locker)
            {
                // tagData is unboxed as a bool, so a null or non-bool value throws.
                if ((bool)itemInfo.tagData)
                {
                    Title.Content = "Free trial restriction";
                    Comment.Text = "Free trials are restricted to the simulated trading environment.   Click on the Subscribe button next  to the product to start using it in your live trading environment.";
                }
                else
                {
                    Title.Content = "Free trials ending soon";
                    Comment.Text = "The following free trials are ending soon.  Click on the Subscribe button next  to the product to begin your subscription.";
                }

                var item = new StrategyTrialExpiredItem(new StrategyTrialExpiredContext(itemInfo.MinBuild, QuadaRoAgentCommon.datacontracts.subscriptions.AssociationType.Trial, itemInfo.trialFinalization));
                // Names over 32 characters are cut: a 40-character name shows its first 32
                // characters plus "...", and the tooltip keeps the full name.
                item.itemLabel.Text = itemInfo.name.Length > ITEM_NAME_MAX_LENGHT ? itemInfo.name.Substring(0, ITEM_NAME_MAX_LENGHT) + "..." : itemInfo.name;
                item.itemLabel.ToolTip = itemInfo.name;
                item.Tag = AgentUI.GetSeoFriendlyName(itemInfo.name);
                item.OnItemClicked += new StrategyTrialExpiredItem.SubscribeClick(trialExpiredItem_OnItemClicked);
                // A duplicate name throws ArgumentException here, after the row is built but
                // before it reaches the list.
                infos.Add(itemInfo.name, itemInfo);

                int index = infos.IndexOfKey(itemInfo.name);

                // index is the new key's sorted position: with A and C present, adding B gives 1
                // and inserts between them, while adding D gives the last index and appends.
                if (index < infos.Count - 1 && index >= 0)
                    listBox.Items.Insert(index, item);
                else
                    listBox.Items.Add(item);
            }
        }

        void trialExpiredItem_OnItemClicked(string id)
        {
            AgentUI.ShowSubscriptionPage(id);
        }

        public void Remove(string name)
        {
            throw new NotSupportedException();
        }

        public void Show(bool show)
        {
            var visible = show && listBox.Items.Count > 0;
            Visibility = visible ? Visibility.Visible : Visibility.Hidden;
        }

        public void Clear()
        {
            lock (locker)
            {
                infos.Clear();
                listBox.Items.Clear();
            }
        }
    }
}
