/*
 * Hosts a user control whose constructor only loads its XAML layout, with no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace BelnoVio.Controls
{
    public partial class VersionUpdateItemView : UserControl
    {
        public VersionUpdateItemView()
        {
            // Required to initialize variables
            InitializeComponent();
        }
    }

}
