using DraneRel.Enumerations;

namespace DraneRel.Data
{
    /// <summary>
    /// The size a ribbon control takes in each state of its group.
    /// </summary>
    public class RibbonControlSizeDefinition
    {
        public RibbonControlSize Large { get; set; }
        public RibbonControlSize Middle { get; set; }
        public RibbonControlSize Small { get; set; }
    }
}
