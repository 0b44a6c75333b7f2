using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using BelnoVio.ViewModels;

namespace BelnoVio.SampleData
{
    /// <summary>
    /// Sample Data
    /// </summary>
    /// <remarks>
    /// This lets you quickly create sample data for use when creating views
    /// </remarks>
    public class LocalDataContext
    {
        /// <summary>
        /// List of Pending Items
        /// </summary>
        /// <value>Pending Items</value>
        public List<VersionUpdateItemViewModel> PendingItems
        {
            get;
            set;
        }

        /// <summary>
        /// List of Trading Apps
        /// </summary>
        /// <value>Trading Apps</value>
        public List<TradingAppsViewModelItem> TradingApps
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the LocalDataContext class
        /// </summary>
        public LocalDataContext()
        {
            // One pending row gives the designer a record to lay out; it has no WorkspaceTag, so
            // SetProductLaunch must not be called on it.
            PendingItems = new List<VersionUpdateItemViewModel>();
            PendingItems.Add(new VersionUpdateItemViewModel
            {
                ProductName = "Sample Product (Version 3)",
                IsPendingUpdate = true
            });


            TradingApps = new List<TradingAppsViewModelItem>();
            TradingApps.Add(new TradingAppsViewModelItem
            {
                Name = "Trading App Test",
                Id=122
            });
        }


    }
}
