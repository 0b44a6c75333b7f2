/*
 * Settings panel for automated trading that reports the user's OK or Cancel to its host through
 * two parameterless events, and listens to the agree and do-not-agree events of autoDialog, which
 * the constructor wires up. Declining in autoDialog plays the OnCancelClick storyboard and then
 * raises the same cancel event as the cancel button.
 */
namespace BelnoVio
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;

    /// <summary>
    /// Interaction logic for AutoTradingSettingsControl.xaml
    /// </summary>
    public partial class AutoTradingSettingsControl : UserControl
    {
        //Define events
        public event TradeOKEvent OnTradeOk;
        public event TradeCancelEvent OnTradeCancel;
        public delegate void TradeOKEvent();
        public delegate void TradeCancelEvent();

        public AutoTradingSettingsControl()
        {
            InitializeComponent();

            this.autoDialog.OnAgree += this.OnAgreeHandler;
            this.autoDialog.OnDoNotAgree += this.OnDoNotAgreeHandler;
        }

        private void okButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // With no subscriber attached the click has no effect, and the null check keeps the
            // invocation from throwing.
            if (OnTradeOk != null)
            {
                OnTradeOk();
            }
        }
        private void cancelButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (OnTradeCancel != null)
            {
                OnTradeCancel();
            }
        }

        public void OnAgreeHandler()
        {
        }
        public void OnDoNotAgreeHandler()
        {
            this.BeginStoryboard((Storyboard)this.FindResource("OnCancelClick"));
            if (OnTradeCancel != null)
            {
                OnTradeCancel();
            }
        }

    }
}
