using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;

[assembly: AssemblyTitle("QuavoTor Updater")]
[assembly: AssemblyProduct("QuavoTor")]
// Every UI language, English included, ships as a satellite: the non-admin update copies <lang>\WzUpdater.resources.dll.
[assembly: NeutralResourcesLanguage("en-US", UltimateResourceFallbackLocation.Satellite)]
[assembly: InternalsVisibleTo("Tests")]
