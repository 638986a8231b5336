/*
 * Parses the two control file formats into AppInfo and ComponentInfo. Both loaders go through
 * LoadRoot, which turns any load or parse exception, and any unexpected root element, into null.
 * They then build a fresh object from child elements via ChildText and assign it to the ref
 * argument only at the end.
 */
using System;
using System.Xml;

namespace DormeTix
{
    /// <summary>
    /// Reads the update server's control files. A missing or corrupt file gives false and leaves
    /// the target as it was.
    /// </summary>
    internal static class XmlUtil
    {
        private const string AppRootName = "dipus_app_ctrl";
        private const string ComponentRootName = "dipus_component";

        public static bool LoadAppXml(string path, ref AppInfo appInfo)
        {
            XmlElement root = LoadRoot(path, AppRootName);
            if (root == null)
            {
                return false;
            }
            AppInfo info = new AppInfo();
            info.appVersion = ChildText(root, "appVersion");
            // A missing or non-numeric frequency leaves 0, since TryParse sets its out value to 0
            // on failure.
            int.TryParse(ChildText(root, "frequency"), out info.frequency);
            foreach (XmlElement node in root.SelectNodes("components/component"))
            {
                // A component without an id attribute gets an empty string.
                info.components.Add(new Component { id = node.GetAttribute("id") });
            }
            appInfo = info;
            return true;
        }

        public static bool LoadXml(string path, ref ComponentInfo componentInfo)
        {
            XmlElement root = LoadRoot(path, ComponentRootName);
            if (root == null)
            {
                return false;
            }
            ComponentInfo info = new ComponentInfo();
            info.componentVersion = ChildText(root, "componentVersion");
            info.pkgBasePath = ChildText(root, "pkgBasePath");
            foreach (XmlElement node in root.SelectNodes("packages/package"))
            {
                PackageInfo package = new PackageInfo { name = node.GetAttribute("name") };
                // Options are split on commas and spaces, so "a, b" gives "a" and "b"; names match
                // case-insensitively, and ones that don't parse are skipped.
                foreach (string option in node.GetAttribute("options").Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    PackageOptions value;
                    if (Enum.TryParse(option, true, out value))
                    {
                        package.optionList.Add(value);
                    }
                }
                info.packages.Add(package);
            }
            componentInfo = info;
            return true;
        }

        private static XmlElement LoadRoot(string path, string rootName)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(path);
                XmlElement root = doc.DocumentElement;
                // A document whose root has another name, such as a component file passed to
                // LoadAppXml, is rejected like a corrupt one.
                return root != null && root.Name == rootName ? root : null;
            }
            catch
            {
                return null;
            }
        }

        private static string ChildText(XmlElement parent, string name)
        {
            XmlNode node = parent.SelectSingleNode(name);
            // A missing child gives an empty string; text is trimmed, so whitespace around it in
            // the file does not matter.
            return node == null ? string.Empty : node.InnerText.Trim();
        }
    }
}
