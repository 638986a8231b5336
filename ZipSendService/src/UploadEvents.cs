namespace ZipSendService {
    using System.Runtime.InteropServices;

    /// <summary>
    /// The Win32 SYSTEMTIME layout, in which the native component hands over item dates.
    /// </summary>
    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=2)]
    public struct _SYSTEMTIME {
        public ushort wYear;
        public ushort wMonth;
        public ushort wDayOfWeek;
        public ushort wDay;
        public ushort wHour;
        public ushort wMinute;
        public ushort wSecond;
        public ushort wMilliseconds;
    }

    /// <summary>
    /// The cloud provider of an item. The values are the native component's; this assembly names none.
    /// </summary>
    public enum ProviderIDs {
    }

    /// <summary>
    /// Why an upload stopped. The values are the native component's; this assembly names none.
    /// </summary>
    public enum TaskStopReason {
    }

    /// <summary>
    /// The result of a finished upload. The callbacks only pass it on, so no member is declared here.
    /// </summary>
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    public interface IUploadResult {
    }

    /// <summary>
    /// The source interface of an upload task; the sink advised on its connection point implements it.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("6F72297D-5E92-11E1-9F50-001676586DF8")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FOleAutomation)]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    public interface IUploadTaskEvents {

        [System.Runtime.InteropServices.DispIdAttribute(1610678272)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void OnProgress([System.Runtime.InteropServices.In()] int A_1);

        [System.Runtime.InteropServices.DispIdAttribute(1610678273)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void OnComplete([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IUploadResult A_1);

        [System.Runtime.InteropServices.DispIdAttribute(1610678274)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void OnStop([System.Runtime.InteropServices.In()] TaskStopReason A_1);
    }

    /// <summary>
    /// The source interface of an upload queue; every callback names the queued item first.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("6F722981-5E92-11E1-9F50-001676586DF8")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FOleAutomation)]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    public interface IUploadQueueEvents {

        [System.Runtime.InteropServices.DispIdAttribute(1610678272)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void OnProgress([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string A_1, [System.Runtime.InteropServices.In()] int A_2);

        [System.Runtime.InteropServices.DispIdAttribute(1610678273)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void OnStart([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string A_1);

        [System.Runtime.InteropServices.DispIdAttribute(1610678274)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void OnComplete([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string A_1, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IUploadResult A_2);

        [System.Runtime.InteropServices.DispIdAttribute(1610678275)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void OnStop([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string A_1, [System.Runtime.InteropServices.In()] TaskStopReason A_2);
    }

    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void IUploadTaskEvents_OnProgressEventHandler(int A_1);

    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void IUploadTaskEvents_OnCompleteEventHandler(IUploadResult A_1);

    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void IUploadTaskEvents_OnStopEventHandler(TaskStopReason A_1);

    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void IUploadQueueEvents_OnProgressEventHandler(string A_1, int A_2);

    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void IUploadQueueEvents_OnStartEventHandler(string A_1);

    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void IUploadQueueEvents_OnCompleteEventHandler(string A_1, IUploadResult A_2);

    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void IUploadQueueEvents_OnStopEventHandler(string A_1, TaskStopReason A_2);

    /// <summary>
    /// The events of an upload task. The runtime creates IUploadTaskEvents_EventProvider for the
    /// component object when a handler is first added through this interface.
    /// </summary>
    [System.Runtime.InteropServices.ComEventInterfaceAttribute(typeof(IUploadTaskEvents), typeof(IUploadTaskEvents_EventProvider))]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public interface IUploadTaskEvents_Event {

        event IUploadTaskEvents_OnProgressEventHandler OnProgress;

        event IUploadTaskEvents_OnCompleteEventHandler OnComplete;

        event IUploadTaskEvents_OnStopEventHandler OnStop;
    }

    /// <summary>
    /// The events of an upload queue, served by IUploadQueueEvents_EventProvider.
    /// </summary>
    [System.Runtime.InteropServices.ComEventInterfaceAttribute(typeof(IUploadQueueEvents), typeof(IUploadQueueEvents_EventProvider))]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public interface IUploadQueueEvents_Event {

        event IUploadQueueEvents_OnProgressEventHandler OnProgress;

        event IUploadQueueEvents_OnStartEventHandler OnStart;

        event IUploadQueueEvents_OnCompleteEventHandler OnComplete;

        event IUploadQueueEvents_OnStopEventHandler OnStop;
    }
}
