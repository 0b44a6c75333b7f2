/*
 * Carries per-item data for the strategy list controls as a chain of contexts, each subclass
 * adding to the one before: a minimum build, then the association and trial end date, then whether
 * the workspace view is enabled.
 */
using System;
using QuadaRoAgentCommon.datacontracts.subscriptions;

namespace BelnoVio
{
    public class ItemContext
    {
        public readonly string minBuild;

        public ItemContext(string minBuild)
        {
            this.minBuild = minBuild;
        }
    }

    public class StrategyItemContext : ItemContext
    {
        public readonly AssociationType Association;
        public DateTime TrialFinalization;
        /// <summary>
        /// No constructor sets this, so it stays false until assigned.
        /// </summary>
        public bool PendingVersionAvailable;

        public StrategyItemContext(string minBuild, AssociationType association, DateTime trialFinalization)
            : base(minBuild)
        {
            Association = association;
            TrialFinalization = trialFinalization;
        }
    }

    public class ActiveStrategyItemContext : StrategyItemContext
    {
        public readonly bool IsViewWorkSpaceEnabled;

        public ActiveStrategyItemContext(string minBuild, AssociationType association, DateTime trialFinalization, bool isViewWorkSpaceEnabled)
            : base(minBuild, association, trialFinalization)
        {
            IsViewWorkSpaceEnabled = isViewWorkSpaceEnabled;
        }
    }

    /// <summary>
    /// Adds no fields; it is the distinct context type that StrategyDownloadItem takes.
    /// </summary>
    public class StrategyDownloadItemContext : ActiveStrategyItemContext
    {
        public StrategyDownloadItemContext(string minBuild, AssociationType association, DateTime trialFinalization, bool isViewWorkSpaceEnabled)
            : base(minBuild, association, trialFinalization, isViewWorkSpaceEnabled)
        {
        }
    }
}
