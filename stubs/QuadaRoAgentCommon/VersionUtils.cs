// Stand-in for the maker's QuadaRoAgentCommon version utilities, which no registry serves.
// Rules: a component is a trading app when its name carries the "TA_" prefix; a product version
// installs automatically when it is a minor update (minor version above 0), while a new major
// version (minor version 0) waits for the user.
using System;

namespace QuadaRoAgentCommon.commonutils.subscriptions
{
    using QuadaRoAgentCommon.datacontracts.subscriptions;

    public static class VersionUtils
    {
        private const string TradingAppPrefix = "TA_";

        public static bool IsTradingApp(StrategyComponent component)
        {
            return component.Name != null && component.Name.StartsWith(TradingAppPrefix, StringComparison.Ordinal);
        }

        public static bool IsAutoInstallProduct(int minorVersion)
        {
            return minorVersion > 0;
        }
    }
}
