using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;


namespace SBkUpUI.WPFUI.Utils
{
    /// <summary>
    /// Markup extension that supplies the picture drawn for the current DPI: the pixel size is the
    /// 16 pixels of 96 DPI scaled by the screen's DPI, and the derived class maps it to a bitmap.
    /// Without a bitmap for that size the value is null.
    /// </summary>
    public abstract class BaseMultiDPIImageSource : MarkupExtension
    {
        /// <summary>
        /// Pixel size of the picture at 96 DPI.
        /// </summary>
        private const int BaseSize = 16;

        /// <summary>
        /// Selects LoadCheckedImage when true, LoadUnCheckedImage when false.
        /// </summary>
        protected bool _isChecked;

        protected abstract System.Drawing.Image LoadCheckedImage(int select);

        protected abstract System.Drawing.Image LoadUnCheckedImage(int select);

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            int select = (int)Math.Round(BaseSize * GetDpi() / 96.0);
            using (System.Drawing.Image image = _isChecked ? LoadCheckedImage(select) : LoadUnCheckedImage(select))
            {
                return null == image ? null : ToImageSource(image);
            }
        }

        private static float GetDpi()
        {
            using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                return graphics.DpiX;
            }
        }

        private static ImageSource ToImageSource(System.Drawing.Image image)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Png);
                stream.Position = 0;
                BitmapImage bitmap = new BitmapImage();
                bitmap.BeginInit();
                // OnLoad reads the whole stream now, so it can be closed on return.
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.StreamSource = stream;
                bitmap.EndInit();
                bitmap.Freeze();
                return bitmap;
            }
        }
    }
}
