namespace DraneRel
{
    /// <summary>
    /// A control that can be reached through a key tip.
    /// </summary>
    public interface IKeyTipedControl
    {
    }
}
