using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;
using BelnoVio.Model;
using BelnoVio.Utils;
using QuadaRoAgentCommon.commonutils.subscriptions;
using QuadaRoAgentCommon.datacontracts.subscriptions;

namespace BelnoVio.ViewModels
{
    /// <summary>
    /// View Model for a single update
    /// </summary>
    public class VersionUpdateItemViewModel : INotifyPropertyChanged
    {
        #region Member Variables
        /// <summary>
        /// Receives IsTrial, IsTrialSubscribe, IsSubscription, the launch tag and the workspace
        /// flag from SetProductLaunch, and must be kept in step with this item's own flags.
        /// </summary>
        private ProductLaunchButtonViewModel _productLaunchViewModel;

        private string _autoLabel;
        private Boolean _isAutoInstall;

        private int _id;
        private int _minorVersion;
        private string _productName;
        private string _productTooltip;
        private string _productVersion;
        /// <summary>
        /// Items start out pending, while the trial and subscription flags start true but stay
        /// hidden until IsReady is set.
        /// </summary>
        private Boolean _isPendingUpdate = true;
        private Boolean _isDownloading = false;
        private Boolean _isReady = false;
        private Boolean _isTrial = true;
        private Boolean _isTrialSubscribe = true;
        private string _trialDetail;
        private string _expiringLinkText;
        private Boolean _isSubscription = true;

        // object to use for version on viewmodel if needed
        private int _itemTag;

        private Strategy _workspaceTag;

        private Boolean _isWorkspaceEnabled;

        private string _minBuild;
        private string _maxBuildNumber;
        #endregion

        #region Constructors

        /// <summary>
        /// Always builds a launch view model here, so the getter's lazy creation only matters if
        /// something later sets the property back to null.
        /// </summary>
        public VersionUpdateItemViewModel()
        {
            if (this.ProductLaunchViewModel == null)
            {
                this.ProductLaunchViewModel = new ProductLaunchButtonViewModel();
            }

            // The command has to exist before the view binds to it, so it is created once and
            // never replaced afterwards.
            CreateUpdateCommand();
        }

        #endregion

        #region Lookup Lists

