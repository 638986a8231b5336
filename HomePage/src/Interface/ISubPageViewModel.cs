namespace HomePage.Interface
{
    /// <summary>
    /// A page shown in the home page's content area; Order is its OrderType value.
    /// </summary>
    public interface ISubPageViewModel
    {
        int Order { get; }
    }
}
