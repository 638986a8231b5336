using System;
using System.Collections.Generic;
using System.Windows.Controls;
using DraneRel.Controls;
using DraneRel.Data;
using DraneRel.Utils;

namespace DraneRel.RenraVik.View
{
    /// <summary>
    /// The ribbon the native host shows: its XAML holds the tabs; this code-behind has what
    /// RibbonViewModel asks of the view (tabs, avatar cards, quick access toolbar, teaching tips).
    /// </summary>
    public partial class RibbonView : UserControl
    {
        private readonly List<TeachingTipPopup> _teachingTips = new List<TeachingTipPopup>();

        public RibbonView()
        {
            InitializeComponent();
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
        /// The advanced tab that was selected when the ribbon switched to simplified mode.
        /// </summary>
        public RibbonTabId SelectedAdvancedTabBeforeToggle { get; set; }

        /// <summary>
        /// Tabs shown both in the simplified and in the full ribbon; switching mode keeps them selected.
        /// </summary>
        public IList<RibbonTabId> TabsInBothMode { get; } = new List<RibbonTabId>
        {
            RibbonTabId.Tool, RibbonTabId.BuyNow, RibbonTabId.Search, RibbonTabId.Preview
        };

        public void SelectDefaultTab()
        {
        }

        public void RestoreSelectedAdvancedTabBeforeToggle()
        {
            SetCurrentTab(SelectedAdvancedTabBeforeToggle);
        }

        public void SetCurrentTab(RibbonTabId tabId)
        {
        }

        public RibbonTabId GetCurrentTab()
        {
            return RibbonTabId.Unknown;
        }

        public void SaveQuickAccessToolItems(RibbonSettings settings)
        {
        }

        public void ShowProfileAvatarCard(bool isUserLoggedIn)
        {
        }

        public void ForceHideLoggedProfileAvatarCard()
        {
        }

        public void ForceHideLoginProfileAvatarCard()
        {
        }

        public void LoadTeachingTips()
        {
        }

        public void UpdateTeachingTip()
        {
        }

        public void DismissAllTeachingTip()
        {
        }

        public void RemoveTeachingTip(TeachingTipPopup teachingPopup)
        {
            _teachingTips.Remove(teachingPopup);
        }
    }
}
