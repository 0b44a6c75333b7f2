namespace BelnoVio.Interactions
{
    /// <summary>
    /// The state of a product as the dashboard shows it.
    /// </summary>
    public enum Status
    {
        Pending,
        PendingUpdate,
        Downloading,
        Active,
        Error,
        Expiring,
        Expired
    }
}
