namespace DraneRel
{
    /// <summary>
    /// A control whose logical children can be added and removed from outside.
    /// </summary>
    public interface ILogicalChildSupport
    {
    }
}
