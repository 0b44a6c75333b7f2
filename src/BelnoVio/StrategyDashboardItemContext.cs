/*
 * Passes all four values unchanged to ActiveStrategyItemContext, so dashboard items have their own
 * context type with the same data.
 */
using System;
using QuadaRoAgentCommon.datacontracts.subscriptions;

namespace BelnoVio
{
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
    public class StrategyDashboardItemContext : ActiveStrategyItemContext
    {
        public StrategyDashboardItemContext(string minBuild, AssociationType association, DateTime trialFinalization, bool isViewWorkSpaceEnabled)
            : base(minBuild, association, trialFinalization, isViewWorkSpaceEnabled)
        { }
    }
}
