namespace DraneRel.Data
{
    /// <summary>
    /// A key tip a control offers.
    /// </summary>
    public class KeyTipInformation
    {
    }
}
