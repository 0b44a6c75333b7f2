namespace BelnoVio.Interactions
{
    /// <summary>
    /// The sub views a dashboard window opens over its lists.
    /// </summary>
    public interface IUIDialogSubView
    {
        void TriggerConnectingIssueDialog(bool visible, string message);

        void TriggerUpdateVersionsView();

        bool HasValues { get; }
    }
}
