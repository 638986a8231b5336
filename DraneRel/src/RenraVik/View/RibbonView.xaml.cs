using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Threading;
using DraneRel.Controls;
using DraneRel.Data;
using DraneRel.RenraVik.ViewModel;
using DraneRel.Utils;

namespace DraneRel.RenraVik.View
{
    /// <summary>
    /// The ribbon the native host shows: its XAML holds the tabs; this code-behind has what
    /// RibbonViewModel asks of the view (tabs, avatar cards, quick access toolbar, teaching tips).
    /// Every ribbon control carries its RibbonCmdId name as QuickAccessToolBarId; the quick access
    /// toolbar is saved under those names and teaching tips point at controls by them.
    /// </summary>
    public partial class RibbonView : UserControl
    {
        private readonly List<TeachingTipPopup> _teachingTips = new List<TeachingTipPopup>();

        public RibbonView()
        {
            InitializeComponent();
            Loaded += (s, e) => LoadQuickAccessToolItems(RibbonSettings.Instance);
        }

        private RibbonViewModel ViewModel
        {
            get { return DataContext as RibbonViewModel; }
        }

        /// <summary>
        /// The tips RibbonManager loaded; LoadTeachingTips shows them.
        /// </summary>
        public TeachingTipLoadOperation TeachingTipLoadOperation { get; set; }

        /// <summary>
        /// The native window that hosts the ribbon; dialogs opened from the ribbon are owned by it.
        /// </summary>
        public IntPtr GetParent
        {
            get { return RibbonManager.Parent; }
        }

        /// <summary>
        /// The full-ribbon tab that was selected when the ribbon switched to simplified mode.
        /// </summary>
        public RibbonTabId SelectedAdvancedTabBeforeToggle { get; set; }

        /// <summary>
        /// Tabs shown both in the simplified and in the full ribbon; switching mode keeps them
        /// selected.
        /// </summary>
        public IList<RibbonTabId> TabsInBothMode { get; } = new List<RibbonTabId>
        {
            RibbonTabId.Tool, RibbonTabId.BuyNow, RibbonTabId.Search, RibbonTabId.Preview
        };

        #region Tabs

        /// <summary>
        /// Selects the simplified ribbon's tab. The view model calls this before it notifies the
        /// mode change, so the selection waits until the tabs' visibility follows.
        /// </summary>
        public void SelectDefaultTab()
        {
            Dispatcher.BeginInvoke(new Action(() => SetCurrentTab(RibbonTabId.Main)));
        }

        public void RestoreSelectedAdvancedTabBeforeToggle()
        {
            Dispatcher.BeginInvoke(new Action(() => SetCurrentTab(SelectedAdvancedTabBeforeToggle)));
        }

        /// <summary>
        /// Selects the tab; a tab that is not shown gives the first shown one. AppMenu opens the
        /// application menu.
        /// </summary>
        public void SetCurrentTab(RibbonTabId tabId)
        {
            if (tabId == RibbonTabId.AppMenu)
            {
                MainRibbon.ApplicationMenu.IsDropDownOpen = true;
                return;
            }

            var tabs = MainRibbon.Items.OfType<RibbonTab>().ToList();
            var tab = tabs.FirstOrDefault(t => Equals(t.Tag, tabId) && t.Visibility == Visibility.Visible)
                      ?? tabs.FirstOrDefault(t => t.Visibility == Visibility.Visible);
            if (tab != null)
            {
                tab.IsSelected = true;
            }
        }

        public RibbonTabId GetCurrentTab()
        {
            var tab = MainRibbon.SelectedItem as RibbonTab;
            return tab != null && tab.Tag is RibbonTabId ? (RibbonTabId)tab.Tag : RibbonTabId.Unknown;
        }

        #endregion

        #region Quick access toolbar

        public void SaveQuickAccessToolItems(RibbonSettings settings)
        {
            settings.QuickAccessToolItems = MainRibbon.QuickAccessToolBar.Items.OfType<DependencyObject>()
                .Select(RibbonControlService.GetQuickAccessToolBarId)
                .OfType<string>()
                .ToList();
        }

