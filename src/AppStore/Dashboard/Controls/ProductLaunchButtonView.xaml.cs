/*
 * Code-behind for a control that shows a product's launch buttons. It takes a
 * ProductLaunchButtonViewModel as its binding source and passes two layout switches on to the two
 * launch elements defined in its markup, so both elements always share the same mode.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using BelnoVio.ViewModels;

namespace AppStore.Dashboard.Controls
{
    /// <summary>
    /// Interaction logic for ProductLaunchButtonView.xaml
    /// </summary>
    [SuppressMessage("Microsoft.ReliabilityRules.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "LayoutRoot")]
    public partial class ProductLaunchButtonView : UserControl
    {
        public ProductLaunchButtonView()
        {
            InitializeComponent();
        }

        public void SetDataContext(ProductLaunchButtonViewModel vm)
        {
            DataContext = vm;
        }

        /// <summary>
        /// Write-only property: the value is not stored here and cannot be read back. Each set
        /// pushes the same flag to both TrialLaunch and SubscriptionLaunch.
        /// </summary>
        public bool ReducedLayout
        {
            set
            {
                TrialLaunch.ReducedLayout = value;
                SubscriptionLaunch.ReducedLayout = value;
            }
        }
        public bool DisplayRemoveProduct
        {
            set
            {
                TrialLaunch.DisplayRemoveProduct = value;
                SubscriptionLaunch.DisplayRemoveProduct = value;
            }
        }
    }
}
