/*
 * A status bar control whose only logic raises OnClickDetails when its hyperlink is clicked;
 * AgentUI listens and opens the status dialog for the stored message.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace BelnoVio
{
    public partial class StatusBarControl : UserControl
    {
        public delegate void ClickDetails();
        public event ClickDetails OnClickDetails;

        public StatusBarControl()
        {
            InitializeComponent();
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            if (OnClickDetails != null)
                OnClickDetails();
        }
    }
}
