using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using DraneRel.Data;
using DraneRel.RenraVik.ViewModel;
using DraneRel.Utils;

namespace DraneRel.Controls
{
    /// <summary>
    /// A popup under one ribbon control that shows one teaching tip. Its button dismisses the tip
    /// through RibbonViewModel.RemoveTeachingTip.
    /// </summary>
    public class TeachingTipPopup : Popup
    {
        private readonly RibbonViewModel _ribbonViewModel;
        private bool _counted;

        internal TeachingTipPopup(TeachingTipItem item, RibbonViewModel ribbonViewModel, UIElement target)
        {
            Item = item;
            _ribbonViewModel = ribbonViewModel;
            PlacementTarget = target;
            Placement = PlacementMode.Bottom;
            StaysOpen = true;
            AllowsTransparency = true;

            var dismiss = new Button { Content = "Got it", HorizontalAlignment = HorizontalAlignment.Right, Padding = new Thickness(12, 2, 12, 2) };
            dismiss.Click += (s, e) => _ribbonViewModel.RemoveTeachingTip(this);

            var title = new TextBlock { Text = item.Title, FontWeight = FontWeights.SemiBold, TextWrapping = TextWrapping.Wrap };
            var content = new TextBlock { Text = item.Content, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 4, 0, 8) };
            title.SetResourceReference(TextBlock.ForegroundProperty, "TeachingTipForegroundBrush");
            content.SetResourceReference(TextBlock.ForegroundProperty, "TeachingTipForegroundBrush");

            var panel = new StackPanel { MaxWidth = 320 };
            panel.Children.Add(title);
            panel.Children.Add(content);
            panel.Children.Add(dismiss);
            var border = new Border { Child = panel, Padding = new Thickness(12), CornerRadius = new CornerRadius(4) };
            border.SetResourceReference(Border.BackgroundProperty, "TeachingTipBackgroundBrush");
            Child = border;
        }

        public TeachingTipItem Item { get; private set; }

        /// <summary>
        /// Opens the tip; the first time, it counts as shown once more (RegeditOperation keeps the
        /// count and the date that TeachingTipItem.ShouldShowUp reads).
        /// </summary>
        public void Show()
        {
            IsOpen = true;
            if (!_counted)
            {
                _counted = true;
                RegeditOperation.SetTeachingTipShownCount(RegeditOperation.GetTeachingTipShownCount(Item.Guid) + 1, Item.Guid);
                RegeditOperation.SetTeachingTipLastDate(Item.Guid);
            }
        }

        /// <summary>
        /// Moves the open popup back under its target after the ribbon's layout changed.
        /// </summary>
        public void Reposition()
        {
            HorizontalOffset += 1;
            HorizontalOffset -= 1;
        }
    }
}
