/*
 * An upgrading panel built like the connecting one: it is its own data context, and
 * IsIndeterminable tracks its visibility. PropertyChanged is raised only on a real change, so
 * setting an equal value triggers no binding update.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.ComponentModel;

namespace BelnoVio
{
    public partial class UpgradingDialog : UserControl, INotifyPropertyChanged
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

        public UpgradingDialog()
        {
            InitializeComponent();
            // Bindings in the markup resolve against this instance's own properties.
            this.DataContext = this;            
        }

        protected void NotifyPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName)); 
            }
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Copies the new IsVisible value, so the flag turns false as soon as the panel is
            // hidden.
            IsIndeterminable = (bool)e.NewValue;
        }
    }
}
