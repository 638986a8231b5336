/*
 * Builds the ribbon's title area from its XAML and reports itself to UI Automation through a
 * TitleRibbonViewAutomationPeer instead of the default peer.
 */
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using DraneRel.RenraVik.Automation.Peers;

namespace DraneRel.RenraVik.View
{
    /// <summary>
    /// The ribbon's title area: shows RibbonViewModel.RibbonTitle.
    /// </summary>
    public partial class TitleRibbonView : UserControl
    {
        public TitleRibbonView()
        {
            // Loads the content declared in the XAML.
            InitializeComponent();
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new TitleRibbonViewAutomationPeer(this);
        }
    }
}
