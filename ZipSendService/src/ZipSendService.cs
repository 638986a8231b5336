/*
 * Declares COM interop types for cloud items and upload options, and the managed plumbing that
 * lets .NET code subscribe to upload task and upload queue events from a COM object. ICloudItem
 * and IUploadOption are imported interfaces. The runtime routes their property accessors through
 * the COM object's vtable. Each event provider wraps the COM object as a connection point
 * container. When the first handler is added, the provider looks up the connection point and then
 * advises one sink helper per handler. The sink helper receives the COM callbacks and forwards
 * each one to its delegate. Each provider keeps its sinks and their cookies in a list so it can
 * unadvise them later. It releases the connection point when that list empties or when Dispose
 * runs.
 */
namespace ZipSendService {
    using System.Runtime.InteropServices;

    /// <summary>
    /// Imported COM interface for one item's properties. Because it is declared
    /// InterfaceIsIUnknown, calls go through vtable slots in declaration order. Reordering,
    /// inserting or removing members here shifts every later slot, so calls would reach the wrong
    /// native method.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("6F722984-5E92-11E1-9F50-001676586DF8")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FOleAutomation)]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICloudItem {

        /// <summary>
        /// Each property takes two vtable slots: the getter first, then the setter. Both accessors
        /// are InternalCall, so the runtime forwards them to the COM object rather than running a
        /// managed body.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610678272)]
        string ProName {
            // The string returns as a BSTR, which the marshaler converts to a managed string and
            // frees.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            // The value passes in as a BSTR; [In] means nothing is copied back after the call.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }

        [System.Runtime.InteropServices.DispIdAttribute(1610678274)]
        string ProAuthId {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// No MarshalAs is given, so this value uses the default interop marshaling for its type.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610678276)]
        ProviderIDs ProId {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }

        /// <summary>
        /// Name, ItemId, Description, Type, ParentId, Uri and Revision all follow the ProName
        /// pattern: BSTR in and out, with the getter slot before the setter slot.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610678278)]
        string Name {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(1610678280)]
        string ItemId {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(1610678282)]
        string Description {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(1610678284)]
        string Type {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(1610678286)]
        string ParentId {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(1610678288)]
        string Uri {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(1610678290)]
        string Revision {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
        
        /// <summary>
        /// IsFolder and IsDownloadable carry no MarshalAs, so bool uses the runtime's default
        /// conversion for COM interface methods.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610678292)]
        bool IsFolder {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }

        [System.Runtime.InteropServices.DispIdAttribute(1610678294)]
        bool IsDownloadable {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }

        /// <summary>
        /// Created and Modified pass _SYSTEMTIME with default marshaling and no explicit attribute.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610678296)]
        _SYSTEMTIME Created {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(1610678298)]
        _SYSTEMTIME Modified {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
        
        /// <summary>
        /// Lenght is a 64-bit value on both the managed and native sides.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610678300)]
        long Lenght {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
        
        /// <summary>
        /// Path is the last slot in this interface. Any new member must be appended after it so
        /// that existing slot positions stay the same.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610678302)]
        string Path {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
    }
    
    /// <summary>
    /// Imported IUnknown-based interface pairing a cloud item with a flag. As with ICloudItem, its
    /// member order fixes the vtable layout.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("6F72297E-5E92-11E1-9F50-001676586DF8")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FOleAutomation)]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    public interface IUploadOption {        

        /// <summary>
        /// The item crosses as an interface pointer. The getter yields a runtime wrapper around the
        /// native object, and the setter hands the native side the COM interface of whatever object
        /// is assigned.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610678272)]
        ICloudItem CloudItem {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
            set;
        }
        
        /// <summary>
        /// No MarshalAs is given, so the bool uses the default conversion for COM interface
        /// methods.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610678274)]
        bool DefaultUploadPath {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
    }
    
    /// <summary>
    /// COM-visible sink that the connection point calls back on. ClassInterfaceType.None means COM
    /// sees only the implemented event interface, not a generated class interface. FHidden keeps
    /// the type out of type-library browsers.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class IUploadTaskEvents_SinkHelper : IUploadTaskEvents {
        
        /// <summary>
        /// The provider fills exactly one of these delegate fields per sink, so each sink serves a
        /// single handler of a single event.
        /// </summary>
        public IUploadTaskEvents_OnProgressEventHandler m_OnProgressDelegate;
        
        public IUploadTaskEvents_OnCompleteEventHandler m_OnCompleteDelegate;
        
        public IUploadTaskEvents_OnStopEventHandler m_OnStopDelegate;
        
        /// <summary>
        /// Cookie returned by IConnectionPoint.Advise. It is the only handle the provider has for
        /// unadvising this sink.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// Called by the COM source. The null check drops callbacks that arrive before the provider
        /// has assigned the delegate (it advises first and assigns after), and callbacks for events
        /// this sink was not created for.
        /// </summary>
        public void OnProgress(int A_1) {
            if ((this.m_OnProgressDelegate != null)) {
                this.m_OnProgressDelegate(A_1);
            }
        }
        
        /// <summary>
        /// The result object passes straight through to the handler without being inspected here.
        /// </summary>
        public void OnComplete(IUploadResult A_1) {
            if ((this.m_OnCompleteDelegate != null)) {
                this.m_OnCompleteDelegate(A_1);
            }
        }
        
        /// <summary>
        /// Forwards the stop reason unchanged; it is a no-op on sinks that carry a different
        /// event's delegate.
        /// </summary>
        public void OnStop(TaskStopReason A_1) {
            if ((this.m_OnStopDelegate != null)) {
                this.m_OnStopDelegate(A_1);
            }
        }
        
        /// <summary>
        /// Internal, so only code in this assembly, such as the event provider, creates sinks. The
        /// explicit zero and null assignments match the field defaults.
        /// </summary>
        internal IUploadTaskEvents_SinkHelper() {
            this.m_dwCookie = 0;
            this.m_OnProgressDelegate = null;
            this.m_OnCompleteDelegate = null;
            this.m_OnStopDelegate = null;
        }
    }
    
    /// <summary>
    /// Implements the task event interface by managing connection-point subscriptions. All three
    /// events share one connection point and one sink list, so the connection stays open while any
    /// handler of any event remains.
    /// </summary>
    internal sealed class IUploadTaskEvents_EventProvider : IUploadTaskEvents_Event, System.IDisposable {
        
        /// <summary>
        /// Weak reference to the COM source: the provider alone does not keep it alive. The false
        /// argument makes it a short weak reference, which is cleared as soon as the object becomes
        /// unreachable.
        /// </summary>
        private System.WeakReference m_wkConnectionPointContainer;
        
        /// <summary>
        /// Holds one sink per added handler across all events. It is null exactly when
        /// m_ConnectionPoint is null: Init sets both, and the last remove and Dispose clear both.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Created lazily by Init on the first add, and cleared again when the sink list empties or
        /// Dispose runs.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Looks up the connection point for the event interface and starts a fresh sink list. It
        /// runs under the caller's lock and only while no connection point is held.
        /// </summary>
        private void Init() {
            // IID of the outgoing interface, given to FindConnectionPoint. If the container
            // exposes no connection point for it, the call fails with a COMException and the
            // provider state stays unset.
            System.Guid g = new System.Guid(new byte[] {
                        125,
                        41,
                        114,
                        111,
                        146,
                        94,
                        225,
                        17,
                        159,
                        80,
                        0,
                        22,
                        118,
                        88,
                        109,
                        248});
            // The weak target is cast to the container interface. If the source has already been
            // collected, Target is null and calling FindConnectionPoint throws
            // NullReferenceException.
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pICP = null;
            ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(this.m_wkConnectionPointContainer.Target)).FindConnectionPoint(ref g, out pICP);
            this.m_ConnectionPoint = pICP;
            // Creating the list here, after the lookup, means a failed lookup leaves both fields
            // null. The next add then retries Init.
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        /// <summary>
        /// Each add creates its own sink and its own Advise call. Adding the same delegate twice
        /// gives two sinks, two cookies and two calls per event.
        /// </summary>
        public event IUploadTaskEvents_OnProgressEventHandler OnProgress {
            add {
                // Add, remove and Dispose all lock the provider instance, so list and connection
                // changes never interleave.
                lock (this) {
                    // The null check makes Init run for the first handler, and again after a full
                    // teardown.
                    if ((this.m_ConnectionPoint == null)) {
                        this.Init();
                    }
                    // A new sink per handler lets each one be unadvised on its own by its cookie.
                    IUploadTaskEvents_SinkHelper sinkHelper = new IUploadTaskEvents_SinkHelper();
                    int cookie = 0;
                    // If Advise throws, the sink is never added to the list, so there is nothing
                    // to clean up for it.
                    this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                    sinkHelper.m_dwCookie = cookie;
                    // The delegate is set after Advise. Until this point, a callback on this sink
                    // hits the null check and is dropped.
                    sinkHelper.m_OnProgressDelegate = value;
                    this.m_aEventSinkHelpers.Add(sinkHelper);
                }
            }
            // Removes only the first sink whose OnProgress delegate equals the value. A value
            // never added, or null, matches nothing and changes nothing.
            remove {
                lock (this) {
                    // A null list means no connection is held, so there is nothing to unadvise.
                    if ((this.m_aEventSinkHelpers != null)) {
                        int i = 0;
                        // The count is taken before removal. The loop breaks right after RemoveAt,
                        // so the shifted indices are never read.
                        int count = this.m_aEventSinkHelpers.Count;
                        for (
                        ; (i < count); i = (i + 1)) {
                            IUploadTaskEvents_SinkHelper sinkHelper = ((IUploadTaskEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            // Delegate.Equals compares target and method, so an equivalent
                            // delegate built separately still matches. Sinks holding other events'
                            // delegates have a null field here and are skipped.
                            if ((((sinkHelper.m_OnProgressDelegate != null) 
                                        && sinkHelper.m_OnProgressDelegate.Equals(value)) 
                                        == true)) {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                // Unadvise uses the cookie stored at add time, which stops the
                                // source from calling this sink.
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                // The count is the size before removal. For example, with one
                                // progress sink and one complete sink, count is 2, one sink
                                // remains, and the connection stays. With only this sink, count is
                                // 1, the list is now empty, and teardown follows.
                                if ((count <= 1)) {
                                    // Releases this wrapper's reference to the native connection
                                    // point. After this the wrapper must not be used, which is why
                                    // the field is nulled next.
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    // Clearing the list as well keeps both fields null together,
                                    // so the next add runs Init again.
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Same add and remove pattern as OnProgress, using the OnComplete delegate field of a sink
        /// in the shared list.
        /// </summary>
        public event IUploadTaskEvents_OnCompleteEventHandler OnComplete {
            add {
                lock (this) {
                    if ((this.m_ConnectionPoint == null)) {
                        this.Init();
                    }
                    IUploadTaskEvents_SinkHelper sinkHelper = new IUploadTaskEvents_SinkHelper();
                    int cookie = 0;
                    this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                    sinkHelper.m_dwCookie = cookie;
                    sinkHelper.m_OnCompleteDelegate = value;
                    this.m_aEventSinkHelpers.Add(sinkHelper);
                }
            }
            remove {
                lock (this) {
                    if ((this.m_aEventSinkHelpers != null)) {
                        int i = 0;
                        int count = this.m_aEventSinkHelpers.Count;
                        for (
                        ; (i < count); i = (i + 1)) {
                            IUploadTaskEvents_SinkHelper sinkHelper = ((IUploadTaskEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            if ((((sinkHelper.m_OnCompleteDelegate != null) 
                                        && sinkHelper.m_OnCompleteDelegate.Equals(value)) 
                                        == true)) {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if ((count <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Same pattern again, for OnStop. Teardown happens only when the sink list as a whole
        /// empties, whichever event it belongs to.
        /// </summary>
        public event IUploadTaskEvents_OnStopEventHandler OnStop {
            add {
                lock (this) {
                    if ((this.m_ConnectionPoint == null)) {
                        this.Init();
                    }
                    IUploadTaskEvents_SinkHelper sinkHelper = new IUploadTaskEvents_SinkHelper();
                    int cookie = 0;
                    this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                    sinkHelper.m_dwCookie = cookie;
                    sinkHelper.m_OnStopDelegate = value;
                    this.m_aEventSinkHelpers.Add(sinkHelper);
                }
            }
            remove {
                lock (this) {
                    if ((this.m_aEventSinkHelpers != null)) {
                        int i = 0;
                        int count = this.m_aEventSinkHelpers.Count;
                        for (
                        ; (i < count); i = (i + 1)) {
                            IUploadTaskEvents_SinkHelper sinkHelper = ((IUploadTaskEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            if ((((sinkHelper.m_OnStopDelegate != null) 
                                        && sinkHelper.m_OnStopDelegate.Equals(value)) 
                                        == true)) {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if ((count <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// The argument must implement IConnectionPointContainer, or the cast throws
        /// InvalidCastException. No COM call happens until the first handler is added.
        /// </summary>
        public IUploadTaskEvents_EventProvider(object A_1) {
            this.m_aEventSinkHelpers = null;
            this.m_ConnectionPoint = null;
            // Only a weak reference is kept. The caller must keep the source alive for as long as
            // handlers are added or removed.
            this.m_wkConnectionPointContainer = new System.WeakReference(((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(A_1)), false);
        }
        
        /// <summary>
        /// Unadvises every sink still connected and releases the connection point, as removing the
        /// last handler does.
        /// </summary>
        public void Dispose() {
            // Takes the same lock as add and remove, so Dispose cannot run while a subscription is
            // being changed.
            lock (this) {
                // A non-null connection point implies a non-null list, so the loop is safe.
                // Calling Dispose a second time finds null and skips the whole block.
                if ((this.m_ConnectionPoint != null)) {
                    // Each remaining sink is unadvised by its own cookie before the shared
                    // connection point is released.
                    foreach (IUploadTaskEvents_SinkHelper sinkHelper in this.m_aEventSinkHelpers) {
                        this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                    this.m_ConnectionPoint = null;
                    this.m_aEventSinkHelpers = null;
                }
            }
            // This runs even when nothing was connected.
            System.GC.SuppressFinalize(this);
        }
    }
    
    /// <summary>
    /// Queue counterpart of the task sink. Every callback also carries a leading string argument,
    /// which is forwarded unchanged to the handler.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class IUploadQueueEvents_SinkHelper : IUploadQueueEvents {
        
        /// <summary>
        /// As with the task sink, the provider fills only one of these four delegate fields per
        /// sink.
        /// </summary>
        public IUploadQueueEvents_OnProgressEventHandler m_OnProgressDelegate;
        
        public IUploadQueueEvents_OnStartEventHandler m_OnStartDelegate;
        
        public IUploadQueueEvents_OnCompleteEventHandler m_OnCompleteDelegate;
        
        public IUploadQueueEvents_OnStopEventHandler m_OnStopDelegate;
        
        public int m_dwCookie;
        
        /// <summary>
        /// Forwards both arguments only when a progress delegate was assigned. Otherwise the call
        /// is ignored.
        /// </summary>
        public void OnProgress(string A_1, int A_2) {
            if ((this.m_OnProgressDelegate != null)) {
                this.m_OnProgressDelegate(A_1, A_2);
            }
        }
        
        /// <summary>
        /// The start callback has only the string argument. It is dropped on sinks that were
        /// created for another event.
        /// </summary>
        public void OnStart(string A_1) {
            if ((this.m_OnStartDelegate != null)) {
                this.m_OnStartDelegate(A_1);
            }
        }
        
        /// <summary>
        /// Passes the string and the result object straight through to the handler.
        /// </summary>
        public void OnComplete(string A_1, IUploadResult A_2) {
            if ((this.m_OnCompleteDelegate != null)) {
                this.m_OnCompleteDelegate(A_1, A_2);
            }
        }
        
        /// <summary>
        /// The stop reason is forwarded together with its string, with no checks on either value.
        /// </summary>
        public void OnStop(string A_1, TaskStopReason A_2) {
            if ((this.m_OnStopDelegate != null)) {
                this.m_OnStopDelegate(A_1, A_2);
            }
        }
        
        /// <summary>
        /// Internal, so only code in this assembly creates sinks. All four delegates start null
        /// until the provider assigns one.
        /// </summary>
        internal IUploadQueueEvents_SinkHelper() {
            this.m_dwCookie = 0;
            this.m_OnProgressDelegate = null;
            this.m_OnStartDelegate = null;
            this.m_OnCompleteDelegate = null;
            this.m_OnStopDelegate = null;
        }
    }
    
    /// <summary>
    /// Queue-event provider. It has the same lifecycle as the task provider: lazy Init on the first
    /// add, one sink and one cookie per handler, teardown when the shared list empties, and Dispose
    /// to unadvise whatever remains.
    /// </summary>
    internal sealed class IUploadQueueEvents_EventProvider : IUploadQueueEvents_Event, System.IDisposable {
        
        private System.WeakReference m_wkConnectionPointContainer;
        
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        private void Init() {
            // IID of the queue's outgoing interface. If it names no connection point on the
            // container, FindConnectionPoint throws and nothing is set.
            System.Guid g = new System.Guid(new byte[] {
                        129,
                        41,
                        114,
                        111,
                        146,
                        94,
                        225,
                        17,
                        159,
                        80,
                        0,
                        22,
                        118,
                        88,
                        109,
                        248});
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pICP = null;
            ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(this.m_wkConnectionPointContainer.Target)).FindConnectionPoint(ref g, out pICP);
            this.m_ConnectionPoint = pICP;
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        /// <summary>
        /// Each add advises a separate sink, so progress, start, complete and stop handlers all
        /// count toward the same shared list.
        /// </summary>
        public event IUploadQueueEvents_OnProgressEventHandler OnProgress {
            add {
                lock (this) {
                    if ((this.m_ConnectionPoint == null)) {
                        this.Init();
                    }
                    IUploadQueueEvents_SinkHelper sinkHelper = new IUploadQueueEvents_SinkHelper();
                    int cookie = 0;
                    this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                    sinkHelper.m_dwCookie = cookie;
                    sinkHelper.m_OnProgressDelegate = value;
                    this.m_aEventSinkHelpers.Add(sinkHelper);
                }
            }
            remove {
                lock (this) {
                    if ((this.m_aEventSinkHelpers != null)) {
                        int i = 0;
                        int count = this.m_aEventSinkHelpers.Count;
                        for (
                        ; (i < count); i = (i + 1)) {
                            IUploadQueueEvents_SinkHelper sinkHelper = ((IUploadQueueEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            if ((((sinkHelper.m_OnProgressDelegate != null) 
                                        && sinkHelper.m_OnProgressDelegate.Equals(value)) 
                                        == true)) {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if ((count <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern, using the OnStart delegate field. Removing a start handler tears down the
        /// connection only if it was the last sink of any kind.
        /// </summary>
        public event IUploadQueueEvents_OnStartEventHandler OnStart {
            add {
                lock (this) {
                    if ((this.m_ConnectionPoint == null)) {
                        this.Init();
                    }
                    IUploadQueueEvents_SinkHelper sinkHelper = new IUploadQueueEvents_SinkHelper();
                    int cookie = 0;
                    this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                    sinkHelper.m_dwCookie = cookie;
                    sinkHelper.m_OnStartDelegate = value;
                    this.m_aEventSinkHelpers.Add(sinkHelper);
                }
            }
            remove {
                lock (this) {
                    if ((this.m_aEventSinkHelpers != null)) {
                        int i = 0;
                        int count = this.m_aEventSinkHelpers.Count;
                        for (
                        ; (i < count); i = (i + 1)) {
                            IUploadQueueEvents_SinkHelper sinkHelper = ((IUploadQueueEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            if ((((sinkHelper.m_OnStartDelegate != null) 
                                        && sinkHelper.m_OnStartDelegate.Equals(value)) 
                                        == true)) {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if ((count <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Same pattern, using the OnComplete delegate field of a sink in the shared list.
        /// </summary>
        public event IUploadQueueEvents_OnCompleteEventHandler OnComplete {
            add {
                lock (this) {
                    if ((this.m_ConnectionPoint == null)) {
                        this.Init();
                    }
                    IUploadQueueEvents_SinkHelper sinkHelper = new IUploadQueueEvents_SinkHelper();
                    int cookie = 0;
                    this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                    sinkHelper.m_dwCookie = cookie;
                    sinkHelper.m_OnCompleteDelegate = value;
                    this.m_aEventSinkHelpers.Add(sinkHelper);
                }
            }
            remove {
                lock (this) {
                    if ((this.m_aEventSinkHelpers != null)) {
                        int i = 0;
                        int count = this.m_aEventSinkHelpers.Count;
                        for (
                        ; (i < count); i = (i + 1)) {
                            IUploadQueueEvents_SinkHelper sinkHelper = ((IUploadQueueEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            if ((((sinkHelper.m_OnCompleteDelegate != null) 
                                        && sinkHelper.m_OnCompleteDelegate.Equals(value)) 
                                        == true)) {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if ((count <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Same pattern, using the OnStop delegate field. Remove matches delegates by Equals and
        /// removes only the first match.
        /// </summary>
        public event IUploadQueueEvents_OnStopEventHandler OnStop {
            add {
                lock (this) {
                    if ((this.m_ConnectionPoint == null)) {
                        this.Init();
                    }
                    IUploadQueueEvents_SinkHelper sinkHelper = new IUploadQueueEvents_SinkHelper();
                    int cookie = 0;
                    this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                    sinkHelper.m_dwCookie = cookie;
                    sinkHelper.m_OnStopDelegate = value;
                    this.m_aEventSinkHelpers.Add(sinkHelper);
                }
            }
            remove {
                lock (this) {
                    if ((this.m_aEventSinkHelpers != null)) {
                        int i = 0;
                        int count = this.m_aEventSinkHelpers.Count;
                        for (
                        ; (i < count); i = (i + 1)) {
                            IUploadQueueEvents_SinkHelper sinkHelper = ((IUploadQueueEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            if ((((sinkHelper.m_OnStopDelegate != null) 
                                        && sinkHelper.m_OnStopDelegate.Equals(value)) 
                                        == true)) {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if ((count <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// The argument must implement IConnectionPointContainer or the cast throws. The connection
        /// is made later, when the first handler is added.
        /// </summary>
        public IUploadQueueEvents_EventProvider(object A_1) {
            this.m_aEventSinkHelpers = null;
            this.m_ConnectionPoint = null;
            this.m_wkConnectionPointContainer = new System.WeakReference(((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(A_1)), false);
        }
        
        /// <summary>
        /// Unadvises every sink still connected and releases the connection point, as removing the
        /// last handler does.
        /// </summary>
        public void Dispose() {
            // The lock is shared with the event accessors. A repeated call sees a null connection
            // point and does nothing but SuppressFinalize.
            lock (this) {
                if ((this.m_ConnectionPoint != null)) {
                    foreach (IUploadQueueEvents_SinkHelper sinkHelper in this.m_aEventSinkHelpers) {
                        this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                    this.m_ConnectionPoint = null;
                    this.m_aEventSinkHelpers = null;
                }
            }
            System.GC.SuppressFinalize(this);
        }
    }
}
