/*
 * Supplies TitleRibbonView's UI Automation peer, which keeps the UserControl peer's behaviour but
 * reports the control type as Group to automation clients.
 */
using System.Windows.Automation.Peers;
using DraneRel.RenraVik.View;

namespace DraneRel.RenraVik.Automation.Peers
{
    public class TitleRibbonViewAutomationPeer : UserControlAutomationPeer
    {
        public TitleRibbonViewAutomationPeer(TitleRibbonView owner) : base(owner)
        {
        }

        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.Group;
        }
    }
}