        /// <summary>
        /// Gets or Sets the Product Launch View Model
        /// </summary>
        /// <remarks>Created on first access if not set</remarks>
        public ProductLaunchButtonViewModel ProductLaunchViewModel
        {
            // Never returns null: a null assigned through the setter is replaced by a fresh
            // instance on the next read.
            get
            {
                if (this._productLaunchViewModel == null)
                {
                    this._productLaunchViewModel = new ProductLaunchButtonViewModel();
                }
                return _productLaunchViewModel;
            }
            set
            {
                this._productLaunchViewModel = value;
            }
        }

        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or Sets Auto Label
        /// </summary>
        /// <value>Auto Label</value>
        public string AutoLabel
        {
            get
            {
                return _autoLabel;
            }
            set
            {
                _autoLabel = value;
                this.OnPropertyChanged("AutoLabel");
            }
        }
        /// <summary>
        /// Gets or Sets Is Auto Install ?
        /// </summary>
        /// <value>Is Auto Install ?</value>
        public Boolean IsAutoInstall
        {
            get
            {
                return _isAutoInstall;
            }
            set
            {
                _isAutoInstall = value;
                this.OnPropertyChanged("IsAutoInstall");
            }
        }
        /// <summary>
        /// Gets or Sets ID
        /// </summary>
        /// <value>ID</value>
        public int Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                this.OnPropertyChanged("Id");
            }
        }

        /// <summary>
        /// Gets or Sets Minor Version
        /// </summary>
        /// <value>Minor Version</value>
        public int MinorVersion
        {
            get
            {
                return _minorVersion;
            }
            set
            {
                _minorVersion = value;
                this.OnPropertyChanged("MinorVersion");
            }
        }

        /// <summary>
        /// Gets or Sets ProductName
        /// </summary>
        /// <value>ProductName</value>
        public string ProductName
        {
            get
            {
                return _productName;
            }
            set
            {
                _productName = value;
                this.OnPropertyChanged("ProductName");
            }
        }

        /// <summary>
        /// Gets or Sets ProductTooltip
        /// </summary>
        /// <value>ProductTooltip</value>
        public string ProductTooltip
        {
            get
            {
                return _productTooltip;
            }
            set
            {
                _productTooltip = value;
                this.OnPropertyChanged("ProductTooltip");
            }
        }

        /// <summary>
        /// Gets or Sets ProductVersion
        /// </summary>
        /// <value>ProductVersion</value>
        public string ProductVersion
        {
            get
            {
                return _productVersion;
            }
            set
            {
                _productVersion = value;
                this.OnPropertyChanged("ProductVersion");
            }
        }

        /// <summary>
        /// Gets or Sets Is the File Currently Downloading ?
        /// </summary>
        /// <value>IsDownloading</value>
        public Boolean IsDownloading
        {
            get
            {
                return _isDownloading;
            }
            // Downloading, pending and ready are meant to be exclusive: turning one on clears the
            // other two, while turning one off leaves them alone, so all three can end up false.
            set
            {
                _isDownloading = value;
                if (_isDownloading)
                {
                    // The nested setters only recurse when set to true, so this never loops; each
                    // of them raises its own change notification.
                    this.IsPendingUpdate = false;
                    this.IsReady = false;
                }
                this.OnPropertyChanged("IsDownloading");
            }
        }

        /// <summary>
        /// Gets or Sets Is the File Finished to Prepare ?
        /// </summary>
        /// <value>IsReady</value>
        public Boolean IsReady
        {
            get
            {
                return _isReady;
            }
            // The trial and subscription getters depend on IsReady, so their change notifications
            // are raised here as well, otherwise bound views would keep stale badges.
            set
            {
                _isReady = value;
                if (_isReady)
                {
                    this.IsPendingUpdate = false;
                    this.IsDownloading = false;
                }
                this.OnPropertyChanged("IsReady");
                this.OnPropertyChanged("IsTrial");
                this.OnPropertyChanged("IsSubscription");
                this.OnPropertyChanged("IsTrialSubscribe");
            }
        }

        /// <summary>
        /// Gets or Sets Is the file waiting For an Update ?
        /// </summary>
        /// <value>IsPendingUpdate</value>
        public Boolean IsPendingUpdate
        {
            get
            {
                return _isPendingUpdate;
            }
            // With the object-initializer order Downloading, Pending, Ready, the last true
            // assignment wins, e.g. Ready=true clears a pending flag set earlier.
            set
            {
                _isPendingUpdate = value;
                if (_isPendingUpdate)
                {
                    this.IsReady = false;
                    this.IsDownloading = false;
                }
                this.OnPropertyChanged("IsPendingUpdate");
            }
        }

        /// <summary>
        /// Gets or Sets Is trial ?
        /// </summary>
        /// <value>IsTrial</value>
        public Boolean IsTrial
        {
            // Reports false while the item isn't ready even if the field is set, so a trial badge
            // never shows during download or pending states.
            get
            {
                if(!IsReady)
                {
                    return false;
                }
                return _isTrial;
            }
            set
            {
                _isTrial = value;
                this.OnPropertyChanged("IsTrial");
            }
        }

        /// <summary>
        /// Gets or Sets Is trial subscribe ?
        /// </summary>
        /// <value>IsTrialSubscribe</value>
        public Boolean IsTrialSubscribe
        {
            get
            {
                if (!IsReady)
                {
                    return false;
                }
                return _isTrialSubscribe;
            }
            set
            {
                _isTrialSubscribe = value;
                this.OnPropertyChanged("IsTrialSubscribe");
            }
        }

        /// <summary>
        /// Gets or Sets ExpiringLinkText
        /// </summary>
        /// <value>ExpiringLinkText</value>
        public string ExpiringLinkText
        {
            get
            {
                return _expiringLinkText;
            }
            set
            {
                _expiringLinkText = value;
                this.OnPropertyChanged("ExpiringLinkText");
            }
        }

        /// <summary>
        /// Gets or Sets TrialDetail
        /// </summary>
        /// <value>TrialDetail</value>
        public string TrialDetail
        {
            get
            {
                return _trialDetail;
            }
            set
            {
                _trialDetail = value;
                this.OnPropertyChanged("TrialDetail");
            }
        }


        /// <summary>
        /// Gets or Sets Is subscription ?
        /// </summary>
        /// <value>IsSubscription</value>
        public Boolean IsSubscription
        {
            get
            {
                if (!IsReady)
                {
                    return false;
                }
                return _isSubscription;
            }
            set
            {
                _isSubscription = value;
                this.OnPropertyChanged("IsSubscription");
            }
        }

        /// <summary>
        /// Gets or Sets Item Tag Version
        /// </summary>
        /// <value>Item Tag Version</value>
        public int ItemTag
        {
            get
            {
                return _itemTag;
            }
            set
            {
                _itemTag = value;
                this.OnPropertyChanged("ItemTag");
            }
        }

        /// <summary>
        /// Gets or Sets Workspace Tag
        /// </summary>
        /// <value>Workspace Tag</value>
        public Strategy WorkspaceTag
        {
            get
            {
                return _workspaceTag;
            }
            set
            {
                _workspaceTag = value;
                this.OnPropertyChanged("WorkspaceTag");
            }
        }

        /// <summary>
        /// Gets or Sets Is Workspace Enabled
        /// </summary>
        /// <value>Workspace Enabled</value>
        public Boolean IsWorkspaceEnabled
        {
            get
            {
                return _isWorkspaceEnabled;
            }
            // Pushed straight to the launch view model so its workspace button follows this flag
            // without waiting on SetProductLaunch.
            set
            {
                _isWorkspaceEnabled = value;
                this.ProductLaunchViewModel.ViewWorkspaceEnable = this.IsWorkspaceEnabled;
                this.OnPropertyChanged("IsWorkspaceEnabled");
            }
        }

        /// <summary>
        /// Gets or Sets Min Build
        /// </summary>
        /// <value>Min Build</value>
        public string MinBuild
        {
            get
            {
                return _minBuild;
            }
            set
            {
                _minBuild = value;
                this.OnPropertyChanged("MinBuild");
            }
        }

        /// <summary>
        /// Gets or Sets Max Build Number
        /// </summary>
        /// <value>Max Build Number</value>
        public string MaxBuildNumber
        {
            get
            {
                return _maxBuildNumber;
            }
            set
            {
                _maxBuildNumber = value;
                this.OnPropertyChanged("MaxBuildNumber");
            }
        }
        #endregion

        #region Update Commands

        /// <summary>
        /// Gets the Update Command
        /// </summary>
        /// <value>Update Command</value>
        [SuppressMessage("Microsoft.Security", "CA2109:ReviewVisibleEventHandlers", Justification = "Event handlers already correct")]
        [SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly", Justification = "May not be needed public")]
        public ICommand UpdateCommand
        {
            get;
            internal set;
        }

        /// <summary>
        /// Called when Update Event is Triggered
        /// </summary>
        public event AgentUI.UpdateButtonClickedDelegate UpdateButtonClicked;

        /// <summary>
        /// Called when a Workspace control is clicked
        /// </summary>
        public event OnWorkspaceControlClickDelegate WorkspaceButtonClicked;

        /// <summary>
        /// Called when determining if it's okay to allow the command to be used
        /// </summary>
        /// <returns>True or False</returns>
        Boolean CanExecuteUpdateCommand()
        {
            return true;
        }

        /// <summary>
        /// Creates the Update command
        /// </summary>
        private void CreateUpdateCommand()
        {
            this.UpdateCommand = new RelayCommand(param => this.UpdateCommandExecute(),
                                                            param => this.CanExecuteUpdateCommand());
        }

        /// <summary>
        /// Called when the Update Command is Executed
        /// </summary>
        public void UpdateCommandExecute()
        {
            // Raises the item's Id, not its Strategy; the owning list maps the Id back to a row.
            if (this.UpdateButtonClicked != null)
            {
                this.UpdateButtonClicked(Id);
            }
        }
        #endregion        
        
        /// <summary>
        /// Called when trial or subscribe type update
        /// </summary>
        public void SetProductLaunch()
        {
            // Requires WorkspaceTag to be set beforehand; a null tag throws on the Association
            // check below.
            Strategy workspaceTag = this.WorkspaceTag;
            // Every flag is cleared first so exactly one of trial, trial-subscribe or subscription
            // ends up true, or none for other association types.
            IsTrial = false;
            IsTrialSubscribe = false;
            IsSubscription = false;
            ProductLaunchViewModel.IsTrial = false;
            ProductLaunchViewModel.IsTrialSubscribe = false;
            ProductLaunchViewModel.IsSubscription = false;

            if (workspaceTag.Association == AssociationType.Activation)
            {
                // Both dates are truncated to midnight, so the result counts whole calendar days,
                // e.g. a trial ending tomorrow at 09:00 gives 1 whatever the current hour is.
                TimeSpan timeSpanLeft = workspaceTag.TrialFinalization.Date.Subtract(DateTime.Now.Date);
                if (timeSpanLeft.Days > 0)
                {
                    IsTrial = true;
                    ProductLaunchViewModel.IsTrial = true;
                    // One day selects the singular resource text; e.g. 5 days formats the plural
                    // text with 5.
                    TrialDetail = String.Format(timeSpanLeft.Days == 1 ? Properties.Resources.TrialEndsOneDay : Properties.Resources.TrialEndsinMultipleDays, timeSpanLeft.Days);
                }
                else if (timeSpanLeft.Days == 0)
                {
                    TrialDetail = Properties.Resources.TrialEndsToday;
                    IsTrial = true;
                    ProductLaunchViewModel.IsTrial = true;
                }
                else
                {
                    TrialDetail = Properties.Resources.TrialHasEnded;
                    IsTrialSubscribe = true;
                    ProductLaunchViewModel.IsTrialSubscribe = true;
                }

            }
            else if (workspaceTag.Association == AssociationType.Subscribe)
            {
                IsSubscription = true;
                ProductLaunchViewModel.IsSubscription = true;
            }
            ProductLaunchViewModel.Tag = this.WorkspaceTag;
            // MaxBuildNumber comes from the last entry of the strategy's build list, passed
            // alongside the active configuration and MinBuild.
            ProductLaunchViewModel.UpdateMinBuild(QuadaRoNetworkLibrary.GeneralUtils.GetActiveConfigurationFull(), MinBuild, MaxBuildNumber);
            ProductLaunchViewModel.ViewWorkspaceEnable = IsWorkspaceEnabled;
        }

        #region INotifyPropertyChanged members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Call when a property is changed
        /// </summary>
        /// <param name="name">Name of current property changed</param>
        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Behavior 0 launches the workspace, 1 subscribes and 2 asks for the required version;
        /// UpdatesViewModel ignores any other value.
        /// </summary>
        public delegate void OnWorkspaceControlClickDelegate(object tag, int behavior);

        #endregion
    }
}
