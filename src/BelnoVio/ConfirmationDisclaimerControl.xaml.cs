namespace BelnoVio
{
    /// <summary>
    /// Interaction logic for ConfirmationDisclaimerControl.xaml
    /// </summary>
    public partial class ConfirmationDisclaimerControl : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Has no code-behind events; its buttons raise nothing to the owner.
        /// </summary>
        public ConfirmationDisclaimerControl()
        {
            InitializeComponent();
        }
    }
}
