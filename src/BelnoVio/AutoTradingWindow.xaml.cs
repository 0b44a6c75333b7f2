/*
 * Window that lets the user choose between testing and trading, records the choice in Selection
 * and then closes. Test closes at once. Trade only plays the settings control's OnCheckedAuto
 * storyboard; the window closes with Trade when that control raises its OK event, while its cancel
 * event plays this window's OnTradeCancel storyboard instead. The owner reads and writes account
 * names and checkbox states through the embedded settings control.
 */
namespace BelnoVio
{
    using System.Windows;
    using System.Windows.Media.Animation;
    using QuadaRoAgentCommon;

    /// <summary>
    /// Interaction logic for AutoTradingWindow.xaml
    /// </summary>
    public partial class AutoTradingWindow : Window
    {
        /// <summary>
        /// Keeps its default value if the window is closed by any route other than the test button
        /// or the settings control's OK event.
        /// </summary>
        public TestOrTradeUI.UIOption Selection { get; set; }

        public AutoTradingWindow()
        {
            InitializeComponent();

            this.autoTradingSettingsControl.OnTradeOk += this.OnTradeOkHandler;
            this.autoTradingSettingsControl.OnTradeCancel += this.OnTradeCancelHandler;
        }

        public void AddAccount(string accountName)
        {
            this.autoTradingSettingsControl.accountComboBox.Items.Add(accountName);
        }

        /// <summary>
        /// Selects the account added under this name; a name that was never added leaves nothing
        /// selected.
        /// </summary>
        public void SelectAccount(string accountName)
        {
            this.autoTradingSettingsControl.accountComboBox.SelectedItem = accountName;
        }

        public string GetSelectedAccount()
        {
            return (string)this.autoTradingSettingsControl.accountComboBox.SelectedValue;
        }

        public bool GetConfirmation()
        {
            // An indeterminate checkbox (null IsChecked) counts as confirmed, so this returns true
            // unless the box is explicitly unchecked.
            if (!(this.autoTradingSettingsControl.displayCheck.IsChecked.HasValue))
            {
                return true;
            }
            else
            {
                return this.autoTradingSettingsControl.displayCheck.IsChecked.Value;
            }
        }

        public bool GetDoNotDisplayAgain()
        {
            return this.donotdisplayCheck.IsChecked.Value;
        }

        private void testButton_Click(object sender, RoutedEventArgs e)
        {
            this.Selection = TestOrTradeUI.UIOption.Test;
            Close();
        }
        private void tradeButton_Click(object sender, RoutedEventArgs e)
        {
            this.autoTradingSettingsControl.BeginStoryboard((Storyboard)this.autoTradingSettingsControl.FindResource("OnCheckedAuto"));
        }

        public void OnTradeOkHandler()
        {
            this.Selection = TestOrTradeUI.UIOption.Trade;
            Close();
        }
        public void OnTradeCancelHandler()
        {
            this.BeginStoryboard((Storyboard)this.FindResource("OnTradeCancel"));
        }
    }
}
