/*
 * Exposes a Java reader class to C# through JNI. Each property and method looks up its Java method
 * by name and signature in the shared _members table and invokes it on the wrapped Java object,
 * converting byte arrays and listener objects to and from JNI handles. Calls also flow the other
 * way: for each overridable member a lazily cached delegate points at a static n_ method, through
 * which Java reaches a managed override. The two Java listener interfaces are mirrored as C#
 * interfaces, with Invoker classes wrapping Java-side implementations and Implementor classes that
 * turn Java callbacks into the BatteryStatusAvailable and BatteryStatusChange events.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Ralnono.Bluetooth {
    /// <summary>
    /// DoNotGenerateAcw ties this class to the existing Java class at that path, so no separate
    /// Java wrapper class is produced for it and instances are of that Java class itself.
    /// </summary>
    [Register("com/ralnono/bluetooth/Acr3901us1Reader", DoNotGenerateAcw=true)]
    public class Acr3901us1Reader : Com.Ralnono.Bluetooth.BluetoothReader {
        /// <summary>
        /// Single lookup table for the JNI class and method IDs of this Java class. Every invoke
        /// below and class_ref go through it, and it also records the managed type so calls can be
        /// dispatched correctly for subclasses.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("com/ralnono/bluetooth/Acr3901us1Reader", typeof (Acr3901us1Reader));

        /// <summary>
        /// Each cb_ field starts null and caches the delegate its Get...Handler method builds on
        /// first request. These handlers are named in the Register attributes so Java can call the
        /// matching n_ method when a managed subclass overrides the member.
        /// </summary>
        static Delegate cb_getBatteryStatus;
        static Delegate cb_getCardStatus;
        static Delegate cb_authenticate_arrayB;
        static Delegate cb_enableNotification_Z;
        static Delegate cb_getDeviceInfo_I;
        static Delegate cb_powerOffCard;
        static Delegate cb_powerOnCard;
        static Delegate cb_setOnBatteryStatusAvailableListener_Lcom_ralnono_bluetooth_Acr3901us1Reader_OnBatteryStatusAvailableListener_;
        static Delegate cb_setOnBatteryStatusChangeListener_Lcom_ralnono_bluetooth_Acr3901us1Reader_OnBatteryStatusChangeListener_;
        static Delegate cb_startBonding;
        static Delegate cb_transmitApdu_arrayB;
        static Delegate cb_transmitEscapeCommand_arrayB;
        /// <summary>
        /// Weak references to the implementors behind the two events, so a later subscription can
        /// find and reuse an existing implementor without these fields alone keeping it alive.
        /// </summary>
        WeakReference weak_implementor_SetOnBatteryStatusAvailableListener;
        WeakReference weak_implementor_SetOnBatteryStatusChangeListener;
        
        /// <summary>
        /// Subscribing goes through EventHelper. The implementor in the weak reference is reused if
        /// it is still alive; otherwise the factory below makes one and it is passed to
        /// SetOnBatteryStatusAvailableListener. Then the handler is appended to its Handler
        /// delegate.
        /// </summary>
        public event EventHandler<BatteryStatusAvailableEventArgs> BatteryStatusAvailable {
            add {
                global::Java.Interop.EventHelper.AddEventHandler<Com.Ralnono.Bluetooth.Acr3901us1Reader.IOnBatteryStatusAvailableListener, Com.Ralnono.Bluetooth.Acr3901us1Reader.IOnBatteryStatusAvailableListenerImplementor>(
                        ref weak_implementor_SetOnBatteryStatusAvailableListener,
                        __CreateIOnBatteryStatusAvailableListenerImplementor,
                        SetOnBatteryStatusAvailableListener,
                        (__h) => __h.Handler += value);
            }
            // Unsubscribing removes the handler from the live implementor. When __IsEmpty then
            // reports no handlers left, the Java listener is cleared by passing null to the
            // setter, so Java no longer calls an implementor with nothing to notify.
            remove {
                global::Java.Interop.EventHelper.RemoveEventHandler<Com.Ralnono.Bluetooth.Acr3901us1Reader.IOnBatteryStatusAvailableListener, Com.Ralnono.Bluetooth.Acr3901us1Reader.IOnBatteryStatusAvailableListenerImplementor>(
                        ref weak_implementor_SetOnBatteryStatusAvailableListener,
                        IOnBatteryStatusAvailableListenerImplementor.__IsEmpty,
                        (__v) => SetOnBatteryStatusAvailableListener (null),
                        (__h) => __h.Handler -= value);
            }
        }
        
        /// <summary>
        /// Factory handed to EventHelper; the new implementor stores this reader as the sender for
        /// the events it raises.
        /// </summary>
        Com.Ralnono.Bluetooth.Acr3901us1Reader.IOnBatteryStatusAvailableListenerImplementor __CreateIOnBatteryStatusAvailableListenerImplementor ()
        {
            return new Com.Ralnono.Bluetooth.Acr3901us1Reader.IOnBatteryStatusAvailableListenerImplementor (this);
        }
        
        /// <summary>
        /// Same add and remove scheme as BatteryStatusAvailable, but backed by the change listener,
        /// its own weak reference and SetOnBatteryStatusChangeListener.
        /// </summary>
        public event EventHandler<BatteryStatusChangeEventArgs> BatteryStatusChange {
            add {
                global::Java.Interop.EventHelper.AddEventHandler<Com.Ralnono.Bluetooth.Acr3901us1Reader.IOnBatteryStatusChangeListener, Com.Ralnono.Bluetooth.Acr3901us1Reader.IOnBatteryStatusChangeListenerImplementor>(
                        ref weak_implementor_SetOnBatteryStatusChangeListener,
                        __CreateIOnBatteryStatusChangeListenerImplementor,
                        SetOnBatteryStatusChangeListener,
                        (__h) => __h.Handler += value);
            }
            // Clears the Java change listener with null once the last handler is gone, as
            // __IsEmpty decides.
            remove {
                global::Java.Interop.EventHelper.RemoveEventHandler<Com.Ralnono.Bluetooth.Acr3901us1Reader.IOnBatteryStatusChangeListener, Com.Ralnono.Bluetooth.Acr3901us1Reader.IOnBatteryStatusChangeListenerImplementor>(
                        ref weak_implementor_SetOnBatteryStatusChangeListener,
                        IOnBatteryStatusChangeListenerImplementor.__IsEmpty,
                        (__v) => SetOnBatteryStatusChangeListener (null),
                        (__h) => __h.Handler -= value);
            }
        }
        
        /// <summary>
        /// Factory for the change implementor; this reader becomes the sender of its events.
        /// </summary>
        Com.Ralnono.Bluetooth.Acr3901us1Reader.IOnBatteryStatusChangeListenerImplementor __CreateIOnBatteryStatusChangeListenerImplementor ()
        {
            return new Com.Ralnono.Bluetooth.Acr3901us1Reader.IOnBatteryStatusChangeListenerImplementor (this);
        }
        
        /// <summary>
        /// Handle of the Java class object for this type, read from _members. The new modifier
        /// hides the base reader's class_ref, so references from this type resolve to this Java
        /// class rather than the base one.
        /// </summary>
        internal static new IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }
        
        /// <summary>
        /// Returning this type's table makes inherited Java.Lang.Object code resolve members
        /// against this Java class.
        /// </summary>
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        /// <summary>
        /// ThresholdClass and ThresholdType name the Java class and managed type this wrapper
        /// stands for. Dispatch uses them to tell an instance of exactly this type from a managed
        /// subclass.
        /// </summary>
        protected override IntPtr ThresholdClass {
            get { return class_ref; }
        }

        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }
        
        /// <summary>
        /// Used by the runtime to wrap a Java object that already exists. transfer says whether
        /// this wrapper takes over the given JNI reference or leaves it with the caller.
        /// </summary>
        protected Acr3901us1Reader(IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        /// <summary>
        /// Creates a new Java object through its no-argument constructor. If Handle is already set,
        /// the Java object existed first and this managed peer is only being attached to it, so no
        /// second instance is made.
        /// </summary>
        [Register (".ctor", "()V", "")]
        public unsafe Acr3901us1Reader () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            const string __id = "()V";
            if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
                return;
            // Passing the runtime type lets a managed subclass get an instance of its own Java
            // class instead of this one. The base constructor was given IntPtr.Zero, so no handle
            // exists before this point.
            var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
            // TransferLocalRef makes this wrapper the owner of the new local reference.
            // FinishCreateInstance completes construction only after the handle is set.
            SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance (__id, this, null);
        }
        
        /// <summary>
        /// Builds on first use, then reuses, the delegate through which Java's getBatteryStatus
        /// reaches n_GetBatteryStatus. The _JniMarshal_PP_Z cast gives it its native shape: two
        /// pointers in, a boolean out.
        /// </summary>
        static Delegate GetGetBatteryStatusHandler ()
        {
            if (cb_getBatteryStatus == null)
                cb_getBatteryStatus = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_GetBatteryStatus);
            return cb_getBatteryStatus;
        }
        
        /// <summary>
        /// Entry point from Java. It finds the managed object for native__this without taking over
        /// the reference, which Java still owns, and returns BatteryStatus, so a managed override
        /// of the property supplies the answer.
        /// </summary>
        static bool n_GetBatteryStatus (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Ralnono.Bluetooth.Acr3901us1Reader __this = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.Acr3901us1Reader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.BatteryStatus;
        }
        
        /// <summary>
        /// Calls Java getBatteryStatus on the wrapped object and returns its boolean unchanged. It
        /// is virtual so a subclass can replace it, and n_GetBatteryStatus routes Java's own calls
        /// to that replacement.
        /// </summary>
        public virtual unsafe bool BatteryStatus {
            [Register("getBatteryStatus", "()Z", "GetGetBatteryStatusHandler")]
            get {
                const string __id = "getBatteryStatus.()Z";
                var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
                return __rm;
            }
        }

        /// <summary>
        /// Same lazy caching as the other handlers, here for getCardStatus.
        /// </summary>
        static Delegate GetGetCardStatusHandler ()
        {
            if (cb_getCardStatus == null)
                cb_getCardStatus = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_GetCardStatus);
            return cb_getCardStatus;
        }

        /// <summary>
        /// Java entry for getCardStatus; it forwards to the managed CardStatus, which may be
        /// overridden further.
        /// </summary>
        static bool n_GetCardStatus (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Ralnono.Bluetooth.Acr3901us1Reader __this = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.Acr3901us1Reader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.CardStatus;
        }

        /// <summary>
        /// Overrides the base reader's CardStatus. The value comes straight from Java
        /// getCardStatus, which takes no arguments.
        /// </summary>
        public override unsafe bool CardStatus {
            [Register("getCardStatus", "()Z", "GetGetCardStatusHandler")]
            get {
                const string __id = "getCardStatus.()Z";
                var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
                return __rm;
            }
        }

        /// <summary>
        /// _JniMarshal_PPL_Z adds one object reference to the native shape, here the Java byte
        /// array.
        /// </summary>
        static Delegate GetAuthenticate_arrayBHandler ()
        {
            if (cb_authenticate_arrayB == null)
                cb_authenticate_arrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_Authenticate_arrayB);
            return cb_authenticate_arrayB;
        }

        /// <summary>
        /// Java entry for authenticate. The Java array is copied into a new managed array, with
        /// null staying null, and the managed Authenticate runs on that copy. Any bytes it changed
        /// are written back into the Java array before returning, so Java sees in-place edits.
        /// </summary>
        static bool n_Authenticate_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_masterKey)
        {
            global::Com.Ralnono.Bluetooth.Acr3901us1Reader __this = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.Acr3901us1Reader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            byte[] masterKey = (byte[]) global::Android.Runtime.JNIEnv.GetArray (native_masterKey, JniHandleOwnership.DoNotTransfer, typeof (byte));
            bool __ret = __this.Authenticate (masterKey);
            if (masterKey != null)
                global::Android.Runtime.JNIEnv.CopyArray (masterKey, native_masterKey);
            return __ret;
        }

        /// <summary>
        /// Sends masterKey to Java authenticate as a separate Java byte array and returns Java's
        /// boolean result.
        /// </summary>
        [Register("authenticate", "([B)Z", "GetAuthenticate_arrayBHandler")]
        public override unsafe bool Authenticate (byte[] masterKey)
        {
            const string __id = "authenticate.([B)Z";
            // A Java copy of the managed array is made here. The finally block copies back and
            // frees it only when masterKey is non-null.
            IntPtr native_masterKey = JNIEnv.NewArray (masterKey);
            try {
                // One argument slot on the stack, holding the Java array reference.
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (native_masterKey);
                var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
                return __rm;
            } finally {
                // Copy-back runs even if the Java call throws, so bytes Java changed in its copy
                // reach the caller. For example, {1,2,3} changed by Java to {1,2,9} leaves
                // masterKey holding {1,2,9}. The local reference is then deleted so repeated calls
                // do not fill the JNI local reference table.
                if (masterKey != null) {
                    JNIEnv.CopyArray (native_masterKey, masterKey);
                    JNIEnv.DeleteLocalRef (native_masterKey);
                }
                // Keeps masterKey reachable until the call and the copy-back have finished.
                GC.KeepAlive (masterKey);
            }
        }

        /// <summary>
        /// Delegate for enableNotification; _JniMarshal_PPZ_Z adds a boolean argument.
        /// </summary>
        static Delegate GetEnableNotification_ZHandler ()
        {
            if (cb_enableNotification_Z == null)
                cb_enableNotification_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_Z) n_EnableNotification_Z);
            return cb_enableNotification_Z;
        }

        /// <summary>
        /// Java entry that passes the flag on unchanged to the possibly overridden
        /// EnableNotification.
        /// </summary>
        static bool n_EnableNotification_Z (IntPtr jnienv, IntPtr native__this, bool enabled)
        {
            global::Com.Ralnono.Bluetooth.Acr3901us1Reader __this = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.Acr3901us1Reader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.EnableNotification (enabled);
        }

        /// <summary>
        /// Passes enabled as the only argument of Java enableNotification and returns Java's
        /// boolean reply unchanged.
        /// </summary>
        [Register("enableNotification", "(Z)Z", "GetEnableNotification_ZHandler")]
        public override unsafe bool EnableNotification (bool enabled)
        {
            const string __id = "enableNotification.(Z)Z";
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (enabled);
            var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
            return __rm;
        }

        /// <summary>
        /// Delegate for getDeviceInfo; _JniMarshal_PPI_Z adds an int argument.
        /// </summary>
        static Delegate GetGetDeviceInfo_IHandler ()
        {
            if (cb_getDeviceInfo_I == null)
                cb_getDeviceInfo_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_Z) n_GetDeviceInfo_I);
            return cb_getDeviceInfo_I;
        }

        /// <summary>
        /// Java entry that forwards infoId to the managed GetDeviceInfo.
        /// </summary>
        static bool n_GetDeviceInfo_I (IntPtr jnienv, IntPtr native__this, int infoId)
        {
            global::Com.Ralnono.Bluetooth.Acr3901us1Reader __this = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.Acr3901us1Reader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.GetDeviceInfo (infoId);
        }

        /// <summary>
        /// infoId is passed through as a Java int with no range check here. Any validation, and the
        /// boolean outcome, come from Java getDeviceInfo.
        /// </summary>
        [Register("getDeviceInfo", "(I)Z", "GetGetDeviceInfo_IHandler")]
        public override unsafe bool GetDeviceInfo (int infoId)
        {
            const string __id = "getDeviceInfo.(I)Z";
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (infoId);
            var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
            return __rm;
        }

        /// <summary>
        /// Cached delegate for powerOffCard.
        /// </summary>
        static Delegate GetPowerOffCardHandler ()
        {
            if (cb_powerOffCard == null)
                cb_powerOffCard = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_PowerOffCard);
            return cb_powerOffCard;
        }

        /// <summary>
        /// Java entry that forwards to the managed PowerOffCard.
        /// </summary>
        static bool n_PowerOffCard (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Ralnono.Bluetooth.Acr3901us1Reader __this = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.Acr3901us1Reader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.PowerOffCard ();
        }

        /// <summary>
        /// Calls Java powerOffCard with no arguments and returns its boolean unchanged.
        /// </summary>
        [Register("powerOffCard", "()Z", "GetPowerOffCardHandler")]
        public override unsafe bool PowerOffCard ()
        {
            const string __id = "powerOffCard.()Z";
            var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
            return __rm;
        }

        /// <summary>
        /// Cached delegate for powerOnCard.
        /// </summary>
        static Delegate GetPowerOnCardHandler ()
        {
            if (cb_powerOnCard == null)
                cb_powerOnCard = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_PowerOnCard);
            return cb_powerOnCard;
        }

        /// <summary>
        /// Java entry that forwards to the managed PowerOnCard.
        /// </summary>
        static bool n_PowerOnCard (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Ralnono.Bluetooth.Acr3901us1Reader __this = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.Acr3901us1Reader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.PowerOnCard ();
        }

        /// <summary>
        /// Calls Java powerOnCard with no arguments and returns its boolean unchanged.
        /// </summary>
        [Register("powerOnCard", "()Z", "GetPowerOnCardHandler")]
        public override unsafe bool PowerOnCard ()
        {
            const string __id = "powerOnCard.()Z";
            var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
            return __rm;
        }

        /// <summary>
        /// _JniMarshal_PPL_V means one object argument and no result, matching the listener setter.
        /// </summary>
        static Delegate GetSetOnBatteryStatusAvailableListener_Lcom_ralnono_bluetooth_Acr3901us1Reader_OnBatteryStatusAvailableListener_Handler ()
        {
            if (cb_setOnBatteryStatusAvailableListener_Lcom_ralnono_bluetooth_Acr3901us1Reader_OnBatteryStatusAvailableListener_ == null)
                cb_setOnBatteryStatusAvailableListener_Lcom_ralnono_bluetooth_Acr3901us1Reader_OnBatteryStatusAvailableListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOnBatteryStatusAvailableListener_Lcom_ralnono_bluetooth_Acr3901us1Reader_OnBatteryStatusAvailableListener_);
            return cb_setOnBatteryStatusAvailableListener_Lcom_ralnono_bluetooth_Acr3901us1Reader_OnBatteryStatusAvailableListener_;
        }

        /// <summary>
        /// Java entry for setOnBatteryStatusAvailableListener. It wraps native_listener as the C#
        /// interface, so a null reference gives null, and passes it to the possibly overridden
        /// setter.
        /// </summary>
        static void n_SetOnBatteryStatusAvailableListener_Lcom_ralnono_bluetooth_Acr3901us1Reader_OnBatteryStatusAvailableListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
        {
            global::Com.Ralnono.Bluetooth.Acr3901us1Reader __this = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.Acr3901us1Reader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Com.Ralnono.Bluetooth.Acr3901us1Reader.IOnBatteryStatusAvailableListener listener = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.Acr3901us1Reader.IOnBatteryStatusAvailableListener> (native_listener, JniHandleOwnership.DoNotTransfer);
            __this.SetOnBatteryStatusAvailableListener (listener);
        }

        /// <summary>
        /// Registers listener with the Java reader. The BatteryStatusAvailable event uses this same
        /// setter to install its implementor and to clear it with null.
        /// </summary>
        [Register("setOnBatteryStatusAvailableListener", "(Lcom/ralnono/bluetooth/Acr3901us1Reader$OnBatteryStatusAvailableListener;)V", "GetSetOnBatteryStatusAvailableListener_Lcom_ralnono_bluetooth_Acr3901us1Reader_OnBatteryStatusAvailableListener_Handler")]
        public virtual unsafe void SetOnBatteryStatusAvailableListener (global::Com.Ralnono.Bluetooth.Acr3901us1Reader.IOnBatteryStatusAvailableListener listener)
        {
            const string __id = "setOnBatteryStatusAvailableListener.(Lcom/ralnono/bluetooth/Acr3901us1Reader$OnBatteryStatusAvailableListener;)V";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // null becomes a null JNI reference. Otherwise the listener's own Java handle is
                // passed, so the listener must derive from Java.Lang.Object or the cast throws
                // InvalidCastException.
                __args [0] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                // Keeps listener alive until Java has received its handle.
                GC.KeepAlive (listener);
            }
        }

        /// <summary>
        /// Cached delegate for the change-listener setter, with the same one-object, void shape.
        /// </summary>
        static Delegate GetSetOnBatteryStatusChangeListener_Lcom_ralnono_bluetooth_Acr3901us1Reader_OnBatteryStatusChangeListener_Handler ()
        {
            if (cb_setOnBatteryStatusChangeListener_Lcom_ralnono_bluetooth_Acr3901us1Reader_OnBatteryStatusChangeListener_ == null)
                cb_setOnBatteryStatusChangeListener_Lcom_ralnono_bluetooth_Acr3901us1Reader_OnBatteryStatusChangeListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOnBatteryStatusChangeListener_Lcom_ralnono_bluetooth_Acr3901us1Reader_OnBatteryStatusChangeListener_);
            return cb_setOnBatteryStatusChangeListener_Lcom_ralnono_bluetooth_Acr3901us1Reader_OnBatteryStatusChangeListener_;
        }

        /// <summary>
        /// Java entry that wraps the listener reference and calls the managed
        /// SetOnBatteryStatusChangeListener.
        /// </summary>
        static void n_SetOnBatteryStatusChangeListener_Lcom_ralnono_bluetooth_Acr3901us1Reader_OnBatteryStatusChangeListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
        {
            global::Com.Ralnono.Bluetooth.Acr3901us1Reader __this = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.Acr3901us1Reader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Com.Ralnono.Bluetooth.Acr3901us1Reader.IOnBatteryStatusChangeListener listener = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.Acr3901us1Reader.IOnBatteryStatusChangeListener> (native_listener, JniHandleOwnership.DoNotTransfer);
            __this.SetOnBatteryStatusChangeListener (listener);
        }

        /// <summary>
        /// Registers the change listener with Java. The BatteryStatusChange event installs and
        /// clears its implementor through this method.
        /// </summary>
        [Register("setOnBatteryStatusChangeListener", "(Lcom/ralnono/bluetooth/Acr3901us1Reader$OnBatteryStatusChangeListener;)V", "GetSetOnBatteryStatusChangeListener_Lcom_ralnono_bluetooth_Acr3901us1Reader_OnBatteryStatusChangeListener_Handler")]
        public virtual unsafe void SetOnBatteryStatusChangeListener (global::Com.Ralnono.Bluetooth.Acr3901us1Reader.IOnBatteryStatusChangeListener listener)
        {
            const string __id = "setOnBatteryStatusChangeListener.(Lcom/ralnono/bluetooth/Acr3901us1Reader$OnBatteryStatusChangeListener;)V";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // Same null and handle rule as the other setter: null clears the listener, and a
                // non-Java.Lang.Object listener fails the cast.
                __args [0] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                // Keeps listener reachable through the Java call.
                GC.KeepAlive (listener);
            }
        }

        /// <summary>
        /// Cached delegate for startBonding, which takes no arguments and returns nothing.
        /// </summary>
        static Delegate GetStartBondingHandler ()
        {
            if (cb_startBonding == null)
                cb_startBonding = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_StartBonding);
            return cb_startBonding;
        }

        /// <summary>
        /// Java entry that forwards to the managed StartBonding.
        /// </summary>
        static void n_StartBonding (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Ralnono.Bluetooth.Acr3901us1Reader __this = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.Acr3901us1Reader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.StartBonding ();
        }

        /// <summary>
        /// Calls Java startBonding. Nothing here reports whether bonding succeeds; the method
        /// returns as soon as the Java call does.
        /// </summary>
        [Register("startBonding", "()V", "GetStartBondingHandler")]
        public virtual unsafe void StartBonding ()
        {
            const string __id = "startBonding.()V";
            _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
        }

        /// <summary>
        /// Cached delegate for transmitApdu, with one array argument and a boolean result.
        /// </summary>
        static Delegate GetTransmitApdu_arrayBHandler ()
        {
            if (cb_transmitApdu_arrayB == null)
                cb_transmitApdu_arrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_TransmitApdu_arrayB);
            return cb_transmitApdu_arrayB;
        }

        /// <summary>
        /// Java entry for transmitApdu. It copies the Java array in, runs the managed TransmitApdu,
        /// and copies any changed bytes back before returning.
        /// </summary>
        static bool n_TransmitApdu_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_apdu)
        {
            global::Com.Ralnono.Bluetooth.Acr3901us1Reader __this = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.Acr3901us1Reader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            byte[] apdu = (byte[]) global::Android.Runtime.JNIEnv.GetArray (native_apdu, JniHandleOwnership.DoNotTransfer, typeof (byte));
            bool __ret = __this.TransmitApdu (apdu);
            if (apdu != null)
                global::Android.Runtime.JNIEnv.CopyArray (apdu, native_apdu);
            return __ret;
        }

        /// <summary>
        /// Sends apdu to Java transmitApdu and returns its boolean. The bytes travel as a Java copy
        /// of the managed array.
        /// </summary>
        [Register("transmitApdu", "([B)Z", "GetTransmitApdu_arrayBHandler")]
        public override unsafe bool TransmitApdu (byte[] apdu)
        {
            const string __id = "transmitApdu.([B)Z";
            // A null apdu skips the copy-back and cleanup in finally.
            IntPtr native_apdu = JNIEnv.NewArray (apdu);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (native_apdu);
                var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
                return __rm;
            } finally {
                // Copies bytes Java wrote back into apdu, even on failure, then frees the local
                // reference.
                if (apdu != null) {
                    JNIEnv.CopyArray (native_apdu, apdu);
                    JNIEnv.DeleteLocalRef (native_apdu);
                }
                // Keeps apdu reachable until the call and the copy-back are done.
                GC.KeepAlive (apdu);
            }
        }

        /// <summary>
        /// Cached delegate for transmitEscapeCommand.
        /// </summary>
        static Delegate GetTransmitEscapeCommand_arrayBHandler ()
        {
            if (cb_transmitEscapeCommand_arrayB == null)
                cb_transmitEscapeCommand_arrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_TransmitEscapeCommand_arrayB);
            return cb_transmitEscapeCommand_arrayB;
        }

        /// <summary>
        /// Java entry for transmitEscapeCommand, using the same copy-in, call and copy-back
        /// sequence as the other array methods.
        /// </summary>
        static bool n_TransmitEscapeCommand_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_escapeCommand)
        {
            global::Com.Ralnono.Bluetooth.Acr3901us1Reader __this = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.Acr3901us1Reader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            byte[] escapeCommand = (byte[]) global::Android.Runtime.JNIEnv.GetArray (native_escapeCommand, JniHandleOwnership.DoNotTransfer, typeof (byte));
            bool __ret = __this.TransmitEscapeCommand (escapeCommand);
            if (escapeCommand != null)
                global::Android.Runtime.JNIEnv.CopyArray (escapeCommand, native_escapeCommand);
            return __ret;
        }

        /// <summary>
        /// Sends escapeCommand to Java transmitEscapeCommand and returns its boolean. The array
        /// handling matches TransmitApdu.
        /// </summary>
        [Register("transmitEscapeCommand", "([B)Z", "GetTransmitEscapeCommand_arrayBHandler")]
        public override unsafe bool TransmitEscapeCommand (byte[] escapeCommand)
        {
            const string __id = "transmitEscapeCommand.([B)Z";
            // Java copy of escapeCommand; it is freed only when escapeCommand is non-null.
            IntPtr native_escapeCommand = JNIEnv.NewArray (escapeCommand);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (native_escapeCommand);
                var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
                return __rm;
            } finally {
                // Copy-back into the caller's array, then release of the local reference, on both
                // success and failure.
                if (escapeCommand != null) {
                    JNIEnv.CopyArray (native_escapeCommand, escapeCommand);
                    JNIEnv.DeleteLocalRef (native_escapeCommand);
                }
                // Keeps escapeCommand alive through the call.
                GC.KeepAlive (escapeCommand);
            }
        }
        
        /// <summary>
        /// Wraps a Java object implementing OnBatteryStatusAvailableListener when it reaches C#, so
        /// managed code can call it through the interface. The interface's Register attribute names
        /// this class for that purpose.
        /// </summary>
        [global::Android.Runtime.Register ("com/ralnono/bluetooth/Acr3901us1Reader$OnBatteryStatusAvailableListener", DoNotGenerateAcw=true)]
        internal class IOnBatteryStatusAvailableListenerInvoker : global::Java.Lang.Object, IOnBatteryStatusAvailableListener {
            
            /// <summary>
            /// Static table for the Java interface type; it supplies the class handle used by
            /// Validate and the managed threshold type.
            /// </summary>
            static readonly JniPeerMembers _members = new XAPeerMembers ("com/ralnono/bluetooth/Acr3901us1Reader$OnBatteryStatusAvailableListener", typeof (IOnBatteryStatusAvailableListenerInvoker));

            /// <summary>
            /// Class handle of the Java interface itself, which Validate tests incoming objects
            /// against.
            /// </summary>
            static IntPtr java_class_ref {
                get { return _members.JniPeerType.PeerReference.Handle; }
            }

            public override global::Java.Interop.JniPeerMembers JniPeerMembers {
                get { return _members; }
            }

            /// <summary>
            /// Unlike the reader, the threshold class here is the wrapped object's concrete Java
            /// class from the instance field below, not the interface.
            /// </summary>
            protected override IntPtr ThresholdClass {
                get { return class_ref; }
            }

            protected override global::System.Type ThresholdType {
                get { return _members.ManagedPeerType; }
            }
            
            /// <summary>
            /// Global reference to the concrete class of the wrapped object. It is owned by this
            /// invoker, released in Dispose, and used for the method ID lookup.
            /// </summary>
            IntPtr class_ref;

            /// <summary>
            /// Returns the managed peer for a handle; transfer decides whether the returned wrapper
            /// takes over the reference.
            /// </summary>
            public static IOnBatteryStatusAvailableListener GetObject (IntPtr handle, JniHandleOwnership transfer)
            {
                return global::Java.Lang.Object.GetObject<IOnBatteryStatusAvailableListener> (handle, transfer);
            }

            /// <summary>
            /// Runs before the base constructor, so a handle that is not a listener fails right
            /// away with InvalidCastException naming its actual Java class. Otherwise the wrapper
            /// would be built and its calls would fail later.
            /// </summary>
            static IntPtr Validate (IntPtr handle)
            {
                if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
                    throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
                                JNIEnv.GetClassNameFromInstance (handle), "com.ralnono.bluetooth.Acr3901us1Reader.OnBatteryStatusAvailableListener"));
                return handle;
            }

            /// <summary>
            /// Deletes the global class reference and zeroes it, so a second Dispose does not
            /// delete it again. Then the base releases the object handle.
            /// </summary>
            protected override void Dispose (bool disposing)
            {
                if (this.class_ref != IntPtr.Zero)
                    JNIEnv.DeleteGlobalRef (this.class_ref);
                this.class_ref = IntPtr.Zero;
                base.Dispose (disposing);
            }

            /// <summary>
            /// After Validate passes, the object's class is fetched as a local reference and
            /// promoted to a global one that stays valid beyond the current JNI call. The local
            /// reference is freed at once.
            /// </summary>
            public IOnBatteryStatusAvailableListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
            {
                IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
                this.class_ref = JNIEnv.NewGlobalRef (local_ref);
                JNIEnv.DeleteLocalRef (local_ref);
            }

            /// <summary>
            /// Cached delegate for calls from Java into a managed implementation of the interface,
            /// built on demand by the method below.
            /// </summary>
            static Delegate cb_onBatteryStatusAvailable_Lcom_ralnono_bluetooth_BluetoothReader_II;
#pragma warning disable 0169
            static Delegate GetOnBatteryStatusAvailable_Lcom_ralnono_bluetooth_BluetoothReader_IIHandler ()
            {
                if (cb_onBatteryStatusAvailable_Lcom_ralnono_bluetooth_BluetoothReader_II == null)
                    cb_onBatteryStatusAvailable_Lcom_ralnono_bluetooth_BluetoothReader_II = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLII_V) n_OnBatteryStatusAvailable_Lcom_ralnono_bluetooth_BluetoothReader_II);
                return cb_onBatteryStatusAvailable_Lcom_ralnono_bluetooth_BluetoothReader_II;
            }

            /// <summary>
            /// Java entry that finds both the managed listener and the reader argument without
            /// taking ownership. It then calls OnBatteryStatusAvailable with the two ints
            /// unchanged; a null reader reference arrives as null.
            /// </summary>
            static void n_OnBatteryStatusAvailable_Lcom_ralnono_bluetooth_BluetoothReader_II (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, int p2)
            {
                global::Com.Ralnono.Bluetooth.Acr3901us1Reader.IOnBatteryStatusAvailableListener __this = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.Acr3901us1Reader.IOnBatteryStatusAvailableListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                global::Com.Ralnono.Bluetooth.BluetoothReader p0 = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.BluetoothReader> (native_p0, JniHandleOwnership.DoNotTransfer);
                __this.OnBatteryStatusAvailable (p0, p1, p2);
            }
#pragma warning restore 0169

            /// <summary>
            /// Method ID cached per invoker after the first call; zero means it has not been looked
            /// up yet.
            /// </summary>
            IntPtr id_onBatteryStatusAvailable_Lcom_ralnono_bluetooth_BluetoothReader_II;
            /// <summary>
            /// Forwards to the Java listener. On first use the ID of onBatteryStatusAvailable is
            /// resolved on the object's class. Then the reader handle, with null as a null
            /// reference, and both ints fill three JValue slots in that order before the void
            /// method is called.
            /// </summary>
            public unsafe void OnBatteryStatusAvailable (global::Com.Ralnono.Bluetooth.BluetoothReader p0, int p1, int p2)
            {
                if (id_onBatteryStatusAvailable_Lcom_ralnono_bluetooth_BluetoothReader_II == IntPtr.Zero)
                    id_onBatteryStatusAvailable_Lcom_ralnono_bluetooth_BluetoothReader_II = JNIEnv.GetMethodID (class_ref, "onBatteryStatusAvailable", "(Lcom/ralnono/bluetooth/BluetoothReader;II)V");
                JValue* __args = stackalloc JValue [3];
                __args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
                __args [1] = new JValue (p1);
                __args [2] = new JValue (p2);
                JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onBatteryStatusAvailable_Lcom_ralnono_bluetooth_BluetoothReader_II, __args);
            }

        }
        
        /// <summary>
        /// Immutable carrier for one BatteryStatusAvailable callback: the BluetoothReader and the
        /// two ints exactly as Java passed them, exposed read-only as P0, P1 and P2.
        /// </summary>
        public class BatteryStatusAvailableEventArgs : global::System.EventArgs {
            public BatteryStatusAvailableEventArgs (global::Com.Ralnono.Bluetooth.BluetoothReader p0, int p1, int p2)
            {
                this.p0 = p0;
                this.p1 = p1;
                this.p2 = p2;
            }
            
            global::Com.Ralnono.Bluetooth.BluetoothReader p0;
            public global::Com.Ralnono.Bluetooth.BluetoothReader P0 {
                get { return p0; }
            }
            
            int p1;
            public int P1 {
                get { return p1; }
            }
            
            int p2;
            public int P2 {
                get { return p2; }
            }
        }
        
        /// <summary>
        /// Listener that turns Java callbacks into the BatteryStatusAvailable event. The Java class
        /// registered under the mono/... name forwards its calls to this object.
        /// </summary>
        [global::Android.Runtime.Register ("mono/com/ralnono/bluetooth/Acr3901us1Reader_OnBatteryStatusAvailableListenerImplementor")]
        internal sealed class IOnBatteryStatusAvailableListenerImplementor : global::Java.Lang.Object, IOnBatteryStatusAvailableListener {
            /// <summary>
            /// The reader that created this implementor; it is handed out as the sender of the
            /// events raised here.
            /// </summary>
            object sender;
            /// <summary>
            /// Multicast delegate built up by the event accessors; null means no subscribers
            /// remain.
            /// </summary>
            public EventHandler<global::Com.Ralnono.Bluetooth.Acr3901us1Reader.BatteryStatusAvailableEventArgs> Handler;
            
            /// <summary>
            /// Creates the Java peer through its no-argument constructor and takes over the local
            /// reference before storing sender.
            /// </summary>
            public IOnBatteryStatusAvailableListenerImplementor (object sender) : base (
                    global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/ralnono/bluetooth/Acr3901us1Reader_OnBatteryStatusAvailableListenerImplementor", "()V"),
                    JniHandleOwnership.TransferLocalRef)
            {
                global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
                this.sender = sender;
            }
            
            /// <summary>
            /// Handler is copied to a local first, so a handler removed on another thread between
            /// the null check and the call cannot cause a NullReferenceException. With no
            /// subscribers, the callback is dropped.
            /// </summary>
            public void OnBatteryStatusAvailable (global::Com.Ralnono.Bluetooth.BluetoothReader p0, int p1, int p2)
            {
                var __h = Handler;
                if (__h != null)
                    __h (sender, new global::Com.Ralnono.Bluetooth.Acr3901us1Reader.BatteryStatusAvailableEventArgs (p0, p1, p2));
            }
            
            /// <summary>
            /// Queried by the event's remove accessor. It becomes true once the last handler is
            /// gone, and that triggers clearing the Java listener.
            /// </summary>
            internal static bool __IsEmpty (IOnBatteryStatusAvailableListenerImplementor value)
            {
                return value.Handler == null;
            }
        }

        /// <summary>
        /// Same wrapping pattern as IOnBatteryStatusAvailableListenerInvoker, for the change
        /// listener, whose callback carries a reader and one int.
        /// </summary>
        [global::Android.Runtime.Register ("com/ralnono/bluetooth/Acr3901us1Reader$OnBatteryStatusChangeListener", DoNotGenerateAcw=true)]
        internal class IOnBatteryStatusChangeListenerInvoker : global::Java.Lang.Object, IOnBatteryStatusChangeListener {
            
            /// <summary>
            /// Static table for the change-listener interface type.
            /// </summary>
            static readonly JniPeerMembers _members = new XAPeerMembers ("com/ralnono/bluetooth/Acr3901us1Reader$OnBatteryStatusChangeListener", typeof (IOnBatteryStatusChangeListenerInvoker));

            /// <summary>
            /// Interface class handle used only by Validate.
            /// </summary>
            static IntPtr java_class_ref {
                get { return _members.JniPeerType.PeerReference.Handle; }
            }

            public override global::Java.Interop.JniPeerMembers JniPeerMembers {
                get { return _members; }
            }

            protected override IntPtr ThresholdClass {
                get { return class_ref; }
            }

            protected override global::System.Type ThresholdType {
                get { return _members.ManagedPeerType; }
            }
            
            /// <summary>
            /// Global reference to the wrapped object's concrete class, released in Dispose.
            /// </summary>
            IntPtr class_ref;

            /// <summary>
            /// Returns the managed peer for a change-listener handle.
            /// </summary>
            public static IOnBatteryStatusChangeListener GetObject (IntPtr handle, JniHandleOwnership transfer)
            {
                return global::Java.Lang.Object.GetObject<IOnBatteryStatusChangeListener> (handle, transfer);
            }

            /// <summary>
            /// Rejects handles that are not change listeners with InvalidCastException before any
            /// wrapper is built.
            /// </summary>
            static IntPtr Validate (IntPtr handle)
            {
                if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
                    throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
                                JNIEnv.GetClassNameFromInstance (handle), "com.ralnono.bluetooth.Acr3901us1Reader.OnBatteryStatusChangeListener"));
                return handle;
            }

            /// <summary>
            /// Frees the global class reference once, guarded by the zero check, and then disposes
            /// the base.
            /// </summary>
            protected override void Dispose (bool disposing)
            {
                if (this.class_ref != IntPtr.Zero)
                    JNIEnv.DeleteGlobalRef (this.class_ref);
                this.class_ref = IntPtr.Zero;
                base.Dispose (disposing);
            }

            /// <summary>
            /// Promotes the object's class to a global reference and frees the temporary local one.
            /// </summary>
            public IOnBatteryStatusChangeListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
            {
                IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
                this.class_ref = JNIEnv.NewGlobalRef (local_ref);
                JNIEnv.DeleteLocalRef (local_ref);
            }

            /// <summary>
            /// Cached delegate for Java calls into a managed change-listener implementation.
            /// </summary>
            static Delegate cb_onBatteryStatusChange_Lcom_ralnono_bluetooth_BluetoothReader_I;
#pragma warning disable 0169
            static Delegate GetOnBatteryStatusChange_Lcom_ralnono_bluetooth_BluetoothReader_IHandler ()
            {
                if (cb_onBatteryStatusChange_Lcom_ralnono_bluetooth_BluetoothReader_I == null)
                    cb_onBatteryStatusChange_Lcom_ralnono_bluetooth_BluetoothReader_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLI_V) n_OnBatteryStatusChange_Lcom_ralnono_bluetooth_BluetoothReader_I);
                return cb_onBatteryStatusChange_Lcom_ralnono_bluetooth_BluetoothReader_I;
            }

            /// <summary>
            /// Java entry that finds the listener and reader peers and forwards the int unchanged.
            /// </summary>
            static void n_OnBatteryStatusChange_Lcom_ralnono_bluetooth_BluetoothReader_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
            {
                global::Com.Ralnono.Bluetooth.Acr3901us1Reader.IOnBatteryStatusChangeListener __this = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.Acr3901us1Reader.IOnBatteryStatusChangeListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                global::Com.Ralnono.Bluetooth.BluetoothReader p0 = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.BluetoothReader> (native_p0, JniHandleOwnership.DoNotTransfer);
                __this.OnBatteryStatusChange (p0, p1);
            }
#pragma warning restore 0169

            /// <summary>
            /// Per-invoker method ID, resolved on the first call.
            /// </summary>
            IntPtr id_onBatteryStatusChange_Lcom_ralnono_bluetooth_BluetoothReader_I;
            /// <summary>
            /// Resolves onBatteryStatusChange on first use, packs the reader handle and the int
            /// into two JValue slots, and calls the void Java method.
            /// </summary>
            public unsafe void OnBatteryStatusChange (global::Com.Ralnono.Bluetooth.BluetoothReader p0, int p1)
            {
                if (id_onBatteryStatusChange_Lcom_ralnono_bluetooth_BluetoothReader_I == IntPtr.Zero)
                    id_onBatteryStatusChange_Lcom_ralnono_bluetooth_BluetoothReader_I = JNIEnv.GetMethodID (class_ref, "onBatteryStatusChange", "(Lcom/ralnono/bluetooth/BluetoothReader;I)V");
                JValue* __args = stackalloc JValue [2];
                __args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
                __args [1] = new JValue (p1);
                JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onBatteryStatusChange_Lcom_ralnono_bluetooth_BluetoothReader_I, __args);
            }

        }
        
        /// <summary>
        /// Immutable carrier for one BatteryStatusChange callback: the reader and one int as Java
        /// passed them, read-only through P0 and P1.
        /// </summary>
        public class BatteryStatusChangeEventArgs : global::System.EventArgs {
            public BatteryStatusChangeEventArgs (global::Com.Ralnono.Bluetooth.BluetoothReader p0, int p1)
            {
                this.p0 = p0;
                this.p1 = p1;
            }
            
            global::Com.Ralnono.Bluetooth.BluetoothReader p0;
            public global::Com.Ralnono.Bluetooth.BluetoothReader P0 {
                get { return p0; }
            }
            
            int p1;
            public int P1 {
                get { return p1; }
            }
        }
        
        /// <summary>
        /// Listener that turns Java change callbacks into the BatteryStatusChange event, mirroring
        /// the available-listener implementor.
        /// </summary>
        [global::Android.Runtime.Register ("mono/com/ralnono/bluetooth/Acr3901us1Reader_OnBatteryStatusChangeListenerImplementor")]
        internal sealed class IOnBatteryStatusChangeListenerImplementor : global::Java.Lang.Object, IOnBatteryStatusChangeListener {
            /// <summary>
            /// Reader passed to the constructor and used as the sender of each change event.
            /// </summary>
            object sender;
            /// <summary>
            /// Handlers added and removed by the event accessors; null means none remain.
            /// </summary>
            public EventHandler<global::Com.Ralnono.Bluetooth.Acr3901us1Reader.BatteryStatusChangeEventArgs> Handler;
            
            /// <summary>
            /// Builds the Java peer with its no-argument constructor, then stores sender.
            /// </summary>
            public IOnBatteryStatusChangeListenerImplementor (object sender) : base (
                    global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/ralnono/bluetooth/Acr3901us1Reader_OnBatteryStatusChangeListenerImplementor", "()V"),
                    JniHandleOwnership.TransferLocalRef)
            {
                global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
                this.sender = sender;
            }
            
            /// <summary>
            /// Snapshots Handler before testing and calling it, so a concurrent removal cannot null
            /// it mid-call. The callback is ignored when no handler is attached.
            /// </summary>
            public void OnBatteryStatusChange (global::Com.Ralnono.Bluetooth.BluetoothReader p0, int p1)
            {
                var __h = Handler;
                if (__h != null)
                    __h (sender, new global::Com.Ralnono.Bluetooth.Acr3901us1Reader.BatteryStatusChangeEventArgs (p0, p1));
            }
            
            /// <summary>
            /// True when no handlers remain, which makes the event clear the Java change listener.
            /// </summary>
            internal static bool __IsEmpty (IOnBatteryStatusChangeListenerImplementor value)
            {
                return value.Handler == null;
            }
        }
        
        /// <summary>
        /// The third Register argument names the invoker class used when a Java object implementing
        /// this interface must be seen from C#. The connector string on the method tells the
        /// runtime which static handler serves managed implementations.
        /// </summary>
        [global::Android.Runtime.Register ("com/ralnono/bluetooth/Acr3901us1Reader$OnBatteryStatusAvailableListener", "", "Com.Ralnono.Bluetooth.Acr3901us1Reader/IOnBatteryStatusAvailableListenerInvoker")]
        public interface IOnBatteryStatusAvailableListener : global::Android.Runtime.IJavaObject, IDisposable, global::Java.Interop.IJavaPeerable {

            // Metadata.xml XPath method reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='Acr3901us1Reader.OnBatteryStatusAvailableListener']/method[@name='onBatteryStatusAvailable' and count(parameter)=3 and parameter[1][@type='com.ralnono.bluetooth.BluetoothReader'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
            [Register ("onBatteryStatusAvailable", "(Lcom/ralnono/bluetooth/BluetoothReader;II)V", "GetOnBatteryStatusAvailable_Lcom_ralnono_bluetooth_BluetoothReader_IIHandler:Com.Ralnono.Bluetooth.Acr3901us1Reader/IOnBatteryStatusAvailableListenerInvoker, AcrBinding")]
            void OnBatteryStatusAvailable (global::Com.Ralnono.Bluetooth.BluetoothReader p0, int p1, int p2);

        }
        
        /// <summary>
        /// Registered like the available-listener interface: the invoker class wraps Java
        /// implementations, and the connector on onBatteryStatusChange points Java calls at the
        /// invoker's static handler.
        /// </summary>
        [global::Android.Runtime.Register ("com/ralnono/bluetooth/Acr3901us1Reader$OnBatteryStatusChangeListener", "", "Com.Ralnono.Bluetooth.Acr3901us1Reader/IOnBatteryStatusChangeListenerInvoker")]
        public interface IOnBatteryStatusChangeListener : global::Android.Runtime.IJavaObject, IDisposable, global::Java.Interop.IJavaPeerable {

            // Metadata.xml XPath method reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='Acr3901us1Reader.OnBatteryStatusChangeListener']/method[@name='onBatteryStatusChange' and count(parameter)=2 and parameter[1][@type='com.ralnono.bluetooth.BluetoothReader'] and parameter[2][@type='int']]"
            [Register ("onBatteryStatusChange", "(Lcom/ralnono/bluetooth/BluetoothReader;I)V", "GetOnBatteryStatusChange_Lcom_ralnono_bluetooth_BluetoothReader_IHandler:Com.Ralnono.Bluetooth.Acr3901us1Reader/IOnBatteryStatusChangeListenerInvoker, AcrBinding")]
            void OnBatteryStatusChange (global::Com.Ralnono.Bluetooth.BluetoothReader p0, int p1);

        }
    }
}
