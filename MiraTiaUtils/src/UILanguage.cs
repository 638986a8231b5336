using System;
using System.Globalization;
using System.Threading;

namespace MiraTia.Utils
{
  /// <summary>
  /// Provides and allows setting UI language.
  /// </summary>
  public sealed class UILanguage : IDisposable
  {
    /// <summary>
    /// Gets or sets the current language.
    /// </summary>
    public static CultureInfo Culture
    {
      get { return cultureInfo; }
      set
      {
        cultureInfo = value;
        // Keeps resource lookups in step with the selected language; the static value applies to
        // all later instances.
        Resource.Culture = value;
      }
    }

    /// <summary>
    /// Gets the current language name.
    /// </summary>
    public static String LanguageName
    {
      get
      {
        if (null != cultureInfo)
          return cultureInfo.Name;
        else
          return Thread.CurrentThread.CurrentUICulture.Name;
      }
    }

    /// <summary>
    /// UI culture of the thread before this instance was created.
    /// </summary>
    private CultureInfo oldCultureInfo;

    /// <summary>
    /// Selected UI culture.
    /// </summary>
    private static CultureInfo cultureInfo;

    /// <summary>
    /// Constructor. Makes the selected culture
    /// the current UI culture of the thread.
    /// </summary>
    public UILanguage()
    {
      if (null != cultureInfo)
      {
        // Saved only when a culture is selected; with none, Dispose restores nothing and the
        // thread keeps its culture.
        oldCultureInfo = Thread.CurrentThread.CurrentUICulture;
        try
        {
          Thread.CurrentThread.CurrentUICulture = cultureInfo;
        }
        catch { }
      }
    }

    /// <summary>
    /// Destructor. It runs on the finalizer thread, so it restores no culture: only Dispose can.
    /// </summary>
    ~UILanguage()
    {
      Dispose(false);
    }

    /// <summary>
    /// Restores the previous UI culture.
    /// </summary>
    /// <param name="disposing">Should be true, if disposing has been called.</param>
    private void Dispose(bool disposing)
    {
      if (disposing && null != oldCultureInfo)
      {
        try
        {
          // Sets the culture of whichever thread runs Dispose, so dispose on the thread that
          // created the instance.
          Thread.CurrentThread.CurrentUICulture = oldCultureInfo;
        }
        catch { }
        // Cleared so that a second Dispose does not restore again.
        oldCultureInfo = null;
      }
    }

    /// <summary>
    /// Disposes resources.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);

      GC.SuppressFinalize(this);
    }

  }
}
