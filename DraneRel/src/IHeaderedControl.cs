namespace DraneRel
{
    /// <summary>
    /// A control with a header.
    /// </summary>
    public interface IHeaderedControl
    {
    }
}
