// Stand-in for the agent's subscription server (QuadaRoAgentServer.subscriptions.ItemSingleton).
using System;

namespace QuadaRoAgentServer.subscriptions
{
    public class ItemSingleton
    {
        public static readonly ItemSingleton Instance = new ItemSingleton();

        public Action OnNoSubscriptionsChanged;
        public Action OnSubscriptionProcessed;
    }
}
