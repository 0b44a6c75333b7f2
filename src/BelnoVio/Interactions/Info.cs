using System;
using QuadaRoAgentCommon.datacontracts.subscriptions;

namespace BelnoVio.Interactions
{
    /// <summary>
    /// What the agent knows of one subscribed product, handed to the dashboard and its dialogs.
    /// tagData holds the product's Item (or a Strategy for an update row), targetForWorkspace the
    /// Strategy that opens its workspace.
    /// </summary>
    public class Info
    {
        public string name;
        public Status status;
        public AssociationType association;
        public object tagData;
        public object targetForWorkspace;
        public bool hasWorkspace;
        public DateTime trialFinalization;
        public DateTime expiration;
        public string ActiveVersionNumber;
        public int ID;
        public string MinBuild;
        public bool IsPendingUpdate;
    }
}
