namespace DraneRel
{
    /// <summary>
    /// A control with a header.
    /// </summary>
    public interface IHeaderedControl
    {
        object Header { get; set; }
    }
}
