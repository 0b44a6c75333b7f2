/*
 * View model for the list of trading apps belonging to one product. SetTradingApps keeps the
 * product, filters its components down to trading apps, sorts them by name and builds one item
 * view model per app, subscribing to each item's launch event. When an item launches, the stored
 * product and the item's Id are raised through LaunchButtonClicked. The cancel path then raises
 * CancelButtonClicked so the host can close the list. Launches report whichever product the most
 * recent SetTradingApps call stored.
 */
using System.Collections.ObjectModel; //ObservableCollection
using System.Windows.Input;
using QuadaRoAgentCommon.commonutils.subscriptions;
using QuadaRoAgentCommon.datacontracts.subscriptions;
using BelnoVio.Model;

namespace BelnoVio.ViewModels {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;

    public class VersionTradingAppViewModel : INotifyPropertyChanged {
        private const int ItemNameMaxLength = 40;

        #region privates
        private ObservableCollection<VersionTradingAppItemViewModel> _tradingApps;
        /// <summary>
        /// Kept so that item launches, which carry only an Id, can be reported together with their
        /// product.
        /// </summary>
        private Strategy CurrentProduct { get; set; }
        #endregion

        #region delegates
        public event Dashboard.VersionCloseDelegate CancelButtonClicked;
        public event OnTradingAppSelectedDelegate LaunchButtonClicked;
        public ObservableCollection<VersionTradingAppItemViewModel> TradingApps { get { return _tradingApps; } set { _tradingApps = value; OnPropertyChanged("TradingApps"); } }
        #endregion
        public VersionTradingAppViewModel() {
            TradingApps = new ObservableCollection<VersionTradingAppItemViewModel>();
            CreateCancelCommand();
        }

        #region Commands
        public ICommand CancelCommand { get; internal set; }

        #region CancelCommand
        private bool CanExecuteCancelCommand() {
            return true;
        }

        private void CreateCancelCommand() {
            CancelCommand = new RelayCommand(param => CancelCommandExecute(), param => CanExecuteCancelCommand());
        }

        public void CancelCommandExecute() {
            var cancelButtonClicked = CancelButtonClicked;
            if (cancelButtonClicked != null) {
                cancelButtonClicked();
            }
        }

        #endregion

        #endregion

        public void SetTradingApps(Strategy product) {
            CurrentProduct = product;
            // ToList runs the filter once, so Any and OrderBy below do not enumerate the
            // components again.
            var components = product.Components.Where(VersionUtils.IsTradingApp).ToList();
            // Clearing happens before the empty check, so a product with no trading apps leaves an
            // empty list rather than the previous product's apps.
            _tradingApps.Clear();

            if (!components.Any())
                return;

            // Sorting uses the raw component name, not the shortened label shown in the list.
            var orderedList = components.OrderBy(c => c.Name);
            // The initializer sets Name before DisplayName, which is the order the item's label
            // formatting needs. Using the product's ItemName as Name strips the "ItemName_" part
            // from each label.
            foreach (var item in orderedList.Select(app => new VersionTradingAppItemViewModel { Id = app.ProgId, Name = product.ItemName, DisplayName = app.Name })) {
                item.LaunchButtonClicked += AppitemLaunchButtonClicked;
                _tradingApps.Add(item);
            }
        }

        void AppitemLaunchButtonClicked(object tag) {
            if (LaunchButtonClicked != null)
                LaunchButtonClicked(CurrentProduct, tag.ToString());

            // Selecting an app also closes the list, whether or not anyone handled the launch.
            CancelCommandExecute();
        }

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name) {
            var handler = PropertyChanged;
            if (handler != null) {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion

        #region Delegates
        public delegate void OnTradingAppSelectedDelegate(Strategy product, string tag);
        #endregion
    }
}
