/*
 * Backs one product's launch button: bindable state flags plus commands for options, more info,
 * remove, version-required, subscribe and workspace. Every command except the options one closes
 * the popup and raises the matching static handler on DashboardEventManager with Tag. The options
 * popup is coordinated through DashboardEventManager.OnDashBoardClicked: opening it raises that
 * delegate to close other popups, then subscribes this button so the next dashboard click closes
 * it. The status flags' setters keep them mostly exclusive, and UpdateMinBuild can switch the
 * button into the requires-new-build state.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Input;
using BelnoVio.Model;
using QuadaRoNetworkLibrary;

namespace BelnoVio.ViewModels
{
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
    public class ProductLaunchButtonViewModel : INotifyPropertyChanged
    {
        private bool _viewWorkspaceEnable;
        private bool _isPopupVisible;
        private bool _isEnabled;
        private double _opacity;
        private bool _isPartner;
        private bool _isSubscription;
        private bool _isTrial;
        private bool _isTrialSubscribe;
        private bool _isRequiresNewBuild;
        private string _versionContent;
        private string _updateContent;
        /// <summary>
        /// The strategy passed to each DashboardEventManager handler this button raises.
        /// </summary>
        private QuadaRoAgentCommon.datacontracts.subscriptions.Strategy _tag;

        public event DashboardEventManager.OnSelectDelegate OnRemoveProductClick;


        /// <summary>
        /// All six commands are created here, so each is non-null once the instance exists.
        /// </summary>
        public ProductLaunchButtonViewModel()
        {
            CreateWorkspaceCommand();
            CreateSubscribeCommand();
            CreateVersionRequiredCommand();
            CreateMoreInfoCommand();
            CreateRemoveProductCommand();
            CreateLaunchOptionsCommand();
        }

        public ICommand LaunchOptionsCommand { get; internal set; }
        private bool CanExecuteLaunchOptionsCommand()
        {
            return true;
        }

        private void CreateLaunchOptionsCommand()
        {
            LaunchOptionsCommand = new RelayCommand(param => LaunchOptionsCommandExecute(),
                param => CanExecuteLaunchOptionsCommand());
        }

        /// <summary>
        /// Handles one dashboard click: it hides this popup and detaches itself, so it runs at most
        /// once per subscription.
        /// </summary>
        private void DashBoardWasClicked()
        {
            IsPopupVisible = false;
            DashboardEventManager.OnDashBoardClicked -= DashBoardWasClicked;
        }


        public void LaunchOptionsCommandExecute()
        {
            // Read before raising the dashboard click, because that call runs this button's own
            // DashBoardWasClicked if it is subscribed, which sets IsPopupVisible to false.
            var wasPopupVisible = IsPopupVisible;
            // Closes the popup of every button currently subscribed, including this one.
            DashboardEventManager.OnDashBoardClicked();
            // Subscribes again even when this call closes the popup; the next dashboard click then
            // just sets the flag false once more.
            DashboardEventManager.OnDashBoardClicked += DashBoardWasClicked;
            // Toggles from the captured value. For an open popup, wasPopupVisible is true, the
            // dashboard click hides it, and it stays false; for a closed one it becomes true.
            IsPopupVisible = !wasPopupVisible;
            // Reports the new visibility together with Tag, so listeners hear about both opening
            // and closing.
            DashboardEventManager.OnOptionsLaunchClick(Tag, IsPopupVisible);
        }

        public ICommand MoreInfoCommand { get; internal set; }
        private bool CanExecuteMoreInfoCommand()
        {
            return true;
        }

        private void CreateMoreInfoCommand()
        {
            MoreInfoCommand = new RelayCommand(param => MoreInfoCommandExecute(),
                param => CanExecuteMoreInfoCommand());
        }

        public void MoreInfoCommandExecute()
        {
            IsPopupVisible = false;
            if (DashboardEventManager.OnMoreInfoClick != null)
            {
                DashboardEventManager.OnMoreInfoClick(Tag);
            }
        }

        public ICommand RemoveProductCommand { get; internal set; }
        private bool CanExecuteRemoveProductCommand()
        {
            return true;
        }

        private void CreateRemoveProductCommand()
        {
            RemoveProductCommand = new RelayCommand(param => RemoveProductCommandExecute(),
                param => CanExecuteRemoveProductCommand());
        }

        public void RemoveProductCommandExecute()
        {
            IsPopupVisible = false;
            if (DashboardEventManager.OnRemoveProductClick != null)
            {
                DashboardEventManager.OnRemoveProductClick(Tag);
            }
        }


        public ICommand VersionRequiredCommand { get; internal set; }
        private bool CanExecuteVersionRequiredCommand()
        {
            return true;
        }

        private void CreateVersionRequiredCommand()
        {
            VersionRequiredCommand = new RelayCommand(param => VersionRequiredCommandExecute(),
                param => CanExecuteVersionRequiredCommand());
        }

        public void VersionRequiredCommandExecute()
        {
            IsPopupVisible = false;
            if (DashboardEventManager.OnVersionRequiredClick != null)
            {
                DashboardEventManager.OnVersionRequiredClick(Tag);
            }
        }


        public ICommand SubscribeCommand { get; internal set; }
        private bool CanExecuteSubscribeCommand()
        {
            return true;
        }

        private void CreateSubscribeCommand()
        {
            SubscribeCommand = new RelayCommand(param => SubscribeCommandExecute(),
                param => CanExecuteSubscribeCommand());
        }

        public void SubscribeCommandExecute()
        {
            IsPopupVisible = false;
            if (DashboardEventManager.OnSubscribeClick != null)
            {
                DashboardEventManager.OnSubscribeClick(Tag);
            }
        }

        public ICommand WorkspaceCommand { get; internal set; }
        private bool CanExecuteWorkspaceCommand()
        {
            return true;
        }

        private void CreateWorkspaceCommand()
        {
            WorkspaceCommand = new RelayCommand(param => WorkspaceCommandExecute(),
                param => CanExecuteWorkspaceCommand());
        }

        public void WorkspaceCommandExecute()
        {
            IsPopupVisible = false;
            // Raises the dashboard click so every subscribed popup, not only this one, is closed
            // before the workspace handler runs.
            DashboardEventManager.OnDashBoardClicked();
            if (DashboardEventManager.OnViewWorkspaceClick != null)
            {
                DashboardEventManager.OnViewWorkspaceClick(Tag);
            }
        }

        public bool ViewWorkspaceEnable
        {
            get { return _viewWorkspaceEnable; }
            // Changing this recalculates Opacity, which UpdateOpacity derives from IsEnabled, not
            // from this flag.
            set { _viewWorkspaceEnable = value; UpdateOpacity(); OnPropertyChanged("ViewWorkspaceEnable"); }
        }

        public bool IsPopupVisible
        {
            get { return _isPopupVisible; }
            set { _isPopupVisible = value; OnPropertyChanged("IsPopupVisible"); }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { _isEnabled = value; OnPropertyChanged("IsEnabled"); }
        }

        public double Opacity
        {
            get { return _opacity; }
            set { _opacity = value; OnPropertyChanged("Opacity"); }
        }

        /// <summary>
        /// Setting true clears the four other status flags, while setting false changes nothing
        /// else. None of the other setters clear IsPartner.
        /// </summary>
        public bool IsPartner
        {
            get { return _isPartner; }
            set
            {
                _isPartner = value;
                if (_isPartner)
                {
                    IsSubscription = false;
                    IsTrialSubscribe = false;
                    IsTrial = false;
                    IsRequiresNewBuild = false;
                }
                OnPropertyChanged("IsPartner");
            }
        }

        /// <summary>
        /// Among the subscription, trial, trial-subscribe and new-build flags, each one clears the
        /// other three when set true, so at most one stays true. For example, IsTrial = true
        /// followed by IsSubscription = true leaves only IsSubscription set. The clearing calls
        /// assign false, which sets off no further changes.
        /// </summary>
        public bool IsSubscription
        {
            get { return _isSubscription; }
            set
            {
                _isSubscription = value;
                if (_isSubscription)
                {
                    IsTrialSubscribe = false;
                    IsTrial = false;
                    IsRequiresNewBuild = false;
                }
                OnPropertyChanged("IsSubscription");
            }
        }

        public bool IsTrial
        {
            get { return _isTrial; }
            set
            {
                _isTrial = value;
                if (_isTrial)
                {
                    IsSubscription = false;
                    IsTrialSubscribe = false;
                    IsRequiresNewBuild = false;
                }
                OnPropertyChanged("IsTrial");
            }
        }

        public bool IsTrialSubscribe
        {
            get { return _isTrialSubscribe; }
            set
            {
                _isTrialSubscribe = value;
                if (_isTrialSubscribe)
                {
                    IsSubscription = false;
                    IsTrial = false;
                    IsRequiresNewBuild = false;
                }
                OnPropertyChanged("IsTrialSubscribe");
            }
        }

        public bool IsRequiresNewBuild
        {
            get { return _isRequiresNewBuild; }
            set
            {
                _isRequiresNewBuild = value;
                if (_isRequiresNewBuild)
                {
                    IsSubscription = false;
                    IsTrialSubscribe = false;
                    IsTrial = false;
                }
                OnPropertyChanged("IsRequiresNewBuild");
            }
        }

        public string VersionContent
        {
            get { return _versionContent; }
            set { _versionContent = value; OnPropertyChanged("VersionContent"); }
        }

        public string UpdateContent
        {
            get { return _updateContent; }
            set { _updateContent = value; OnPropertyChanged("UpdateContent"); }
        }
        
        public QuadaRoAgentCommon.datacontracts.subscriptions.Strategy Tag
        {
            get { return _tag; }
            set { _tag = value; OnPropertyChanged("Tag"); }
        }

        /// <summary>
        /// Both strings are parsed with System.Version, so a malformed or empty value throws.
        /// Versions compare part by part: "8.0.1" is below "8.1" because its minor part 0 is less
        /// than 1.
        /// </summary>
        public void UpdateMinBuild(string currentConfiguration, string minBuild, string maxBuildNumber)
        {
            var currentBuildVersion = new Version(currentConfiguration);
            var minBuildVersion = new Version(minBuild);

            // When the current build meets the minimum, nothing changes, and IsRequiresNewBuild
            // keeps any earlier value.
            if (currentBuildVersion < minBuildVersion)
            {
                // The result is indexed at 0 and 1, so it must hold at least two strings: the
                // first fills VersionContent and the second UpdateContent, both upper-cased.
                var versionText = GeneralUtils.BuildFormatter(minBuild, maxBuildNumber);

                VersionContent = versionText[0].ToUpper();
                UpdateContent = versionText[1].ToUpper();
                IsRequiresNewBuild = true;
            }  
        }
        
        
        /// <summary>
        /// Gives full opacity when enabled and 0.4 otherwise. IsEnabled's setter does not call
        /// this, so Opacity follows IsEnabled only when this method runs, for example from the
        /// ViewWorkspaceEnable setter.
        /// </summary>
        public void UpdateOpacity()
        {
            Opacity = IsEnabled ? 1 : 0.4;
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
