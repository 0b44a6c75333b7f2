/*
 * Disclaimer panel that turns its two button clicks into parameterless OnAgree and OnDoNotAgree
 * events for whatever control hosts it.
 */
namespace BelnoVio
{
    /// <summary>
    /// Interaction logic for AutomationDisclaimerControl.xaml
    /// </summary>
    public partial class AutomationDisclaimerControl : System.Windows.Controls.UserControl
    {
        //Define events
        public event AgreeEvent OnAgree;
        public event DoNotAgreeEvent OnDoNotAgree;
        public delegate void AgreeEvent();
        public delegate void DoNotAgreeEvent();

        public AutomationDisclaimerControl()
        {
            InitializeComponent();
        }

        private void iagreeButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Raising is skipped when no handler is attached, so the click then does nothing.
            if (OnAgree != null)
            {
                OnAgree();
            }
        }
        private void idonotagreeButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Same guard as the agree button; subscribers decide what declining means.
            if (OnDoNotAgree != null)
            {
                OnDoNotAgree();
            }
        }
    }
}
