/*
 * Plain holder for the values LoadDipusXml reads out of DIPUS.xml.
 */
namespace DraneRel.Utils
{
    public class DipusConfig
    {
        public string appPath;
        public string parent;
        public string compBasePath;
        public string pkgBasePath;
        public int version;
    }
}
