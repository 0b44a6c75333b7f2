/*
 * Represents one launchable trading app in the list: its Id, the owning product's name, and a
 * display name shortened for showing. The DisplayName setter strips prefixes using Name and then
 * truncates the result, so Name must already be set. LaunchCommand raises LaunchButtonClicked with
 * the Id.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Input;
using BelnoVio.Model;
using Strategy = QuadaRoAgentCommon.datacontracts.subscriptions.Strategy;

namespace BelnoVio.ViewModels
{
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
    public class TradingAppsViewModelItem : INotifyPropertyChanged
    {
        private const int ItemNameMaxLength = 40;
        private int _id;
        private string _name;
        private bool _isNotFirst;
        private string _displayname;
        private const string TappPrefix = "TA_";
        private int _itemTag;
        private Strategy _workspaceTag;

        public delegate void OnWorkspaceControlClickDelegate(object tag, int behavior);
        public event AgentUI.UpdateButtonClickedDelegate LaunchButtonClicked;

        public TradingAppsViewModelItem()
        {
            CreateLaunchCommand();
        }

        public int Id
        {
            get { return _id; }
            set { _id = value; OnPropertyChanged("Id"); }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged("Name"); }
        }

        public bool IsNotFirst
        {
            get { return _isNotFirst; }
            set { _isNotFirst = value; OnPropertyChanged("IsNotFirst"); }
        }

        public string DisplayName
        {
            get { return _displayname; }
            set
            {
                // With Name "Alpha" and value "TA_Alpha_Scanner", removing "TA_" gives
                // "Alpha_Scanner" and removing "Alpha_" gives "Scanner". A result over 40
                // characters keeps its first 40 plus "...", which makes 43 in all.
                _displayname = FormatDisplayName(value);
                _displayname = _displayname.Length > ItemNameMaxLength ? _displayname.Substring(0, ItemNameMaxLength) + "..." : _displayname;

                OnPropertyChanged("DisplayName");
            }
        }

        private string FormatDisplayName(string str)
        {
            var formatedName = str;
            // Once the string starts with the prefix, Replace removes every "TA_" in it, not just
            // the leading one. The ordinal check keeps culture rules out of the prefix test.
            if(str.StartsWith(TappPrefix, StringComparison.Ordinal))
            {
                formatedName = formatedName.Replace(TappPrefix, "");
            }
            // Name must not be null here because its Length is read. As in the prefix step, every
            // occurrence of the name followed by an underscore is removed.
            if (Name.Length > 0)	// Could be empty if strategy has no name (missing asset name)
            {
                formatedName = formatedName.Replace(Name + "_", "");
            }
            return formatedName;
        }

        public int ItemTag
        {
            get { return _itemTag; }
            set { _itemTag = value; OnPropertyChanged("ItemTag"); }
        }

        public Strategy WorkspaceTag
        {
            get { return _workspaceTag; }
            set { _workspaceTag = value; OnPropertyChanged("WorkspaceTag"); }
        }

        public ICommand LaunchCommand { get; internal set; }
        private bool CanExecuteLaunchCommand()
        {
            return true;
        }

        private void CreateLaunchCommand()
        {
            LaunchCommand = new RelayCommand(param => LaunchCommandExecute(),
                param => CanExecuteLaunchCommand());
        }

        /// <summary>
        /// Passes Id, which the parent list turns into the launch tag string.
        /// </summary>
        public void LaunchCommandExecute()
        {
            if (LaunchButtonClicked != null)
            {
                LaunchButtonClicked(Id);
            }
        }

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion
    }
}
