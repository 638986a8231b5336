/*
 * Tests check that the event providers wrapping UploadTask and UploadQueue pass each fired event
 * to the .NET handlers attached through the provider interfaces. Every test attaches handlers,
 * runs an upload on a temp file of 150000 zero bytes, then compares what the handlers recorded
 * with the expected sequence.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UploadComponent;
using Xunit;
using ZipSendService;

namespace Tests.ZipSendService
{
    // The providers hold the component weakly, so each test keeps it alive to the end.
    // Removing the last handler of a provider calls Marshal.ReleaseComObject, which only a real COM
    // object accepts; no test removes the last one.
    public class UploadEventProviderTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own temp file, which Dispose
        /// deletes.
        /// </summary>
        private readonly string file = Path.GetTempFileName();

        public UploadEventProviderTests()
        {
            // The asserts expect this size to yield progress 43, 87 and 100, then a length of
            // 150000.
            File.WriteAllBytes(file, new byte[150000]);
        }

        public void Dispose()
        {
            File.Delete(file);
        }

        [Fact]
        public void TaskHandlersReceiveWhatTheComponentFires()
        {
            UploadTask task = new UploadTask();
            IUploadTaskEvents_Event events = new IUploadTaskEvents_EventProvider(task);
            List<int> progress = new List<int>();
            IUploadResult completed = null;
            events.OnProgress += progress.Add;
            events.OnComplete += r => completed = r;

            UploadResult result = task.Upload(file);

            Assert.Equal(new[] { 43, 87, 100 }, progress);
            // Same, not Equal: the handler must get the very object Upload returns.
            Assert.Same(result, completed);
            Assert.Equal(150000, result.Length);
            GC.KeepAlive(task);
        }

        [Fact]
        public void QueueHandlersReceiveEachItemByName()
        {
            UploadQueue queue = new UploadQueue();
            IUploadQueueEvents_Event events = new IUploadQueueEvents_EventProvider(queue);
            List<string> seen = new List<string>();
            events.OnStart += name => seen.Add("start " + name);
            events.OnProgress += (name, percent) => seen.Add(name + " " + percent);
            events.OnComplete += (name, r) => seen.Add("done " + name + " " + ((UploadResult)r).Length);
            // A zero-length second item should report only 100 and a length of 0.
            string empty = Path.GetTempFileName();
            try
            {
                queue.Upload(file, empty);
            }
            finally
            {
                // Deleted in finally so the file goes even if Upload throws.
                File.Delete(empty);
            }

            string a = Path.GetFileName(file), b = Path.GetFileName(empty);
            // Items are expected in argument order, each running start, progress, done before the
            // next starts.
            Assert.Equal(new[] { "start " + a, a + " 43", a + " 87", a + " 100", "done " + a + " 150000",
                                 "start " + b, b + " 100", "done " + b + " 0" }, seen);
            GC.KeepAlive(queue);
        }

        [Fact]
        public void RemovingOneOfTwoHandlersUnadvisesOnlyThatOne()
        {
            UploadTask task = new UploadTask();
            IUploadTaskEvents_Event events = new IUploadTaskEvents_EventProvider(task);
            int first = 0, second = 0, completed = 0;
            // Kept in a variable so -= can remove this exact delegate.
            IUploadTaskEvents_OnProgressEventHandler one = p => first++;
            // With this and the second progress handler still attached, removing one never removes
            // a provider's last handler.
            events.OnComplete += r => completed++;
            events.OnProgress += one;
            events.OnProgress += p => second++;

            events.OnProgress -= one;
            task.Upload(file);

            Assert.Equal(0, first);
            Assert.Equal(3, second);
            Assert.Equal(1, completed);
            GC.KeepAlive(task);
        }
    }
}
