/*
 * Shows one product tile on the dashboard and keeps its display state in properties that raise
 * PropertyChanged, with the control itself as the binding source. The context constructor builds
 * the XAML, gives the same ProductLaunchButtonViewModel to all four launch grids, then calls
 * UpdateUi. UpdateUi sets that view model's trial, trial-subscribe, subscription and partner flags
 * from the context and the installed partner. SetVisible separately picks which status panel shows
 * from the association, status and trial days left, and an installed partner overrides that
 * choice. ReducedLayout restyles the container, grids and texts; it and ForceSubscribeOnly change
 * what later UpdateUi calls write to TrialDetail.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using QuadaRoAgentCommon.datacontracts.subscriptions;

using QuadaRoAgentCommon.commonutils.subscriptions;
using BelnoVio;
using BelnoVio.Utils;
using Utils = BelnoVio.Utils;
using Properties = BelnoVio.Properties;
using GeneralUtils = BelnoVio.Utils.GeneralUtils;
using Button = System.Windows.Controls.Button;
using MessageBox = System.Windows.MessageBox;
using ProgressBar = System.Windows.Controls.ProgressBar;
using QuadaRoNetworkLibrary;
using System.ComponentModel;
using BelnoVio.ViewModels;
using BelnoVio.Model;
using System.Windows.Input;

namespace AppStore.Dashboard.Controls
{
	public partial class DashboardItem : UserControl , INotifyPropertyChanged
	{
		#region ProductLaunchSchema
		/// <summary>
		/// Set only by ForceSubscribeOnly; once true, UpdateUi writes the trial text even in the
		/// reduced layout.
		/// </summary>
		private bool _IsExpiringTrialSchema = false;
		private ProductLaunchButtonViewModel _productLaunchViewModel;

		public ProductLaunchButtonViewModel ProductLaunchViewModel
		{
			// Created on first read and kept, so later reads return the same instance until the
			// setter replaces it.
			get { return _productLaunchViewModel ?? (_productLaunchViewModel = new ProductLaunchButtonViewModel()); }
            set { _productLaunchViewModel = value; }
        }
		#endregion

		#region Events

		/// <summary>
		/// Passes whatever SeoFriendlyProductName holds to the product page call, which is null if
		/// it was never set.
		/// </summary>
		private void ProductDetailClick(object sender, RoutedEventArgs e)
		{
			AgentUI.ShowProductPage(SeoFriendlyProductName);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Moves a tile in trial state to trial-subscribe state. If IsTrial is already false the
		/// flags stay as they are, but the flag set above still makes later UpdateUi calls write
		/// the trial text in reduced layout.
		/// </summary>
		public void ForceSubscribeOnly()
		{
			_IsExpiringTrialSchema = true;
			if (ProductLaunchViewModel.IsTrial)
			{
				ProductLaunchViewModel.IsTrial = false;
                ProductLaunchViewModel.IsTrialSubscribe = true;
            }
		}

		private bool _displayRemoveProduct;
		/// <summary>
		/// Forwards the value to all four launch grids; the field only backs the getter.
		/// </summary>
		public bool DisplayRemoveProduct
		{
			get { return _displayRemoveProduct; }
			set 
			{ 
				_displayRemoveProduct = value;
				SubscriptionLaunchGrid.DisplayRemoveProduct = value;
				TrialLaunchGrid.DisplayRemoveProduct = value;
				TrialSubscLaunchGrid.DisplayRemoveProduct = value;
				PartnerLaunchGrid.DisplayRemoveProduct = value;
			}
		}
		#endregion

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
					LayoutRoot.Style = (Style)Resources["DashboardItemReducedContainerStyle"];

					SubscriptionLaunchGrid.ReducedLayout = true;
					SubscriptionLaunchGrid.Style = (Style)Resources["LaunchControlReducedButtonStyle"];

					TrialLaunchGrid.ReducedLayout = true;
					TrialLaunchGrid.Style = (Style)Resources["LaunchControlReducedButtonStyle"];

					TrialSubscLaunchGrid.ReducedLayout = true;
					TrialSubscLaunchGrid.Style = (Style)Resources["LaunchControlReducedButtonStyle"];

					ProductTextSubscription.Style = (Style)Resources["ProductTextHeaderReducedStyle"];
					ProductTextSubscriptionVersion.Style = (Style)Resources["ProductTextVersionReducedStyle"];
					ProductTextTrial.Style = (Style)Resources["ProductTextHeaderReducedStyle"];
					ProductTextTrialVersion.Style = (Style)Resources["ProductTextVersionReducedStyle"];
					ProductTextTrialSubsc.Style = (Style)Resources["ProductTextHeaderReducedStyle"];
					ProductTextTrialSubscVersion.Style = (Style)Resources["ProductTextVersionReducedStyle"];

					PartnerLaunchGrid.ReducedLayout = true;
					PartnerLaunchGrid.Style = (Style)Resources["LaunchControlReducedButtonStyle"];
					ProductTextPartnerSubscVersion.Style= (Style)Resources["ProductTextVersionReducedStyle"];

					// Reduced layout clears the trial text. Switching back does not restore it;
					// only a later UpdateUi call writes it again, and only when ReducedLayout is
					// false or ForceSubscribeOnly has run.
					TrialDetail = "";
				}
				else
				{
					LayoutRoot.Style = (Style)Resources["DashboardItemContainerStyle"];

					SubscriptionLaunchGrid.ReducedLayout = false;
					SubscriptionLaunchGrid.Style = (Style)Resources["LaunchControlButtonStyle"];

					TrialLaunchGrid.ReducedLayout = false;
					TrialLaunchGrid.Style = (Style)Resources["LaunchControlButtonStyle"];

					TrialSubscLaunchGrid.ReducedLayout = false;
					TrialSubscLaunchGrid.Style = (Style)Resources["LaunchControlButtonStyle"];

					ProductTextSubscription.Style = (Style)Resources["ProductTextHeaderStyle"];
					ProductTextSubscriptionVersion.Style = (Style)Resources["ProductTextVersionStyle"];
					ProductTextTrial.Style = (Style)Resources["ProductTextHeaderStyle"];
					ProductTextTrialVersion.Style = (Style)Resources["ProductTextVersionStyle"];
					ProductTextTrialSubsc.Style = (Style)Resources["ProductTextHeaderStyle"];
					ProductTextTrialSubscVersion.Style = (Style)Resources["ProductTextVersionStyle"];
					
					PartnerLaunchGrid.ReducedLayout = false;
					// In full layout the partner grid gets its own style, while in reduced layout
					// all four grids share one style.
					PartnerLaunchGrid.Style = (Style)Resources["PartnerLaunchControlButtonStyle"];
                    ProductTextPartnerSubscVersion.Style = (Style)Resources["ProductTextVersionStyle"];
                }
				NotifyPropertyChanged("ReducedLayout");
			}
		}

		private bool _showBottomLine;
		public bool ShowBottomLine
		{
			get { return _showBottomLine; }
			set
			{
				_showBottomLine = value;
				NotifyPropertyChanged("ShowBottomLine");
			}
		}

		private string _productName;
		public string ProductName
		{
			get { return _productName; }
			set
			{
				_productName = value;
				NotifyPropertyChanged("ProductName");
			}
		}

		private string _seoFriendlyProductName;
		/// <summary>
		/// Has no change notification, so a binding that has already read it does not see later
		/// assignments.
		/// </summary>
		public string SeoFriendlyProductName
		{
			get { return _seoFriendlyProductName; }
			set { _seoFriendlyProductName = value; }
		}

		private string _productTooltip;
		public string ProductTooltip
		{
			get { return _productTooltip; }
			set
			{
				_productTooltip = value;
				NotifyPropertyChanged("ProductTooltip");
			}
		}

		private string _productVersion;
		public string ProductVersion
		{
			get { return _productVersion; }
			set
			{
				_productVersion = value;
				NotifyPropertyChanged("ProductVersion");
			}
		}

        /// <summary>
        /// Like the other Visibility fields below, this starts as Visible, the enum's zero value,
        /// until its setter runs.
        /// </summary>
        private Visibility _autoInstallVisible;
        public Visibility AutoInstallVisible
        {
            get { return _autoInstallVisible; }
            set
            {
                _autoInstallVisible = value;
                NotifyPropertyChanged("AutoInstallVisible");
            }
        }

		private string _trialDetail;
        public string TrialDetail
        {
            get { return _trialDetail; }
            set
            {
                _trialDetail = value;
                NotifyPropertyChanged("TrialDetail");
            }
        }

		private Visibility _downloadingVisible;
		public Visibility DownloadingVisible
		{
			get { return _downloadingVisible; }
			set
			{
				_downloadingVisible = value;
				NotifyPropertyChanged("DownloadingVisible");
			}
		}

		private Visibility _subscriptionVisible;
		public Visibility SubscriptionVisible
		{
			get { return _subscriptionVisible; }
			set
			{
				_subscriptionVisible = value;
				NotifyPropertyChanged("SubscriptionVisible");
			}
		}

		private Visibility _trialSubscribeVisible;
		public Visibility TrialSubscribeVisible
		{
			get { return _trialSubscribeVisible; }
			set
			{
				_trialSubscribeVisible = value;
				NotifyPropertyChanged("TrialSubscribeVisible");
			}
		}

		private Visibility _trialVisible;
		public Visibility TrialVisible
		{
			get { return _trialVisible; }
			set
			{
				_trialVisible = value;
				NotifyPropertyChanged("TrialVisible");
			}
		}

		private Visibility _partnerVisible;
		public Visibility PartnerVisible
		{
			get { return _partnerVisible; }
			set
			{
				_partnerVisible = value;
				NotifyPropertyChanged("PartnerVisible");
			}
		}

		private string _AutomaticProvided;
		public string AutomaticProvided
		{
			get { return _AutomaticProvided; }
			set
			{
				_AutomaticProvided = value;
				NotifyPropertyChanged("AutomaticProvided");
			}
		}

		public delegate void ItemClicked(Object tag);

		public event ItemClicked OnItemClicked;
		#endregion

		/// <summary>
		/// Set only by the context constructor; it stays null for an item built with the
		/// parameterless constructor.
		/// </summary>
		public readonly StrategyDashboardItemContext Context;

		#region SEO
		/// <summary>
		/// Read once by the static constructor and shared by every item; UpdateUi passes it to
		/// UpdateMinBuild.
		/// </summary>
		static string currentConfiguration;

		static DashboardItem()
		{
			currentConfiguration = QuadaRoNetworkLibrary.GeneralUtils.GetActiveConfigurationFull();
		}

		/// <summary>
		/// Does not call InitializeComponent, so the named child elements stay null. Setters that
		/// touch them, such as ReducedLayout and DisplayRemoveProduct, need an instance built with
		/// the context constructor. Reading ProductLaunchViewModel in the null check already
		/// creates the view model through its lazy getter.
		/// </summary>
		public DashboardItem()
		{
			if (ProductLaunchViewModel == null)
            {
                ProductLaunchViewModel = new ProductLaunchButtonViewModel();
            }
		}

		public DashboardItem(StrategyDashboardItemContext context)
		{
			// Makes bindings in the XAML resolve against this control's own properties.
			DataContext = this;
			Context = context;
			InitializeComponent();

			// The grids exist only after InitializeComponent. All four receive the same view model
			// instance, so a flag that UpdateUi sets on it is the one each grid was given.
			SubscriptionLaunchGrid.SetDataContext(ProductLaunchViewModel);
			TrialLaunchGrid.SetDataContext(ProductLaunchViewModel);
			TrialSubscLaunchGrid.SetDataContext(ProductLaunchViewModel);
			PartnerLaunchGrid.SetDataContext(ProductLaunchViewModel);

            UpdateUi(context);
		}

		/// <summary>
		/// Starts with every panel hidden, so each call decides visibility from scratch.
		/// </summary>
		public void SetVisible(AssociationType association, BelnoVio.Interactions.Status sts, int trialDaysLeft = -1, string downloadsts = "")
		{
			DownloadingVisible = Visibility.Hidden;
			TrialVisible = Visibility.Hidden;
			TrialSubscribeVisible = Visibility.Hidden;
			SubscriptionVisible = Visibility.Hidden;
			PartnerVisible = Visibility.Hidden;

			// A downloading item shows only the download panel and returns before the partner
			// switch runs.
			if (sts.Equals(BelnoVio.Interactions.Status.Downloading))
			{
				DownloadingVisible = Visibility.Visible;
				ProductLaunchViewModel.UpdateOpacity();
				return;
			}

			else if (association.Equals(AssociationType.Trial))
			{
				// trialDaysLeft defaults to -1, which shows the plain trial panel. Any value of 0
				// or more shows trial-subscribe, so passing 0 for a trial ending today gives
				// trial-subscribe.
				if (trialDaysLeft < 0 )
				{
					TrialVisible = Visibility.Visible;
				}
				else
				{
					TrialSubscribeVisible = Visibility.Visible;
				}
			}
			if (association.Equals(AssociationType.Subscription))
				SubscriptionVisible = Visibility.Visible;

			// An installed partner hides the trial and subscription panels and shows the partner
			// panel with that partner's auto-install text. With no partner, the default makes all
			// three non-partner panels visible, whatever the association chose above.
			switch (Utils.GeneralUtils.PartnerInstalled)
			{
				case GeneralUtils.Partner.IXVIREL:
					TrialVisible = Visibility.Hidden;
					TrialSubscribeVisible = Visibility.Hidden;
					SubscriptionVisible = Visibility.Hidden;
					PartnerVisible = Visibility.Visible;
					AutomaticProvided = Properties.Resources.AutoInstallProductIxvirel;
					break;
				case GeneralUtils.Partner.TALDENIX:
					TrialVisible = Visibility.Hidden;
					TrialSubscribeVisible = Visibility.Hidden;
					SubscriptionVisible = Visibility.Hidden;
					PartnerVisible = Visibility.Visible;
					AutomaticProvided = Properties.Resources.AutoInstallProductTaldenix;
					break;
				case GeneralUtils.Partner.APEX:
					TrialVisible = Visibility.Hidden;
					TrialSubscribeVisible = Visibility.Hidden;
					SubscriptionVisible = Visibility.Hidden;
					PartnerVisible = Visibility.Visible;
					AutomaticProvided = Properties.Resources.AutoInstallProductApex;
					break;
				case GeneralUtils.Partner.GALAXY:
					TrialVisible = Visibility.Hidden;
					TrialSubscribeVisible = Visibility.Hidden;
					SubscriptionVisible = Visibility.Hidden;
					PartnerVisible = Visibility.Visible;
					AutomaticProvided = Properties.Resources.AutoInstallProductGalaxy;
					break;
				default:
                    TrialVisible = Visibility.Visible;
                    TrialSubscribeVisible = Visibility.Visible;
                    SubscriptionVisible = Visibility.Visible;
                    PartnerVisible = Visibility.Hidden;
                    AutomaticProvided = Properties.Resources.AutoInstallProduct;
                    break;
			}
			ProductLaunchViewModel.UpdateOpacity();
		}

		//Changes Display for each Brand
		public void UpdateUi(StrategyDashboardItemContext context)
		{
			// Re-enables launching and hides the auto-install label before the association decides
			// again.
			ProductLaunchViewModel.IsEnabled = true;

			AutoInstallVisible = Visibility.Hidden;
			if (context.Association == AssociationType.Trial)
			{
				// Only the date parts are compared, so the time of day does not matter. A trial
				// ending tomorrow gives 1 day; one that ended yesterday gives -1.
				TimeSpan diffdate = context.TrialFinalization.Date.Subtract(DateTime.Now.Date);
				
				if (diffdate.Days > 0)
				{
					// The trial text is written only in full layout or after ForceSubscribeOnly;
					// otherwise TrialDetail keeps its previous value.
					if (!ReducedLayout || _IsExpiringTrialSchema)
					{
						// For 1 day the single-day text is used; for 5 days, for example, the
						// multiple-days text is formatted with 5.
						TrialDetail = string.Format(diffdate.Days == 1 ? Properties.Resources.TrialEndsOneDay : Properties.Resources.TrialEndsinMultipleDays, diffdate.Days);
					}
					ProductLaunchViewModel.IsTrial = true;
				}
				else if (diffdate.Days == 0)
				{
					if (!ReducedLayout || _IsExpiringTrialSchema)
					{
						TrialDetail = Properties.Resources.TrialEndsToday;
					}

					ProductLaunchViewModel.IsTrial = true;
				}
				else
				{
					if (!ReducedLayout || _IsExpiringTrialSchema)
					{
						TrialDetail = Properties.Resources.TrialHasEnded;
					}

					// An ended trial sets the trial-subscribe flag instead of the trial flag.
					ProductLaunchViewModel.IsTrialSubscribe = true;
				}
				
				ProductLaunchViewModel.UpdateMinBuild(currentConfiguration, context.minBuild, context.maxBuildNumber);
				ProductLaunchViewModel.ViewWorkspaceEnable = context.IsViewWorkSpaceEnabled;
			}
			else if (context.Association == AssociationType.Subscription)
			{
                // The auto-install label shows only in full layout and only when MinVersion counts
                // as an auto-install product.
                if( (ReducedLayout == false) && VersionUtils.IsAutoInstallProduct(context.MinVersion))
                {
                    AutoInstallVisible = Visibility.Visible;
                }

                SubscriptionVisible = Visibility.Visible;
                ProductLaunchViewModel.IsSubscription = true;
                ProductLaunchViewModel.UpdateMinBuild(currentConfiguration, context.minBuild, context.maxBuildNumber);
                ProductLaunchViewModel.ViewWorkspaceEnable = context.IsViewWorkSpaceEnabled;
            }

			// This runs after the association branches and overwrites their flags. A partner
			// install leaves only IsPartner set, while any other value sets IsTrial,
			// IsTrialSubscribe and IsSubscription all to true. A context that is neither trial nor
			// subscription gets only this step.
			switch (Utils.GeneralUtils.PartnerInstalled)
			{
				case GeneralUtils.Partner.IXVIREL:
				case GeneralUtils.Partner.TALDENIX:
				case GeneralUtils.Partner.APEX:
				case GeneralUtils.Partner.GALAXY:
					ProductLaunchViewModel.IsTrial = false;
		            ProductLaunchViewModel.IsTrialSubscribe = false;
		            ProductLaunchViewModel.IsSubscription = false;
		            ProductLaunchViewModel.IsPartner = true;
					SubscriptionVisible = Visibility.Hidden;
					break;
				case GeneralUtils.Partner.PELRALIN:
				case GeneralUtils.Partner.TELREDOR:
				default:
					ProductLaunchViewModel.IsTrial = true;
					ProductLaunchViewModel.IsTrialSubscribe = true;
					ProductLaunchViewModel.IsSubscription = true;
		            ProductLaunchViewModel.IsPartner = false;
					SubscriptionVisible = Visibility.Visible;
					break;
			}
		}

		private bool _isIndeterminable;

		public bool IsIndeterminable
		{
			get { return _isIndeterminable; }
			set
			{
				// Unlike the other setters, this one notifies only when the value actually
				// changes.
				if (value != _isIndeterminable)
				{
					_isIndeterminable = value;

					NotifyPropertyChanged("IsIndeterminable");
				}
			}
		}

		#endregion

		#region INotifyPropertyChanged

		public event PropertyChangedEventHandler PropertyChanged;
		protected void NotifyPropertyChanged(string propertyName)
		{
			// The null check covers the case where nothing has subscribed yet.
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));

		}
		#endregion

		private void DashboardItem_OnMouseDown(object sender, MouseButtonEventArgs e)
		{
			// Any mouse press on the tile is reported to DashboardEventManager, with no item data
			// passed.
			DashboardEventManager.OnDashBoardClicked();
		}
	}
}
