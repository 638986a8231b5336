/*
 * Converter contract: resolution and JPEG setters plus Output returning a bool.
 */
namespace DALLAVAN.ConvertUtil
{
    public interface IConvert
    {
        void SetPDFResolution(int value);
        void SetJPGQuality(int level);
        bool Output(TransParam param);
    }
}
