/*
 * Shows a list of downloaded items, sorted by name. Add builds a StrategyDownloadItem for each
 * Info and records it in a name-keyed SortedList. The item is inserted into the list box at the
 * same position as its key, so the visible order matches the sorted keys. Add and Clear lock the
 * same object. Clicks on an item's workspace button are either re-raised through OnClick or sent
 * to AgentUI pages.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using QuadaRoAgentCommon.datacontracts.subscriptions;
using BelnoVio.Interactions;

namespace BelnoVio
{
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
    public partial class DownloadDialog : UserControl, IUIDialog
    {
        /// <summary>
        /// Names longer than this many characters are cut to this length and get "..." appended;
        /// the full name stays in the tooltip.
        /// </summary>
        private const int ITEM_NAME_MAX_LENGHT = 32;

        /// <summary>
        /// Keyed by Info.name; its sort order decides where each new item goes in listBox.
        /// </summary>
        private SortedList<String, Info> infos = new SortedList<string, Info>();
        object locker = new object();
        public event ViewWorkspaceButton.Click OnClick;

        public DownloadDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Closing the dialog also discards every item, so a later Show finds an empty list and
        /// stays hidden.
        /// </summary>
        private void button_Click(object sender, RoutedEventArgs e)
        {
            Clear();
            Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// The tag is the targetForWorkspace that Add stored on the button, passed through
        /// unchanged to OnClick subscribers.
        /// </summary>
        private void viewWorkspace_OnClick(object tag)
        {
            if (OnClick != null)
            {
                OnClick(tag);
            }
        }

        /// <summary>
        /// This path, like the version-required one, expects the button's Tag (targetForWorkspace)
        /// to be a Strategy; any other type makes the cast throw.
        /// </summary>
        private void viewWorkspace_OnSubscribeClick(object tag)
        {
            Strategy strategy = (Strategy)tag;
            string friendlyName = AgentUI.GetSeoFriendlyName(strategy.ItemName);
            AgentUI.ShowSubscriptionPage(friendlyName);
        }

        private void viewWorkspace_OnVersionRequiredClick(object tag)
        {
            Strategy strategy = (Strategy)tag;
            AgentUI.ShowNewVersionPage();
        }

        #region IUIDialog Members
        public void Add(Info itemInfo)
        {
            lock (locker)
            {
                // An item whose status is Error never gets an enabled workspace button, even when
                // hasWorkspace is set.
                bool isViewWorkSpaceEnabled = (itemInfo.status != Status.Error) && itemInfo.hasWorkspace;
                var ctx = new StrategyDownloadItemContext(itemInfo.MinBuild, itemInfo.association, itemInfo.trialFinalization, isViewWorkSpaceEnabled);
                var item = new StrategyDownloadItem(ctx);
                // Example: a 40-character name is shown as its first 32 characters plus "...".
                item.itemLabel.Text = itemInfo.name.Length > ITEM_NAME_MAX_LENGHT ?
                    itemInfo.name.Substring(0, ITEM_NAME_MAX_LENGHT) + "..." :
                    itemInfo.name;

                item.itemLabel.ToolTip = itemInfo.name;
                item.Tag = itemInfo.tagData;
                item.viewWorkspace.Tag = itemInfo.targetForWorkspace;
                item.viewWorkspace.UpdateOpacity();
                item.viewWorkspace.OnViewWorkspaceClick += new ViewWorkspaceButton.Click(viewWorkspace_OnClick);
                item.viewWorkspace.OnSubscribeClick += new ViewWorkspaceButton.Click(viewWorkspace_OnSubscribeClick);
                item.viewWorkspace.OnVersionRequiredClick += new ViewWorkspaceButton.Click(viewWorkspace_OnVersionRequiredClick);
                // SortedList.Add throws on a duplicate name; this happens before the item is put
                // in listBox, so the list is left unchanged.
                infos.Add(itemInfo.name, itemInfo);

                // The key was just added, so the index is never -1. Example: with keys "Alpha" and
                // "Gamma", adding "Beta" gives index 1 of 3 and is inserted there; adding "Zeta"
                // gives the last index and goes to the else branch.
                int index = infos.IndexOfKey(itemInfo.name);
                if (index < infos.Count - 1 && index >= 0)
                {
                    listBox.Items.Insert(index, item);
                }
                else
                {
                    listBox.Items.Add(item);
                }
            }
        }

        public void Remove(string name)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The dialog becomes visible only when asked and the list has at least one item; otherwise
        /// it is Hidden, which keeps its layout space. The help panel is collapsed either way.
        /// </summary>
        public void Show(bool show)
        {
            bool visible = show && listBox.Items.Count > 0;
            Visibility = visible ? Visibility.Visible : Visibility.Hidden;
            helpControl.Visibility = System.Windows.Visibility.Collapsed;
        }

        public void Clear()
        {
            lock (locker)
            {
                infos.Clear();
                listBox.Items.Clear();
            }
        }
        #endregion

        /// <summary>
        /// FindResource throws if helpControl has no "OnShowMySubHelp" resource. The panel is made
        /// visible before its show animation starts.
        /// </summary>
        private void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Storyboard storyboardOnShow = (Storyboard)helpControl.FindResource("OnShowMySubHelp");
            helpControl.Visibility = System.Windows.Visibility.Visible;
            storyboardOnShow.Begin();
        }
    }
}
