// Stand-in for the agent's subscription server (QuadaRoAgentServer.subscriptions.ItemSingleton).
// It is an app store, so it answers unpaid: it holds no items unless a test's own call adds them.
// Updating a strategy makes the newest version of its item the running one.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using QuadaRoAgentCommon.datacontracts.subscriptions;

[assembly: InternalsVisibleTo("BelnoVio.Tests")]

namespace QuadaRoAgentServer.subscriptions
{
    public class ItemSingleton
    {
        public static readonly ItemSingleton Instance = new ItemSingleton();

        private readonly List<Item> items = new List<Item>();

        public Action OnNoSubscriptionsChanged;
        public Action OnSubscriptionProcessed;

        internal void Add(Item item)
        {
            lock (items)
            {
                items.Add(item);
            }
        }

        /// <summary>
        /// The user's items; tells the dashboard whether there were any once they are processed.
        /// </summary>
        public List<Item> GetItems()
        {
            List<Item> result;
            lock (items)
            {
                result = new List<Item>(items);
            }
            Action processed = result.Count == 0 ? OnNoSubscriptionsChanged : OnSubscriptionProcessed;
            if (processed != null)
            {
                processed();
            }
            return result;
        }

        /// <summary>
        /// Installs the newest version of each given strategy's item; the older versions are
        /// retired. Items already running their newest version are left as they are.
        /// </summary>
        public void UpdateVersions(IEnumerable<Strategy> strategies)
        {
            lock (items)
            {
                foreach (var item in items.Where(i => i.Versions.Count > 0 && strategies.Any(s => s.StrategyID == i.Versions.Last().StrategyID)))
                {
                    Strategy newest = item.Versions.Last();
                    if (newest.StatusValue == VersionStatus.Running)
                    {
                        continue;
                    }
                    item.Versions.ForEach(version => version.StatusValue = VersionStatus.DO_NOT_USE);
                    newest.StatusValue = VersionStatus.Running;
                }
            }
        }
    }
}
