namespace DraneRel
{
    using System.Windows;

    /// <summary>
    /// Defines a ToggleButton interface.
    /// </summary>
    public interface IToggleButton
    {
        /// <summary>
        /// Toggle buttons that share a group name act as one set of choices.
        /// </summary>
        string GroupName { get; set; }
        /// <summary>
        /// Nullable, so a third, indeterminate state is possible alongside checked and unchecked.
        /// </summary>
        bool? IsChecked { get; set; }
        /// <summary>
        /// Callers can check this before touching the visual tree, because Parent and layout may
        /// not be ready yet.
        /// </summary>
        bool IsLoaded { get; }
        DependencyObject Parent { get; }
    }
}
