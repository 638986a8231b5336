using System.Windows;

namespace DraneRel.Data
{
    /// <summary>
    /// A key tip a control offers: the keys to press and the element they act on.
    /// </summary>
    public class KeyTipInformation
    {
        public KeyTipInformation(string keys, FrameworkElement associatedElement)
        {
            Keys = keys;
            AssociatedElement = associatedElement;
        }

        public string Keys { get; private set; }
        public FrameworkElement AssociatedElement { get; private set; }
    }
}
