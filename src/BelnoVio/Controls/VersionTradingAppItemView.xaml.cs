namespace BelnoVio.Controls
{
    /// <summary>
    /// Interaction logic for VersionTradingAppItemView.xaml
    /// </summary>
    public partial class VersionTradingAppItemView
    {
        /// <summary>
        /// Loads the version label and play image defined in the markup.
        /// </summary>
        public VersionTradingAppItemView()
        {
            InitializeComponent();
        }
    }
}
