using System.Collections.Generic;

namespace DormeTix
{
    /// <summary>
    /// component{GUID}.xml: the component's version, where its packages lie (empty means the
    /// pkgBasePath of DIPUS.xml) and its packages.
    /// </summary>
    internal class ComponentInfo
    {
        public string componentVersion = string.Empty;
        public string pkgBasePath = string.Empty;
        public List<PackageInfo> packages = new List<PackageInfo>();
    }

    internal class PackageInfo
    {
        public string name;
        public List<PackageOptions> optionList = new List<PackageOptions>();
    }

    internal enum PackageOptions
    {
        None,
        // uninstall the installed version before the package is installed
        Uninstall
    }
}
