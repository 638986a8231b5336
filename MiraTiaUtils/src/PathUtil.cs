using System;
using System.IO;

namespace MiraTia.Utils
{
  /// <summary>
  /// Path helpers.
  /// </summary>
  public static class PathUtil
  {
    /// <summary>
    /// Creates a folder with a random name under the temp path.
    /// </summary>
    /// <returns>The full path of the new folder.</returns>
    public static String MakeTempDirectory()
    {
      String folder;
      // a random name can already be taken; try another one then
      do
        folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
      while (Directory.Exists(folder) || File.Exists(folder));
      return Directory.CreateDirectory(folder).FullName;
    }
  }
}
