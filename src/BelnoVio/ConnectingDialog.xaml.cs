/*
 * A connecting panel that serves as its own binding source and exposes IsIndeterminable, which
 * follows whether the control is visible. The setter raises PropertyChanged only when the value
 * actually changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.ComponentModel;

namespace BelnoVio
{
    public partial class ConnectingDialog : UserControl, INotifyPropertyChanged
    {
        private bool _isIndeterminable;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsIndeterminable
        {
            get { return _isIndeterminable; }
            set
            {
                if (value != _isIndeterminable)
                {
                    _isIndeterminable = value;
                    NotifyPropertyChanged("IsIndeterminable");
                }
            }
        }

        public ConnectingDialog()
		{
            InitializeComponent();
            // Lets markup bindings resolve IsIndeterminable against this control itself.
            this.DataContext = this;
		}

        protected void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // IsVisibleChanged carries a bool, so the property is true exactly while the control
            // is visible.
            IsIndeterminable = (bool)e.NewValue;
        }
    }
}
