using System;
using BelnoVio.Interactions;
using QuadaRoAgentCommon.datacontracts.subscriptions;
using Xunit;

namespace BelnoVio.Tests
{
    /// <summary>
    /// Tests that read the stand-ins' platform variables (partner id, build) or set the static
    /// DashboardEventManager fields: they run one at a time, apart from every other test.
    /// </summary>
    [CollectionDefinition("Platform", DisableParallelization = true)]
    public class PlatformCollection { }

    /// <summary>Sets one platform variable for a test and restores the former value.</summary>
    internal sealed class PlatformVariable : IDisposable
    {
        private readonly string _name, _former;

        public PlatformVariable(string name, string value)
        {
            _name = name;
            _former = Environment.GetEnvironmentVariable(name);
            Environment.SetEnvironmentVariable(name, value);
        }

        public void Dispose() => Environment.SetEnvironmentVariable(_name, _former);
    }

    internal static class Make
    {
        public static Strategy Version(int id, string name, string number,
            VersionStatus status = VersionStatus.DO_NOT_USE, int minor = 0) =>
            new Strategy
            {
                StrategyID = id, ItemName = name, Number = number, StatusValue = status, MinorVersion = minor,
                Association = AssociationType.Subscribe, Builds = { "10.0.0.0" }
            };

        /// <summary>An updates-list entry for the version, as the dashboard hands it on.</summary>
        public static Info Row(Strategy version, Status status) =>
            new Info
            {
                ID = version.StrategyID, name = version.ItemName, ActiveVersionNumber = version.Number, status = status,
                tagData = version, targetForWorkspace = version, MinBuild = version.Builds[0]
            };
    }
}
