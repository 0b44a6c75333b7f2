/*
 * View model for one trading-app entry in a list. It holds an id, a product name and a shortened
 * display label, and each setter raises PropertyChanged so bound views refresh. The label is
 * derived from Name, so Name must be assigned before DisplayName. LaunchCommand forwards the
 * entry's Id to LaunchButtonClicked subscribers, which lets a parent list tell which entry was
 * chosen.
 */
using System.ComponentModel; //property changed
using System.Windows.Input; //ICommand
using QuadaRoAgentCommon.datacontracts.subscriptions;
using BelnoVio.Model;

namespace BelnoVio.ViewModels {
    using System;

    public class VersionTradingAppItemViewModel : INotifyPropertyChanged {

        private const int ItemNameMaxLength = 40;
        private const string TappPrefix = "TA_";

        #region delegates
        public event Dashboard.UpdateButtonClickedDelegate LaunchButtonClicked;
        #endregion

        #region Private Fields
        private int _id;
        private string _name;
        private string _displayname;
        private int _itemTag;
        private Strategy _workspaceTag;
        #endregion


        public VersionTradingAppItemViewModel() {
            CreateLaunchCommand();
        }

        #region Public Properties
        public int Id { get { return _id; } set { _id = value; OnPropertyChanged("Id"); } }
        public string Name { get { return _name; } set { _name = value; OnPropertyChanged("Name"); } }
        public string DisplayName { get { return _displayname; } set {
            // FormatDisplayName reads Name, so a null Name or a null value throws here.
            _displayname = FormatDisplayName(value);
            // For example, a 45-character label keeps its first 40 characters and gains "...",
            // giving 43 characters in total.
            _displayname = _displayname.Length > ItemNameMaxLength ? _displayname.Substring(0, ItemNameMaxLength) + "..." : _displayname;
            OnPropertyChanged("DisplayName"); 
        } }

        string FormatDisplayName(string str) {
            string formatted = str;

            // The check is ordinal and only looks at the start of the string, but Replace then
            // removes every "TA_" in the label, so "TA_Foo_TA_x" becomes "Foo_x".
            if (str.StartsWith(TappPrefix, StringComparison.Ordinal)) {
                formatted = formatted.Replace(TappPrefix, "");
            }

            // With Name "Alpha", the label "TA_Alpha_Scalper" becomes "Alpha_Scalper" after the
            // step above, then "Scalper" here. Any "Alpha_" found elsewhere in the label is
            // removed too.
            if (Name.Length > 0) {
                formatted = formatted.Replace(Name + "_", "");
            }

            return formatted;
        }

        public int ItemTag { get { return _itemTag; } set { _itemTag = value; OnPropertyChanged("ItemTag"); } }
        public Strategy WorkspaceTag { get { return _workspaceTag; } set { _workspaceTag = value; OnPropertyChanged("WorkspaceTag"); } }
        #endregion

        #region Commands

        public delegate void OnWorkspaceControlClickDelegate(object tag, int behavior);

        public ICommand LaunchCommand { get; internal set; }

        #region LaunchCommand
        /// <summary>
        /// Always true, so the launch button is never disabled.
        /// </summary>
        private bool CanExecuteLaunchCommand() {
            return true;
        }

        private void CreateLaunchCommand() {
            // The command parameter from the view is ignored, and Id is what identifies the entry.
            LaunchCommand = new RelayCommand(param => LaunchCommandExecute(), param => CanExecuteLaunchCommand());
        }

        public void LaunchCommandExecute() {
            if (LaunchButtonClicked != null) {
                // Id is passed as the event argument, and the parent list receives it as its tag.
                LaunchButtonClicked(Id);
            }
        }

        #endregion
        #endregion

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name) {
            // Copying the handler to a local keeps it from becoming null if the last subscriber
            // detaches between the check and the call.
            var handler = PropertyChanged;
            if (handler != null) {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion
    }
}
