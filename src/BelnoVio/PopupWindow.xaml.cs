/*
 * A download popup window. Double-clicking its content raises OnClick, which AgentUI handles by
 * showing the dashboard. Each visibility change starts or stops the window's load storyboard, so
 * it runs only while the window is visible.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace BelnoVio
{
    /// <summary>
    /// Interaction logic for PopupWindow.xaml
    /// </summary>
    public partial class PopupWindow : Window
    {
        public delegate void Click();
        public event Click OnClick;

        public PopupWindow()
        {
            InitializeComponent();
        }

        private void downloadingContentWindow_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (OnClick != null)
                OnClick();
        }

        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.IsVisible)
                OnLoad_BeginStoryboard.Storyboard.Begin();
            else
                OnLoad_BeginStoryboard.Storyboard.Stop();
        }
    }
}
