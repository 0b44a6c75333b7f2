/*
 * A chain of context classes that carry what a dashboard item needs to render, where each level
 * adds fields and passes the rest to its base constructor. DashboardItem takes the most derived
 * class and reads Association, TrialFinalization, MinVersion, IsViewWorkSpaceEnabled and both
 * build strings from it.
 */
namespace AppStore.Dashboard.Controls
{
    using System;
    using QuadaRoAgentCommon.datacontracts.subscriptions;
    
    public class ItemContext
    {
        public readonly string minBuild;
        public readonly string maxBuildNumber;

        public ItemContext(
            string minBuild, 
            string maxBuildNumber)
        {
            this.minBuild = minBuild;
            this.maxBuildNumber = maxBuildNumber;
        }
    }

    public class StrategyItemContext : ItemContext
    {
        public readonly AssociationType Association;        
        /// <summary>
        /// Not readonly, so it can change after construction; UpdateUi uses only its date part.
        /// </summary>
        public DateTime TrialFinalization;
        /// <summary>
        /// No constructor sets this, so it is false until assigned.
        /// </summary>
        public bool PendingVersionAvailable;

        public StrategyItemContext(
            string minBuild,
            string maxBuildNumber,
            AssociationType association,
            DateTime trialFinalization) : base (minBuild, maxBuildNumber)
        {
            Association = association;            
            TrialFinalization = trialFinalization;
        }
    }

    public class ActiveStrategyItemContext : StrategyItemContext
    {
        public readonly bool IsViewWorkSpaceEnabled;
        public readonly bool IsFirst;
        /// <summary>
        /// UpdateUi passes this to VersionUtils.IsAutoInstallProduct to decide whether the
        /// auto-install label shows.
        /// </summary>
        public readonly int MinVersion;

        public ActiveStrategyItemContext(
            string minBuild,
            string maxBuildNumber,
            AssociationType association,
            DateTime trialFinalization,
            bool isViewWorkSpaceEnabled,
            int minVersion,
            bool isFirst = false) : base (
                minBuild,
                maxBuildNumber,
                association,
                trialFinalization)
        {
            IsViewWorkSpaceEnabled = isViewWorkSpaceEnabled;
            IsFirst = isFirst;
            MinVersion = minVersion;
        }
    }

    /// <summary>
    /// Adds no members and forwards every argument unchanged; isFirst defaults to false here as
    /// well.
    /// </summary>
    public class StrategyDashboardItemContext : ActiveStrategyItemContext
    {
        public StrategyDashboardItemContext(
            string minBuild,
            string maxBuildNumber,
            AssociationType association,
            DateTime trialFinalization,
            bool isViewWorkSpaceEnabled,
            int minVersion,
            bool isFirst = false) : base(
                minBuild,
                maxBuildNumber,
                association,
                trialFinalization,
                isViewWorkSpaceEnabled,
                minVersion,
                isFirst)
        {
        }
    }
}
