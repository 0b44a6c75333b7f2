/*
 * Builds the list of trading app entries for one product and passes a launch from any entry
 * upward. SetTradingApps stores the product, filters its components, and creates one
 * TradingAppsViewModelItem per app, each wired to AppitemLaunchButtonClicked. That handler raises
 * LaunchButtonClicked with the stored product and the entry's tag, then raises CancelButtonClicked
 * through the cancel path.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using AppStore.Dashboard;
using BelnoVio.Model;
using QuadaRoAgentCommon.commonutils.subscriptions;
using System.Runtime.InteropServices;
using QuadaRoAgentCommon.datacontracts.subscriptions;
using Strategy = QuadaRoAgentCommon.datacontracts.subscriptions.Strategy;

namespace BelnoVio.ViewModels
{
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
    public class TradingAppsViewModel : INotifyPropertyChanged
    {
        private const int ItemNameMaxLength = 40;

        private bool _bottomLineVisible;
        private ObservableCollection<TradingAppsViewModelItem> _tradingApps;

        public delegate void OnTradingAppSelectedDelegate(Strategy product, string tag);
        public event AppStore.Dashboard.Dashboard.VersionCloseDelegate CancelButtonClicked;
        public event OnTradingAppSelectedDelegate LaunchButtonClicked;

        /// <summary>
        /// Set by SetTradingApps and read when an entry launches, so a launch reports the product
        /// from the latest SetTradingApps call.
        /// </summary>
        private Strategy CurrentProduct { get; set; }

        public bool BottomLineVisible
        {
            get { return _bottomLineVisible; }
            set { _bottomLineVisible = value; OnPropertyChanged("BottomLineVisible"); }
        }

        public ObservableCollection<TradingAppsViewModelItem> TradingApps
        {
            get { return _tradingApps; }
            set { _tradingApps = value; OnPropertyChanged("TradingApps"); }
        }

        public TradingAppsViewModel()
        {
            TradingApps = new ObservableCollection<TradingAppsViewModelItem>();
            CreateCancelCommand();
        }


        public ICommand CancelCommand { get; internal set; }
        private bool CanExecuteCancelCommand()
        {
            return true;
        }

        private void CreateCancelCommand()
        {
            CancelCommand = new RelayCommand(param => CancelCommandExecute(),
                param => CanExecuteCancelCommand());
        }

        public void CancelCommandExecute()
        {
            if (CancelButtonClicked != null)
            {
                CancelButtonClicked();
            }
        }

        public void SetTradingApps(Strategy product)
        {
            CurrentProduct = product;
            var tradingApps = product.Components.Where(VersionUtils.IsTradingApp).ToList();
            // The backing field is cleared in place rather than replaced, so the bound collection
            // instance stays the same and no TradingApps change notification is raised.
            _tradingApps.Clear();

            if (!tradingApps.Any())
            {
                // Returns before BottomLineVisible is recomputed, so for a product with no trading
                // apps that flag keeps its previous value.
                return;
            }

            var sortedApps = tradingApps.OrderBy(c => c.Name);
            // Name is assigned before DisplayName because the DisplayName setter strips the
            // product name using Name. Select is lazy, so each item is created only as the loop
            // reaches it.
            foreach (var ta in sortedApps.Select(app => new TradingAppsViewModelItem
            {
                Id = app.ProgId,
                Name = product.ItemName,
                DisplayName = app.Name,
                IsNotFirst = false
            }))
            {
                ta.LaunchButtonClicked += AppitemLaunchButtonClicked;
                // Only the first entry added gets false; with three apps the flags are false,
                // true, true.
                ta.IsNotFirst = !_tradingApps.Count.Equals(0);
                _tradingApps.Add(ta);
            }

            // True for zero or one entry and false for two or more.
            BottomLineVisible = _tradingApps.Count.Equals(0) || _tradingApps.Count.Equals(1);
        }

        private void AppitemLaunchButtonClicked(object tag)
        {
            if (LaunchButtonClicked != null)
            {
                // The tag is the entry's Id, converted to its decimal string.
                LaunchButtonClicked(CurrentProduct, tag.ToString());
            }
            // Runs after the launch handler, so the cancel event follows every launch even when no
            // launch handler is attached.
            CancelCommandExecute();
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
