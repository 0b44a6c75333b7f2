/*
 * A launch button with a selection button beside it. ReducedLayout swaps both buttons' styles from
 * this control's resources, and hovering the selection button reports the control's origin in
 * window coordinates to DashboardEventManager.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using BelnoVio.Model;

namespace AppStore.Dashboard.Controls
{
	public partial class ProductLaunchSelectionButton : UserControl
	{
		#region Properties

		private bool _reducedLayout;
		public bool ReducedLayout
		{
			get { return _reducedLayout; }
			set
			{
				_reducedLayout = value;
				if (value)
				{
					SubscriptionButton.Style = (Style)Resources["LaunchButtonReducedStyle"];
					SelectionButton.Style = (Style)Resources["LaunchButtonReducedSelectionStyle"];
					// Reduced layout hides the selection button, and switching back does not make
					// it visible again.
					SelectionButton.Visibility = Visibility.Hidden;
				}
				else
				{
					SubscriptionButton.Style = (Style)Resources["LaunchButtonStyle"];
					SelectionButton.Style = (Style)Resources["LaunchButtonSelectionStyle"];
				}
			}
		}

		private bool _displayRemoveProduct;
		public bool DisplayRemoveProduct
		{
			get { return _displayRemoveProduct; }
			set
			{
				_displayRemoveProduct = value;
			}
		}

		#endregion

		#region Constructors

		public ProductLaunchSelectionButton()
		{
			InitializeComponent();
			
		}
		#endregion

		#region Events

		private void SubscriptionPopup_OnOpened(object sender, EventArgs e)
		{
			var popup = (Popup) sender;
			// Moves focus into the popup as soon as it opens.
			popup.Focus();
		}

		private void SubscriptionPopup_OnMouseMove(object sender, MouseEventArgs e)
		{
		}

		#endregion

		private void SelectionButton_OnMouseEnter(object sender, MouseEventArgs e)
		{
			Window window = Window.GetWindow(this);
			var screenpos = e.GetPosition(window);
			var pos = e.GetPosition(this);
			// The two positions differ by the control's offset: a mouse at (300,120) in the window
			// and (10,5) in the control gives (290,115).
			var popupAlignment= new Point(screenpos.X - pos.X, screenpos.Y - pos.Y);

			// Nothing is raised when no handler is attached.
			if (DashboardEventManager.LaunchPointClicked != null)
			{
				DashboardEventManager.LaunchPointClicked(popupAlignment);
			}
		}
	}
}
