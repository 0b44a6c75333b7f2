namespace BelnoVio.Controls
{
    /// <summary>
    /// Interaction logic for ProductLaunchButtonView.xaml
    /// </summary>
    public partial class ProductLaunchButtonView
    {
        /// <summary>
        /// Loads the launch, trial, subscribe and requirement grids from the markup.
        /// </summary>
        public ProductLaunchButtonView()
        {
            this.InitializeComponent();
        }
    }
}
