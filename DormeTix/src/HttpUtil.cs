using System;
using System.IO;
using System.Net;
using DormeTix.Properties;

namespace DormeTix
{
    internal static class HttpUtil
    {
        // Returns an empty string when the file was written, else the error text shown to the user.
        // A partly written file is deleted. progress gets the percentage done when the size is known.
        public static string DownloadFile(string url, string filePath, Action<int> progress = null)
        {
            bool created = false;
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                using (WebResponse response = request.GetResponse())
                using (Stream input = response.GetResponseStream())
                using (FileStream output = File.Create(filePath))
                {
                    created = true;
                    long total = response.ContentLength;
                    long done = 0;
                    byte[] buffer = new byte[81920];
                    int read;
                    while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        output.Write(buffer, 0, read);
                        done += read;
                        if (progress != null && total > 0)
                        {
                            progress((int)(done * 100 / total));
                        }
                    }
                }
                return string.Empty;
            }
            catch (Exception ex)
            {
                if (created)
                {
                    try
                    {
                        File.Delete(filePath);
                    }
                    catch
                    {
                    }
                }
                return string.Format(Resources.ERROR_DOWNLOAD_FAILED, url, ex.Message);
            }
        }
    }
}
