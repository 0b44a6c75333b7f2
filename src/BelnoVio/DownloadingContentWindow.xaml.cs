/*
 * A user control with no code of its own beyond loading its markup in the constructor.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace BelnoVio
{
    /// <summary>
    /// Interaction logic for DownloadingContentWindow.xaml
    /// </summary>
    public partial class DownloadingContentWindow : UserControl
    {   
        public DownloadingContentWindow()
        {
            InitializeComponent();
        }
    }
}
