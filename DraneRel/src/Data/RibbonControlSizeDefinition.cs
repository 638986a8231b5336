namespace DraneRel.Data
{
    /// <summary>
    /// The size a ribbon control takes in each state of its group.
    /// </summary>
    public class RibbonControlSizeDefinition
    {
    }
}
