/*
 * Builds the updates tile from its XAML, then switches its three launch grids to the reduced
 * layout once InitializeComponent has created them.
 */
using System.Windows;
using System.Windows.Controls;
using AppStore.Dashboard.Controls;
using BelnoVio.ViewModels;

namespace AppStore.Dashboard.Controls
{
	public partial class DashboardUpdatesItem : UserControl
	{
		public DashboardUpdatesItem()
		{
			InitializeComponent();
			SubscriptionLaunchGrid.ReducedLayout = true;
			TrialLaunchGrid.ReducedLayout = true;
			TrialSubscLaunchGrid.ReducedLayout = true;
		}

	}

}
