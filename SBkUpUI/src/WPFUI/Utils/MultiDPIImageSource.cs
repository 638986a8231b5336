/*
 * Supplies checkbox images to the base class at fixed pixel sizes, keeping separate checked and
 * unchecked sets. The constructor's flag is stored in an inherited field, and the two overrides
 * map a requested size to a bundled resource.
 */
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Media;


namespace SBkUpUI.WPFUI.Utils
{
    public class MultiDPIImageSource : BaseMultiDPIImageSource
    {
        public MultiDPIImageSource(bool isChecked)
        {
            // The field belongs to the base class, so it is assigned here rather than passed to a
            // base constructor.
            _isChecked = isChecked;
        }

        /// <summary>
        /// Only exact matches for 16, 20, 24, 32, 40, 48, 64 and 80 return an image; a request for
        /// 30 gets no nearest-size fallback.
        /// </summary>
        protected override System.Drawing.Image LoadCheckedImage(int select)
        {
            switch (select)
            {
                case 16: return SBkUpUI.Properties.Resources.CheckBoxChecked16;
                case 20: return SBkUpUI.Properties.Resources.CheckBoxChecked20;
                case 24: return SBkUpUI.Properties.Resources.CheckBoxChecked24;
                case 32: return SBkUpUI.Properties.Resources.CheckBoxChecked32;
                case 40: return SBkUpUI.Properties.Resources.CheckBoxChecked40;
                case 48: return SBkUpUI.Properties.Resources.CheckBoxChecked48;
                case 64: return SBkUpUI.Properties.Resources.CheckBoxChecked64;
                case 80: return SBkUpUI.Properties.Resources.CheckBoxChecked80;
            }

            // Any unlisted size ends here with null.
            return null;
        }

        /// <summary>
        /// Uses the same size table as LoadCheckedImage, so a size added to one list should also be
        /// added to the other.
        /// </summary>
        protected override System.Drawing.Image LoadUnCheckedImage(int select)
        {
            switch (select)
            {
                case 16: return SBkUpUI.Properties.Resources.CheckBoxUnchecked16;
                case 20: return SBkUpUI.Properties.Resources.CheckBoxUnchecked20;
                case 24: return SBkUpUI.Properties.Resources.CheckBoxUnchecked24;
                case 32: return SBkUpUI.Properties.Resources.CheckBoxUnchecked32;
                case 40: return SBkUpUI.Properties.Resources.CheckBoxUnchecked40;
                case 48: return SBkUpUI.Properties.Resources.CheckBoxUnchecked48;
                case 64: return SBkUpUI.Properties.Resources.CheckBoxUnchecked64;
                case 80: return SBkUpUI.Properties.Resources.CheckBoxUnchecked80;
            }

            return null;
        }
    }
}
