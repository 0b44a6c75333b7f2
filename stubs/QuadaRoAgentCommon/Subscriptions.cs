// Stand-in for the maker's QuadaRoAgentCommon data contracts, which no registry serves: only the
// members this program calls, as plain data.
using System;
using System.Collections.Generic;

namespace QuadaRoAgentCommon.datacontracts.subscriptions
{
    /// <summary>
    /// Two associations under the names the program's versions use: purchased and trial.
    /// </summary>
    public enum AssociationType
    {
        Subscription = 1,
        Subscribe = Subscription,
        Licensed = Subscription,
        PURCHASED = Subscription,
        Trial = 2,
        Activation = Trial,
        TRIAL = Trial
    }

    public enum VersionStatus
    {
        DO_NOT_USE,
        PendingUpdateInstall,
        InstallItemDownloaded,
        InstallItemDownloading,
        Running,
        InstallItemError
    }

    /// <summary>
    /// One part of a strategy's package; a trading app is one of them.
    /// </summary>
    public class StrategyComponent
    {
        public string Name { get; set; }
        public int ProgId;
    }

    /// <summary>
    /// One version of a subscribed product. Builds holds the minimum build first and the newest
    /// build last.
    /// </summary>
    public class Strategy
    {
        public string ItemName;
        public int StrategyID;
        public string Number;
        public VersionStatus StatusValue;
        public DateTime Expiration;
        public AssociationType Association;
        public DateTime TrialFinalization;
        public List<string> Builds = new List<string>();
        public int MinorVersion;
        public List<StrategyComponent> Components = new List<StrategyComponent>();
    }

    /// <summary>
    /// A subscribed product with its versions, oldest first.
    /// </summary>
    public class Item
    {
        public List<Strategy> Versions = new List<Strategy>();
    }
}
