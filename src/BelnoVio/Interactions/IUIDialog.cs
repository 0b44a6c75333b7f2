namespace BelnoVio.Interactions
{
    /// <summary>
    /// A dialog that lists products: rows are added by Info and removed by product name.
    /// </summary>
    public interface IUIDialog
    {
        void Add(Info itemInfo);

        void Remove(string name);

        void Show(bool show);

        void Clear();
    }
}
