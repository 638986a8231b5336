using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace MiraTia.Utils
{

  /// <summary>
  /// Create a temporary folder that is deleted, together with its files,
  /// when the object is disposed.
  /// </summary>
  /// <remarks>
  /// <para>
  /// This object can be created on the stack.  I.e., it can be created and
  /// the disposed of at the end of a function.  The Dispose method does the
  /// clean up before the object is actually destroyed as a result of
  /// disposing the references to it. 
  /// </para>
  /// <para>
  /// Normally, the folder and its' files are deleted when the object is
  /// disposed.  However, if the files should be saved or used elsewhere,
  /// the folder can be renamed.  Simply call CancelDelete() first to avoid
  /// the automatic deletion which would no longer function because it relies
  /// on the folder name.
  /// </para>
  /// <para>
  /// The "secure" flag is passed to the constructor to specify the desired
  /// behavior.  When it is set, the files are wiped securely before the
  /// folder is deleted.
  /// </para>
  /// </remarks>
  public sealed class TempDirectory : IDisposable
  {
    /// <summary>
    /// Full path to the temporary folder
    /// </summary>
    private String folder;

    /// <summary>
    /// Flag indicating whether or not the files are wiped securely
    /// TRUE = the files are wiped before the folder is deleted
    /// FALSE = the folder is deleted normally
    /// </summary>
    private bool secure;

    /// <summary>
    /// Constructor.
    /// </summary>
    public TempDirectory(bool secure)
    {
      // create a random folder name
      this.folder = PathUtil.MakeTempDirectory();
      this.secure = secure;
    }

    /// <summary>
    /// Finalizer
    /// </summary>
    ~TempDirectory()
    {
      // Reached only if Dispose was never called; deletion is still attempted.
      Dispose(false);
    }

    /// <summary>
    /// Readonly property holding the complete and name of the folder.
    /// </summary>
    public String Folder
    {
      get { return folder; }
    }

    public bool Secure
    {
      get { return secure; }
      // Read at disposal time, so changing it any time before Dispose still takes effect.
      set { secure = value; }
    }

    /// <summary>
    /// Call this function if you DO NOT want the auto deletion to occur.
    /// This is normally only called by the creator of this object if the
    /// generated file(s) need to be saved for some reason.  However, this
    /// just gives the consumer the option to not delete and then rename the
    /// folder if necessary.
    /// </summary>
    public void CancelDelete()
    {
      // With folder null, Dispose and the finalizer leave the folder on disk, and Folder returns
      // null.
      folder = null;
    }

    /// <summary>
    /// This function does the actual work of disposal of class references.
    /// Normally, the folder and it&apos;s contents are deleted.
    /// </summary>
    /// <param name="disposing"></param>
    private void Dispose(bool disposing)
    {
      if (null != folder)
      {

        // first, attempt to delete the contents in a secure fashion
        if (secure) try { SecureDelete(); } catch { }
        
        // second, attempt to delete the folder normally
        try
        {
          // Clear read-only and other attributes on the top-level files, since a recursive
          // Directory.Delete throws on a read-only file.
          foreach (String sFile in Directory.GetFiles(folder))
            File.SetAttributes(sFile, FileAttributes.Normal);
          Directory.Delete(folder, true);
        } catch { }
        
        // don't do this again, i.e, mark us as disposed.
        folder = null;
      }
    }

    /// <summary>
    /// Call this function when you are finished with the TempDirectory object.
    /// This object deletes it&apos;s directory when disposed.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      // Cleanup has already run, so the finalizer is not needed.
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Securely wipe the files of the folder.
    /// </summary>
    private void SecureDelete()
    {
      try
      {
        if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
          throw new ArgumentException("Invalid folder path.");

        string[] files = Directory.GetFiles(folder);
        // An empty folder needs no wipe, so no process is started.
        if (files.Length == 0)
          return;

        string tempFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        using (FileStream fs = new FileStream(tempFile, FileMode.Create, FileAccess.ReadWrite, FileShare.None))
          fs.Close();

        // One full file path per line, written as UTF-16 with a byte order mark.
        File.WriteAllLines(tempFile, files, Encoding.Unicode);

        string wipeExePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WzWipe64.exe");
        // The @ prefix and the surrounding quotes pass the list file as one argument, even when
        // the temp path holds spaces.
        string arguments = "\"@" + tempFile + "\"";

        // Wait for the wipe tool to exit so that the folder is deleted only after wiping has
        // finished.
        try
        {
          using (Process process = Process.Start(wipeExePath, arguments))
            process.WaitForExit();
        }
        finally
        {
          File.Delete(tempFile); // Cleanup temp file, even when the wipe tool failed to run
        }
      }
      catch (UnauthorizedAccessException ex)
      {
        Console.WriteLine("Access denied: " + ex.Message);
      }
      catch (ArgumentException ex)
      {
        Console.WriteLine("Invalid argument: " + ex.Message);
      }
      catch (IOException ex)
      {
        Console.WriteLine("I/O error: " + ex.Message);
      }
      catch (Exception ex)
      {
        Console.WriteLine("An error occurred: " + ex.Message);
      }
    }
  }
}
