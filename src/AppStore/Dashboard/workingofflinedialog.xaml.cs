/*
 * Shows the working-offline notice with a detail message that depends on the installed partner.
 * The control binds to itself. When Loaded fires, the handler reads the partner and sets
 * WorkingOfflineDetailMessage from the matching resource string. The setter raises PropertyChanged
 * so the bound text updates.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using BelnoVio.Utils;

namespace AppStore.Dashboard
{
    /// <summary>
    /// Interaction logic for WorkingOfflineDialog.xaml
    /// </summary>
    [SuppressMessage("Microsoft.ReliabilityRules.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "LayoutRoot")]
    public partial class WorkingOfflineDialog : UserControl, INotifyPropertyChanged
    {
        private string _offlineMessage;

        public string WorkingOfflineDetailMessage
        {
            get => _offlineMessage;
            set
            {
                // Setting the same string again raises no notification. For example, a second
                // Loaded event with an unchanged partner causes no rebinding.
                if (value == _offlineMessage) return;
                _offlineMessage = value;
                NotifyPropertyChanged("WorkingOfflineDetailMessage");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public WorkingOfflineDialog()
        {
            InitializeComponent();

            DataContext = this;

            // The message is chosen on Loaded rather than here. Loaded can fire again when the
            // control is re-added to the visual tree, and each time the partner is read again.
            Loaded += WorkingOfflineDialog_Loaded;
        }

        void WorkingOfflineDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // Each known partner maps to its own resource string. Any other value falls back to
            // the generic WorkingOfflineDetailMessage resource.
            switch (GeneralUtils.PartnerInstalled)
            {
                case GeneralUtils.Partner.IXVIREL:
                    WorkingOfflineDetailMessage = BelnoVio.Properties.Resources.WorkingOfflineDetailMessageIxvirel;
                    break;
                case GeneralUtils.Partner.TALDENIX:
                    WorkingOfflineDetailMessage = BelnoVio.Properties.Resources.WorkingOfflineDetailMessageTaldenix;
                    break;
                case GeneralUtils.Partner.APEX:
                    WorkingOfflineDetailMessage = BelnoVio.Properties.Resources.WorkingOfflineDetailMessageApex;
                    break;
                case GeneralUtils.Partner.GALAXY:
                    WorkingOfflineDetailMessage = BelnoVio.Properties.Resources.WorkingOfflineDetailMessageGalaxy;
                    break;
                default:
                    WorkingOfflineDetailMessage = BelnoVio.Properties.Resources.WorkingOfflineDetailMessage;
                    break;
            }
        }

        protected void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
