// Stand-in for the native upload component, which can't be had here. It is the connection point
// container of an upload task or queue in managed code: it keeps the advised sinks by cookie and
// calls them while it "uploads" a file, which here means reading it through in chunks.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using ZipSendService;

namespace UploadComponent
{
    /// <summary>What the stand-in hands to OnComplete: the file read and its byte count.</summary>
    public sealed class UploadResult : IUploadResult
    {
        public string Path { get; internal set; }
        public long Length { get; internal set; }
    }

    /// <summary>One connection point: the sinks advised for one source interface.</summary>
    public sealed class ConnectionPoint : IConnectionPoint
    {
        private const int CONNECT_E_NOCONNECTION = unchecked((int)0x80040200);
        private const int CONNECT_E_CANNOTCONNECT = unchecked((int)0x80040202);

        private readonly Guid iid;
        private readonly IConnectionPointContainer container;
        private readonly Dictionary<int, object> sinks = new Dictionary<int, object>();
        private int lastCookie;

        public ConnectionPoint(Guid iid, IConnectionPointContainer container)
        {
            this.iid = iid;
            this.container = container;
        }

        public void GetConnectionInterface(out Guid pIID) { pIID = iid; }

        public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) { ppCPC = container; }

        public void Advise(object pUnkSink, out int pdwCookie)
        {
            // A native source asks the sink for the source interface and refuses it when missing.
            if (pUnkSink == null || !pUnkSink.GetType().GetInterfaces().Any(i => i.GUID == iid))
                throw new COMException("The sink does not implement the source interface.", CONNECT_E_CANNOTCONNECT);
            lock (sinks)
            {
                pdwCookie = ++lastCookie;
                sinks.Add(pdwCookie, pUnkSink);
            }
        }

        public void Unadvise(int dwCookie)
        {
            lock (sinks)
                if (!sinks.Remove(dwCookie))
                    throw new COMException("No connection has this cookie.", CONNECT_E_NOCONNECTION);
        }

        public void EnumConnections(out IEnumConnections ppEnum) { throw new NotImplementedException(); }

        /// <summary>The advised sinks, in the order they were advised.</summary>
        public T[] Sinks<T>()
        {
            lock (sinks)
                return sinks.OrderBy(s => s.Key).Select(s => (T)s.Value).ToArray();
        }
    }

    /// <summary>The container part shared by the task and the queue: one connection point.</summary>
    public abstract class Component : IConnectionPointContainer
    {
        private const int CONNECT_E_NOCONNECTION = unchecked((int)0x80040200);
        private const int ChunkSize = 64 * 1024;

        protected readonly ConnectionPoint Events;

        protected Component(Guid iid) { Events = new ConnectionPoint(iid, this); }

        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { throw new NotImplementedException(); }

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
        {
            Guid supported;
            Events.GetConnectionInterface(out supported);
            if (riid != supported)
                throw new COMException("No connection point for this interface.", CONNECT_E_NOCONNECTION);
            ppCP = Events;
        }

        /// <summary>Reads the file through, reporting the percentage after each chunk.</summary>
        protected static UploadResult Read(string path, Action<int> progress)
        {
            using (FileStream stream = File.OpenRead(path))
            {
                long total = stream.Length, done = 0;
                byte[] buffer = new byte[ChunkSize];
                int n;
                while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    done += n;
                    progress((int)(done * 100 / total));
                }
                if (total == 0)
                    progress(100);
                return new UploadResult { Path = Path.GetFullPath(path), Length = done };
            }
        }
    }

    /// <summary>An upload task: one file, calling IUploadTaskEvents sinks.</summary>
    public sealed class UploadTask : Component
    {
        public UploadTask() : base(typeof(IUploadTaskEvents).GUID) { }

        public UploadResult Upload(string path)
        {
            UploadResult result = Read(path, percent =>
            {
                foreach (IUploadTaskEvents sink in Events.Sinks<IUploadTaskEvents>())
                    sink.OnProgress(percent);
            });
            foreach (IUploadTaskEvents sink in Events.Sinks<IUploadTaskEvents>())
                sink.OnComplete(result);
            return result;
        }
    }

    /// <summary>An upload queue: several files in turn, calling IUploadQueueEvents sinks with each file's name.</summary>
    public sealed class UploadQueue : Component
    {
        public UploadQueue() : base(typeof(IUploadQueueEvents).GUID) { }

        public UploadResult[] Upload(params string[] paths)
        {
            return paths.Select(path =>
            {
                string name = Path.GetFileName(path);
                foreach (IUploadQueueEvents sink in Events.Sinks<IUploadQueueEvents>())
                    sink.OnStart(name);
                UploadResult result = Read(path, percent =>
                {
                    foreach (IUploadQueueEvents sink in Events.Sinks<IUploadQueueEvents>())
                        sink.OnProgress(name, percent);
                });
                foreach (IUploadQueueEvents sink in Events.Sinks<IUploadQueueEvents>())
                    sink.OnComplete(name, result);
                return result;
            }).ToArray();
        }
    }
}
