namespace DraneRel
{
    /// <summary>
    /// A control whose logical children can be added and removed from outside.
    /// </summary>
    public interface ILogicalChildSupport
    {
        void AddLogicalChild(object child);

        void RemoveLogicalChild(object child);
    }
}
