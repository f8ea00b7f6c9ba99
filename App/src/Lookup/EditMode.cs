namespace Lookup
{
    /// <summary>
    /// The mode a search window opens in; it decides the title, the panels shown and what OK does.
    /// </summary>
    public enum EditMode
    {
        Unknown,
        View,
        Add,
        Edit,
        Delete,
        Confirm,
        Subtract,
        Scan,
        Lookup
    }
}