        /// <summary>
        /// Puts the saved controls back on the quick access toolbar, in their saved order.
        /// </summary>
        private void LoadQuickAccessToolItems(RibbonSettings settings)
        {
            if (settings.QuickAccessToolItems == null || MainRibbon.QuickAccessToolBar.Items.Count > 0)
            {
                return;
            }

            foreach (var id in settings.QuickAccessToolItems)
            {
                var control = FindRibbonControl(id);
                if (control != null && RibbonCommands.AddToQuickAccessToolBarCommand.CanExecute(null, control))
                {
                    RibbonCommands.AddToQuickAccessToolBarCommand.Execute(null, control);
                }
            }
        }

        /// <summary>
        /// The ribbon control whose QuickAccessToolBarId is <paramref name="id"/>, searched through
        /// every tab, shown or not, and the application menu. A command can sit on two tabs (the
        /// simplified one and its own); the one shown now is preferred.
        /// </summary>
        private UIElement FindRibbonControl(string id)
        {
            UIElement found = null;
            var pending = new Stack<object>();
            pending.Push(MainRibbon);
            while (pending.Count > 0)
            {
                var current = pending.Pop() as DependencyObject;
                if (current == null || current is RibbonQuickAccessToolBar)
                {
                    continue;
                }

                if (current is UIElement element && Equals(RibbonControlService.GetQuickAccessToolBarId(current), id))
                {
                    if (element.IsVisible)
                    {
                        return element;
                    }

                    found = found ?? element;
                }

                foreach (var child in LogicalTreeHelper.GetChildren(current))
                {
                    pending.Push(child);
                }
            }

            return found;
        }

        #endregion

        #region Account area

        /// <summary>
        /// Opens the card for a signed in user (name, email, manage account, log out) or the one
        /// for a signed out user (sign in, help).
        /// </summary>
        public void ShowProfileAvatarCard(bool isUserLoggedIn)
        {
            LoggedProfileAvatarCard.IsOpen = isUserLoggedIn;
            LoginProfileAvatarCard.IsOpen = !isUserLoggedIn;
        }

        public void ForceHideLoggedProfileAvatarCard()
        {
            LoggedProfileAvatarCard.IsOpen = false;
        }

        public void ForceHideLoginProfileAvatarCard()
        {
            LoginProfileAvatarCard.IsOpen = false;
        }

        #endregion

        #region Teaching tips

        /// <summary>
        /// Shows the loaded tips one at a time, each under the control it names; a tip whose
        /// control is not shown now waits for UpdateTeachingTip.
        /// </summary>
        public void LoadTeachingTips()
        {
            DismissAllTeachingTip();
            if (TeachingTipLoadOperation == null)
            {
                return;
            }

            foreach (var item in TeachingTipLoadOperation.Items)
            {
                var target = FindRibbonControl(item.Target);
                if (target != null)
                {
                    var popup = new TeachingTipPopup(item, ViewModel, target);
                    _teachingTips.Add(popup);
                    TeachingTipHost.Children.Add(popup);
                }
            }

            UpdateTeachingTip();
        }

        /// <summary>
        /// Keeps the first waiting tip open under its control while that control is shown, and
        /// closes it while it is not (another tab, minimized ribbon).
        /// </summary>
        public void UpdateTeachingTip()
        {
            var first = _teachingTips.FirstOrDefault();
            if (first == null)
            {
                return;
            }

            first.PlacementTarget = FindRibbonControl(first.Item.Target);
            if (!first.PlacementTarget.IsVisible)
            {
                first.IsOpen = false;
            }
            else if (!first.IsOpen)
            {
                first.Show();
            }
            else
            {
                first.Reposition();
            }
        }

        public void DismissAllTeachingTip()
        {
            foreach (var popup in _teachingTips)
            {
                popup.IsOpen = false;
                TeachingTipHost.Children.Remove(popup);
            }

            _teachingTips.Clear();
        }

        /// <summary>
        /// Closes one tip and shows the next.
        /// </summary>
        public void RemoveTeachingTip(TeachingTipPopup teachingPopup)
        {
            teachingPopup.IsOpen = false;
            TeachingTipHost.Children.Remove(teachingPopup);
            _teachingTips.Remove(teachingPopup);
            UpdateTeachingTip();
        }

        /// <summary>
        /// The open tip follows its control when the tab, the size or the minimized state changes.
        /// </summary>
        private void MainRibbon_LayoutChanged(object sender, EventArgs e)
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() => ViewModel?.UpdateTeachingTip()));
        }

        #endregion
    }
}
