using System;
using System.IO;
using UploadComponent;
using ZipSendService;

namespace Examples
{
    /// <summary>
    /// `examples zipsend [FILE...]`: subscribes to the events of an upload task and of an upload
    /// queue through their event providers, lets the stand-in component upload the files (a made-up
    /// 200000-byte file when none is given) and prints every event it fires.
    /// </summary>
    internal static class ZipSendExample
    {
        public static int Run(string[] args)
        {
            string made = null;
            if (args.Length == 0)
            {
                made = Path.GetTempFileName();
                File.WriteAllBytes(made, new byte[200000]);
                args = new[] { made };
            }
            try
            {
                UploadTask task = new UploadTask();
                IUploadTaskEvents_Event taskEvents = new IUploadTaskEvents_EventProvider(task);
                taskEvents.OnProgress += percent => Console.WriteLine("task progress " + percent + "%");
                taskEvents.OnComplete += result => Console.WriteLine("task complete: " + Describe(result));
                task.Upload(args[0]);

                UploadQueue queue = new UploadQueue();
                IUploadQueueEvents_Event queueEvents = new IUploadQueueEvents_EventProvider(queue);
                queueEvents.OnStart += name => Console.WriteLine("queue start " + name);
                queueEvents.OnProgress += (name, percent) => Console.WriteLine("queue progress " + name + " " + percent + "%");
                queueEvents.OnComplete += (name, result) => Console.WriteLine("queue complete " + name + ": " + Describe(result));
                queue.Upload(args);

                GC.KeepAlive(task);
                GC.KeepAlive(queue);
                return 0;
            }
            finally
            {
                if (made != null)
                    File.Delete(made);
            }
        }

        private static string Describe(IUploadResult result)
        {
            UploadResult r = (UploadResult)result;
            return r.Length + " bytes of " + r.Path;
        }
    }
}
