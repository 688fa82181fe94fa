/*
 * Lets .NET code on Android call and extend the Java BluetoothReader class through JNI. Calls from
 * .NET to Java go through _members, which resolves Java methods and fields from "name.signature"
 * keys. Calls from Java into .NET arrive at static n_ entry points, reached by delegates that the
 * Get...Handler methods build; the runtime finds those methods by the names in each Register
 * attribute. A .NET subclass must implement the eight abstract reader operations, and any byte
 * array they receive is copied in from Java and copied back afterwards. Results come back through
 * nine listener interfaces, each with an Invoker, an Implementor and an EventArgs class. Each
 * public event registers one weakly held Implementor through the matching Set...Listener method.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Ralnono.Bluetooth {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='BluetoothReader']"
	[global::Android.Runtime.Register ("com/ralnono/bluetooth/BluetoothReader", DoNotGenerateAcw=true)]
	public abstract class BluetoothReader : global::Java.Lang.Object {
		
		/// <summary>
		/// Shared by every instance and subclass. It holds the Java class for the name given here
		/// and caches the method and field IDs that the setters, field properties and constructor
		/// look up by "name.signature" key. Each key is resolved against Java once, not on every
		/// call.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/ralnono/bluetooth/BluetoothReader", typeof (BluetoothReader));

		/// <summary>
		/// Returning the static _members makes the Java.Lang.Object base class do its own member
		/// lookups through the same cache as this class.
		/// </summary>
		public override JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Raw handle of the Java class object. It stays owned by _members, so code that reads it
		/// must never delete it. ThresholdClass returns the same value.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// ThresholdClass and ThresholdType tell the Java.Lang.Object base which Java class and
		/// .NET type this wrapper stands for. The runtime compares them with an instance's actual
		/// type when it dispatches calls on subclasses.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime to wrap a Java object that already exists. transfer decides whether
		/// this wrapper takes over javaReference, and must release it later, or only borrows it. No
		/// Java constructor runs on this path, unlike the parameterless constructor further down.
		/// </summary>
		protected BluetoothReader (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Holds the delegate Java calls for getCardStatus once it has been built. Being static, it
		/// is shared by every subclass. It keeps that delegate referenced for as long as native
		/// code may call it.
		/// </summary>
		static Delegate cb_getCardStatus;
#pragma warning disable 0169
		/// <summary>
		/// Never called from this class. Its name is the third argument of the Register attribute
		/// on CardStatus, and the runtime finds it by that string when a .NET subclass is
		/// registered with Java, so renaming it without changing the string breaks the link. The
		/// first call builds the delegate and later calls return the cached one.
		/// </summary>
		static Delegate GetGetCardStatusHandler ()
		{
			if (cb_getCardStatus == null) {
				cb_getCardStatus = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_GetCardStatus);
			}
			return cb_getCardStatus;
		}

		/// <summary>
		/// Entry point Java reaches when getCardStatus runs on an object backed by a .NET subclass.
		/// native__this is mapped back to that managed instance, and the subclass's CardStatus
		/// getter supplies the result. DoNotTransfer is used because the reference Java passed
		/// belongs to the JNI call frame, not to the wrapper.
		/// </summary>
		static bool n_GetCardStatus (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Ralnono.Bluetooth.BluetoothReader __this = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.BluetoothReader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.CardStatus;
		}
#pragma warning restore 0169
		/// <summary>
		/// Delegate cache for authenticate, filled the first time GetAuthenticate_arrayBHandler
		/// runs. That handler name is referenced from the Register attribute on Authenticate.
		/// </summary>
		static Delegate cb_authenticate_arrayB;
#pragma warning disable 0169
		static Delegate GetAuthenticate_arrayBHandler ()
		{
			if (cb_authenticate_arrayB == null) {
				cb_authenticate_arrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_Authenticate_arrayB);
			}
			return cb_authenticate_arrayB;
		}

		/// <summary>
		/// Java-to-.NET path for authenticate(byte[]). The byte array crosses as a copy, not as
		/// shared memory: one copy is made before the call and one after it.
		/// </summary>
		static bool n_Authenticate_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Ralnono.Bluetooth.BluetoothReader __this = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.BluetoothReader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Copies the Java array into a newly allocated managed byte[], and a Java null arrives
			// as a null p0. For example, a 16-element Java array becomes a fresh byte[16] holding
			// the same values, and Authenticate works on that copy.
			byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
			bool __ret = __this.Authenticate (p0);
			// Writes the managed array back into the Java array after Authenticate returns. If the
			// override changed p0[0], the Java caller sees the change. This is skipped for null
			// because there is no Java array to write to. It runs whether the result is true or
			// false; only an exception thrown by the override skips it.
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
			return __ret;
		}
#pragma warning restore 0169
		static Delegate cb_enableNotification_Z;
#pragma warning disable 0169
		/// <summary>
		/// Lazily builds the delegate for enableNotification; the Register attribute on
		/// EnableNotification names this method.
		/// </summary>
		static Delegate GetEnableNotification_ZHandler ()
		{
			if (cb_enableNotification_Z == null) {
				cb_enableNotification_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_Z) n_EnableNotification_Z);
			}
			return cb_enableNotification_Z;
		}

		/// <summary>
		/// The JNI boolean parameter arrives already as a bool, so, unlike the array entry points,
		/// nothing needs copying back after EnableNotification returns.
		/// </summary>
		static bool n_EnableNotification_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Ralnono.Bluetooth.BluetoothReader __this = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.BluetoothReader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.EnableNotification (p0);
		}
#pragma warning restore 0169
		static Delegate cb_getDeviceInfo_I;
#pragma warning disable 0169
		static Delegate GetGetDeviceInfo_IHandler ()
		{
			if (cb_getDeviceInfo_I == null) {
				cb_getDeviceInfo_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_Z) n_GetDeviceInfo_I);
			}
			return cb_getDeviceInfo_I;
		}

		/// <summary>
		/// The int argument goes to GetDeviceInfo unchanged. Nothing here checks it against the
		/// DeviceInfo... constants, so any int reaches the override.
		/// </summary>
		static bool n_GetDeviceInfo_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Ralnono.Bluetooth.BluetoothReader __this = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.BluetoothReader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.GetDeviceInfo (p0);
		}
#pragma warning restore 0169
		static Delegate cb_powerOffCard;
#pragma warning disable 0169
		/// <summary>
		/// Uses the same delegate signature as getCardStatus and powerOnCard, because all three
		/// take no Java arguments and return a boolean.
		/// </summary>
		static Delegate GetPowerOffCardHandler ()
		{
			if (cb_powerOffCard == null) {
				cb_powerOffCard = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_PowerOffCard);
			}
			return cb_powerOffCard;
		}

		/// <summary>
		/// The bool returned by the PowerOffCard override becomes the Java return value directly,
		/// with no conversion or state kept here.
		/// </summary>
		static bool n_PowerOffCard (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Ralnono.Bluetooth.BluetoothReader __this = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.BluetoothReader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.PowerOffCard ();
		}
#pragma warning restore 0169
		static Delegate cb_powerOnCard;
#pragma warning disable 0169
		static Delegate GetPowerOnCardHandler ()
		{
			if (cb_powerOnCard == null) {
				cb_powerOnCard = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_PowerOnCard);
			}
			return cb_powerOnCard;
		}

		/// <summary>
		/// Reaches the PowerOnCard override of the instance Java called on. This class keeps no
		/// state between powerOnCard and powerOffCard, so any ordering rule between them lives in
		/// the override.
		/// </summary>
		static bool n_PowerOnCard (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Ralnono.Bluetooth.BluetoothReader __this = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.BluetoothReader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.PowerOnCard ();
		}
#pragma warning restore 0169
		static Delegate cb_setOnAtrAvailableListener_Lcom_ralnono_bluetooth_BluetoothReader_OnAtrAvailableListener_;
#pragma warning disable 0169
		/// <summary>
		/// Built for Java calls to setOnAtrAvailableListener on a .NET subclass that overrides
		/// SetOnAtrAvailableListener. This method's name is the third Register argument on that
		/// setter, and the delegate is created only once.
		/// </summary>
		static Delegate GetSetOnAtrAvailableListener_Lcom_ralnono_bluetooth_BluetoothReader_OnAtrAvailableListener_Handler ()
		{
			if (cb_setOnAtrAvailableListener_Lcom_ralnono_bluetooth_BluetoothReader_OnAtrAvailableListener_ == null)
				cb_setOnAtrAvailableListener_Lcom_ralnono_bluetooth_BluetoothReader_OnAtrAvailableListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOnAtrAvailableListener_Lcom_ralnono_bluetooth_BluetoothReader_OnAtrAvailableListener_);
			return cb_setOnAtrAvailableListener_Lcom_ralnono_bluetooth_BluetoothReader_OnAtrAvailableListener_;
		}

		/// <summary>
		/// Maps both the reader and the listener from raw handles before calling the virtual
		/// setter, so a .NET override receives a typed listener.
		/// </summary>
		static void n_SetOnAtrAvailableListener_Lcom_ralnono_bluetooth_BluetoothReader_OnAtrAvailableListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
		{
			global::Com.Ralnono.Bluetooth.BluetoothReader __this = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.BluetoothReader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// A zero handle gives a null listener. A Java listener with no .NET peer comes back
			// wrapped in IOnAtrAvailableListenerInvoker, the type named in the interface's
			// Register attribute. A listener that started on the .NET side comes back as its
			// original object.
			global::Com.Ralnono.Bluetooth.BluetoothReader.IOnAtrAvailableListener? listener = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.BluetoothReader.IOnAtrAvailableListener> (native_listener, JniHandleOwnership.DoNotTransfer);
			__this.SetOnAtrAvailableListener (listener);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='BluetoothReader']/method[@name='setOnAtrAvailableListener' and count(parameter)=1 and parameter[1][@type='com.ralnono.bluetooth.BluetoothReader.OnAtrAvailableListener']]"
		[Register ("setOnAtrAvailableListener", "(Lcom/ralnono/bluetooth/BluetoothReader$OnAtrAvailableListener;)V", "GetSetOnAtrAvailableListener_Lcom_ralnono_bluetooth_BluetoothReader_OnAtrAvailableListener_Handler")]
		public virtual unsafe void SetOnAtrAvailableListener (global::Com.Ralnono.Bluetooth.BluetoothReader.IOnAtrAvailableListener? listener)
		{
			// The try/finally makes the KeepAlive below run even when the Java call throws.
			try {
				// One argument slot on the stack. It is valid only until this method returns,
				// which is all the JNI call needs.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null listener is sent as a zero handle, which Java sees as null, so
				// SetOnAtrAvailableListener(null) passes null to Java. A non-null listener must be
				// a Java.Lang.Object at runtime, otherwise this cast throws InvalidCastException.
				__args [0] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
				// The key string must match the Java method's name and signature exactly. _members
				// resolves it once and calls virtually, so a Java subclass override of the setter
				// runs instead of the base version.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setOnAtrAvailableListener.(Lcom/ralnono/bluetooth/BluetoothReader$OnAtrAvailableListener;)V", this, __args);
			} finally {
				// Keeps the listener wrapper reachable until the Java call has returned. Otherwise
				// the collector could finalize it, and release its handle, while Java is still
				// using that handle.
				GC.KeepAlive (listener);
			}
		}
		static Delegate cb_setOnAuthenticationCompleteListener_Lcom_ralnono_bluetooth_BluetoothReader_OnAuthenticationCompleteListener_;
#pragma warning disable 0169
		static Delegate GetSetOnAuthenticationCompleteListener_Lcom_ralnono_bluetooth_BluetoothReader_OnAuthenticationCompleteListener_Handler ()
		{
			if (cb_setOnAuthenticationCompleteListener_Lcom_ralnono_bluetooth_BluetoothReader_OnAuthenticationCompleteListener_ == null)
				cb_setOnAuthenticationCompleteListener_Lcom_ralnono_bluetooth_BluetoothReader_OnAuthenticationCompleteListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOnAuthenticationCompleteListener_Lcom_ralnono_bluetooth_BluetoothReader_OnAuthenticationCompleteListener_);
			return cb_setOnAuthenticationCompleteListener_Lcom_ralnono_bluetooth_BluetoothReader_OnAuthenticationCompleteListener_;
		}

		/// <summary>
		/// Entry point for Java calling setOnAuthenticationCompleteListener on a .NET subclass. It
		/// maps the listener handle the same way the ATR entry point does, then calls the virtual
		/// setter.
		/// </summary>
		static void n_SetOnAuthenticationCompleteListener_Lcom_ralnono_bluetooth_BluetoothReader_OnAuthenticationCompleteListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
		{
			global::Com.Ralnono.Bluetooth.BluetoothReader __this = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.BluetoothReader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Zero becomes null. Otherwise the object is either its existing .NET peer or a new
			// IOnAuthenticationCompleteListenerInvoker around the Java listener.
			global::Com.Ralnono.Bluetooth.BluetoothReader.IOnAuthenticationCompleteListener? listener = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.BluetoothReader.IOnAuthenticationCompleteListener> (native_listener, JniHandleOwnership.DoNotTransfer);
			__this.SetOnAuthenticationCompleteListener (listener);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='BluetoothReader']/method[@name='setOnAuthenticationCompleteListener' and count(parameter)=1 and parameter[1][@type='com.ralnono.bluetooth.BluetoothReader.OnAuthenticationCompleteListener']]"
		[Register ("setOnAuthenticationCompleteListener", "(Lcom/ralnono/bluetooth/BluetoothReader$OnAuthenticationCompleteListener;)V", "GetSetOnAuthenticationCompleteListener_Lcom_ralnono_bluetooth_BluetoothReader_OnAuthenticationCompleteListener_Handler")]
		public virtual unsafe void SetOnAuthenticationCompleteListener (global::Com.Ralnono.Bluetooth.BluetoothReader.IOnAuthenticationCompleteListener? listener)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
				// The AuthenticationComplete event's add and remove accessors call this same
				// method, passing their Implementor or null.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setOnAuthenticationCompleteListener.(Lcom/ralnono/bluetooth/BluetoothReader$OnAuthenticationCompleteListener;)V", this, __args);
			} finally {
				GC.KeepAlive (listener);
			}
		}
		static Delegate cb_setOnCardPowerOffCompleteListener_Lcom_ralnono_bluetooth_BluetoothReader_OnCardPowerOffCompleteListener_;
#pragma warning disable 0169
		static Delegate GetSetOnCardPowerOffCompleteListener_Lcom_ralnono_bluetooth_BluetoothReader_OnCardPowerOffCompleteListener_Handler ()
		{
			if (cb_setOnCardPowerOffCompleteListener_Lcom_ralnono_bluetooth_BluetoothReader_OnCardPowerOffCompleteListener_ == null)
				cb_setOnCardPowerOffCompleteListener_Lcom_ralnono_bluetooth_BluetoothReader_OnCardPowerOffCompleteListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOnCardPowerOffCompleteListener_Lcom_ralnono_bluetooth_BluetoothReader_OnCardPowerOffCompleteListener_);
			return cb_setOnCardPowerOffCompleteListener_Lcom_ralnono_bluetooth_BluetoothReader_OnCardPowerOffCompleteListener_;
		}

		/// <summary>
		/// Java-to-.NET path for the power-off listener setter; the listener is typed as
		/// IOnCardPowerOffCompleteListener before the virtual call.
		/// </summary>
		static void n_SetOnCardPowerOffCompleteListener_Lcom_ralnono_bluetooth_BluetoothReader_OnCardPowerOffCompleteListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
		{
			global::Com.Ralnono.Bluetooth.BluetoothReader __this = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.BluetoothReader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Ralnono.Bluetooth.BluetoothReader.IOnCardPowerOffCompleteListener? listener = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.BluetoothReader.IOnCardPowerOffCompleteListener> (native_listener, JniHandleOwnership.DoNotTransfer);
			__this.SetOnCardPowerOffCompleteListener (listener);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='BluetoothReader']/method[@name='setOnCardPowerOffCompleteListener' and count(parameter)=1 and parameter[1][@type='com.ralnono.bluetooth.BluetoothReader.OnCardPowerOffCompleteListener']]"
		[Register ("setOnCardPowerOffCompleteListener", "(Lcom/ralnono/bluetooth/BluetoothReader$OnCardPowerOffCompleteListener;)V", "GetSetOnCardPowerOffCompleteListener_Lcom_ralnono_bluetooth_BluetoothReader_OnCardPowerOffCompleteListener_Handler")]
		public virtual unsafe void SetOnCardPowerOffCompleteListener (global::Com.Ralnono.Bluetooth.BluetoothReader.IOnCardPowerOffCompleteListener? listener)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
				// CardPowerOffComplete's remove accessor calls this with null once its last
				// handler is gone, which is why a null listener has to be accepted here.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setOnCardPowerOffCompleteListener.(Lcom/ralnono/bluetooth/BluetoothReader$OnCardPowerOffCompleteListener;)V", this, __args);
			} finally {
				GC.KeepAlive (listener);
			}
		}
		static Delegate cb_setOnCardStatusAvailableListener_Lcom_ralnono_bluetooth_BluetoothReader_OnCardStatusAvailableListener_;
#pragma warning disable 0169
		static Delegate GetSetOnCardStatusAvailableListener_Lcom_ralnono_bluetooth_BluetoothReader_OnCardStatusAvailableListener_Handler ()
		{
			if (cb_setOnCardStatusAvailableListener_Lcom_ralnono_bluetooth_BluetoothReader_OnCardStatusAvailableListener_ == null)
				cb_setOnCardStatusAvailableListener_Lcom_ralnono_bluetooth_BluetoothReader_OnCardStatusAvailableListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOnCardStatusAvailableListener_Lcom_ralnono_bluetooth_BluetoothReader_OnCardStatusAvailableListener_);
			return cb_setOnCardStatusAvailableListener_Lcom_ralnono_bluetooth_BluetoothReader_OnCardStatusAvailableListener_;
		}

		/// <summary>
		/// Java-to-.NET path for setOnCardStatusAvailableListener; it behaves like the other
		/// listener entry points apart from the interface type it requests.
		/// </summary>
		static void n_SetOnCardStatusAvailableListener_Lcom_ralnono_bluetooth_BluetoothReader_OnCardStatusAvailableListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
		{
			global::Com.Ralnono.Bluetooth.BluetoothReader __this = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.BluetoothReader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Ralnono.Bluetooth.BluetoothReader.IOnCardStatusAvailableListener? listener = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.BluetoothReader.IOnCardStatusAvailableListener> (native_listener, JniHandleOwnership.DoNotTransfer);
			__this.SetOnCardStatusAvailableListener (listener);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='BluetoothReader']/method[@name='setOnCardStatusAvailableListener' and count(parameter)=1 and parameter[1][@type='com.ralnono.bluetooth.BluetoothReader.OnCardStatusAvailableListener']]"
		[Register ("setOnCardStatusAvailableListener", "(Lcom/ralnono/bluetooth/BluetoothReader$OnCardStatusAvailableListener;)V", "GetSetOnCardStatusAvailableListener_Lcom_ralnono_bluetooth_BluetoothReader_OnCardStatusAvailableListener_Handler")]
		public virtual unsafe void SetOnCardStatusAvailableListener (global::Com.Ralnono.Bluetooth.BluetoothReader.IOnCardStatusAvailableListener? listener)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
				// Each of the nine setters sends its own key string. A new listener type needs
				// both the Register signature and this key changed, because the two are looked up
				// separately.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setOnCardStatusAvailableListener.(Lcom/ralnono/bluetooth/BluetoothReader$OnCardStatusAvailableListener;)V", this, __args);
			} finally {
				GC.KeepAlive (listener);
			}
		}
		static Delegate cb_setOnCardStatusChangeListener_Lcom_ralnono_bluetooth_BluetoothReader_OnCardStatusChangeListener_;
#pragma warning disable 0169
		static Delegate GetSetOnCardStatusChangeListener_Lcom_ralnono_bluetooth_BluetoothReader_OnCardStatusChangeListener_Handler ()
		{
			if (cb_setOnCardStatusChangeListener_Lcom_ralnono_bluetooth_BluetoothReader_OnCardStatusChangeListener_ == null)
				cb_setOnCardStatusChangeListener_Lcom_ralnono_bluetooth_BluetoothReader_OnCardStatusChangeListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOnCardStatusChangeListener_Lcom_ralnono_bluetooth_BluetoothReader_OnCardStatusChangeListener_);
			return cb_setOnCardStatusChangeListener_Lcom_ralnono_bluetooth_BluetoothReader_OnCardStatusChangeListener_;
		}

		/// <summary>
		/// Java-to-.NET path for setOnCardStatusChangeListener; both handles are borrowed
		/// (DoNotTransfer), so nothing is released here.
		/// </summary>
		static void n_SetOnCardStatusChangeListener_Lcom_ralnono_bluetooth_BluetoothReader_OnCardStatusChangeListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
		{
			global::Com.Ralnono.Bluetooth.BluetoothReader __this = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.BluetoothReader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Ralnono.Bluetooth.BluetoothReader.IOnCardStatusChangeListener? listener = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.BluetoothReader.IOnCardStatusChangeListener> (native_listener, JniHandleOwnership.DoNotTransfer);
			__this.SetOnCardStatusChangeListener (listener);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='BluetoothReader']/method[@name='setOnCardStatusChangeListener' and count(parameter)=1 and parameter[1][@type='com.ralnono.bluetooth.BluetoothReader.OnCardStatusChangeListener']]"
		[Register ("setOnCardStatusChangeListener", "(Lcom/ralnono/bluetooth/BluetoothReader$OnCardStatusChangeListener;)V", "GetSetOnCardStatusChangeListener_Lcom_ralnono_bluetooth_BluetoothReader_OnCardStatusChangeListener_Handler")]
		public virtual unsafe void SetOnCardStatusChangeListener (global::Com.Ralnono.Bluetooth.BluetoothReader.IOnCardStatusChangeListener? listener)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
				// The CardStatusChange add accessor calls this only when it has no live
				// Implementor. Later subscriptions add to that Implementor's Handler without
				// calling Java again.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setOnCardStatusChangeListener.(Lcom/ralnono/bluetooth/BluetoothReader$OnCardStatusChangeListener;)V", this, __args);
			} finally {
				GC.KeepAlive (listener);
			}
		}
		static Delegate cb_setOnDeviceInfoAvailableListener_Lcom_ralnono_bluetooth_BluetoothReader_OnDeviceInfoAvailableListener_;
#pragma warning disable 0169
		static Delegate GetSetOnDeviceInfoAvailableListener_Lcom_ralnono_bluetooth_BluetoothReader_OnDeviceInfoAvailableListener_Handler ()
		{
			if (cb_setOnDeviceInfoAvailableListener_Lcom_ralnono_bluetooth_BluetoothReader_OnDeviceInfoAvailableListener_ == null)
				cb_setOnDeviceInfoAvailableListener_Lcom_ralnono_bluetooth_BluetoothReader_OnDeviceInfoAvailableListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOnDeviceInfoAvailableListener_Lcom_ralnono_bluetooth_BluetoothReader_OnDeviceInfoAvailableListener_);
			return cb_setOnDeviceInfoAvailableListener_Lcom_ralnono_bluetooth_BluetoothReader_OnDeviceInfoAvailableListener_;
		}

		/// <summary>
		/// Java-to-.NET path for setOnDeviceInfoAvailableListener, converting the listener handle
		/// before the virtual call.
		/// </summary>
		static void n_SetOnDeviceInfoAvailableListener_Lcom_ralnono_bluetooth_BluetoothReader_OnDeviceInfoAvailableListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
		{
			global::Com.Ralnono.Bluetooth.BluetoothReader __this = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.BluetoothReader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Ralnono.Bluetooth.BluetoothReader.IOnDeviceInfoAvailableListener? listener = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.BluetoothReader.IOnDeviceInfoAvailableListener> (native_listener, JniHandleOwnership.DoNotTransfer);
			__this.SetOnDeviceInfoAvailableListener (listener);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='BluetoothReader']/method[@name='setOnDeviceInfoAvailableListener' and count(parameter)=1 and parameter[1][@type='com.ralnono.bluetooth.BluetoothReader.OnDeviceInfoAvailableListener']]"
		[Register ("setOnDeviceInfoAvailableListener", "(Lcom/ralnono/bluetooth/BluetoothReader$OnDeviceInfoAvailableListener;)V", "GetSetOnDeviceInfoAvailableListener_Lcom_ralnono_bluetooth_BluetoothReader_OnDeviceInfoAvailableListener_Handler")]
		public virtual unsafe void SetOnDeviceInfoAvailableListener (global::Com.Ralnono.Bluetooth.BluetoothReader.IOnDeviceInfoAvailableListener? listener)
		{
			// The event accessors call the virtual C# setter, so if a .NET subclass overrides
			// SetOnDeviceInfoAvailableListener, DeviceInfoAvailable subscriptions go through that
			// override too.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setOnDeviceInfoAvailableListener.(Lcom/ralnono/bluetooth/BluetoothReader$OnDeviceInfoAvailableListener;)V", this, __args);
			} finally {
				GC.KeepAlive (listener);
			}
		}
		static Delegate cb_setOnEnableNotificationCompleteListener_Lcom_ralnono_bluetooth_BluetoothReader_OnEnableNotificationCompleteListener_;
#pragma warning disable 0169
		static Delegate GetSetOnEnableNotificationCompleteListener_Lcom_ralnono_bluetooth_BluetoothReader_OnEnableNotificationCompleteListener_Handler ()
		{
			if (cb_setOnEnableNotificationCompleteListener_Lcom_ralnono_bluetooth_BluetoothReader_OnEnableNotificationCompleteListener_ == null)
				cb_setOnEnableNotificationCompleteListener_Lcom_ralnono_bluetooth_BluetoothReader_OnEnableNotificationCompleteListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOnEnableNotificationCompleteListener_Lcom_ralnono_bluetooth_BluetoothReader_OnEnableNotificationCompleteListener_);
			return cb_setOnEnableNotificationCompleteListener_Lcom_ralnono_bluetooth_BluetoothReader_OnEnableNotificationCompleteListener_;
		}

		/// <summary>
		/// Java-to-.NET path for setOnEnableNotificationCompleteListener, with the same handle
		/// mapping as the other eight setters.
		/// </summary>
		static void n_SetOnEnableNotificationCompleteListener_Lcom_ralnono_bluetooth_BluetoothReader_OnEnableNotificationCompleteListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
		{
			global::Com.Ralnono.Bluetooth.BluetoothReader __this = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.BluetoothReader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Ralnono.Bluetooth.BluetoothReader.IOnEnableNotificationCompleteListener? listener = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.BluetoothReader.IOnEnableNotificationCompleteListener> (native_listener, JniHandleOwnership.DoNotTransfer);
			__this.SetOnEnableNotificationCompleteListener (listener);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='BluetoothReader']/method[@name='setOnEnableNotificationCompleteListener' and count(parameter)=1 and parameter[1][@type='com.ralnono.bluetooth.BluetoothReader.OnEnableNotificationCompleteListener']]"
		[Register ("setOnEnableNotificationCompleteListener", "(Lcom/ralnono/bluetooth/BluetoothReader$OnEnableNotificationCompleteListener;)V", "GetSetOnEnableNotificationCompleteListener_Lcom_ralnono_bluetooth_BluetoothReader_OnEnableNotificationCompleteListener_Handler")]
		public virtual unsafe void SetOnEnableNotificationCompleteListener (global::Com.Ralnono.Bluetooth.BluetoothReader.IOnEnableNotificationCompleteListener? listener)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
				// The stack slot holds only a raw handle, not a managed reference, so nothing else
				// keeps the listener wrapper alive during the call. That is why KeepAlive runs in
				// the finally block.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setOnEnableNotificationCompleteListener.(Lcom/ralnono/bluetooth/BluetoothReader$OnEnableNotificationCompleteListener;)V", this, __args);
			} finally {
				GC.KeepAlive (listener);
			}
		}
		static Delegate cb_setOnEscapeResponseAvailableListener_Lcom_ralnono_bluetooth_BluetoothReader_OnEscapeResponseAvailableListener_;
#pragma warning disable 0169
		static Delegate GetSetOnEscapeResponseAvailableListener_Lcom_ralnono_bluetooth_BluetoothReader_OnEscapeResponseAvailableListener_Handler ()
		{
			if (cb_setOnEscapeResponseAvailableListener_Lcom_ralnono_bluetooth_BluetoothReader_OnEscapeResponseAvailableListener_ == null)
				cb_setOnEscapeResponseAvailableListener_Lcom_ralnono_bluetooth_BluetoothReader_OnEscapeResponseAvailableListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOnEscapeResponseAvailableListener_Lcom_ralnono_bluetooth_BluetoothReader_OnEscapeResponseAvailableListener_);
			return cb_setOnEscapeResponseAvailableListener_Lcom_ralnono_bluetooth_BluetoothReader_OnEscapeResponseAvailableListener_;
		}

		/// <summary>
		/// Java-to-.NET path for setOnEscapeResponseAvailableListener; a zero listener handle
		/// becomes null before the setter runs.
		/// </summary>
		static void n_SetOnEscapeResponseAvailableListener_Lcom_ralnono_bluetooth_BluetoothReader_OnEscapeResponseAvailableListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
		{
			global::Com.Ralnono.Bluetooth.BluetoothReader __this = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.BluetoothReader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Ralnono.Bluetooth.BluetoothReader.IOnEscapeResponseAvailableListener? listener = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.BluetoothReader.IOnEscapeResponseAvailableListener> (native_listener, JniHandleOwnership.DoNotTransfer);
			__this.SetOnEscapeResponseAvailableListener (listener);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='BluetoothReader']/method[@name='setOnEscapeResponseAvailableListener' and count(parameter)=1 and parameter[1][@type='com.ralnono.bluetooth.BluetoothReader.OnEscapeResponseAvailableListener']]"
		[Register ("setOnEscapeResponseAvailableListener", "(Lcom/ralnono/bluetooth/BluetoothReader$OnEscapeResponseAvailableListener;)V", "GetSetOnEscapeResponseAvailableListener_Lcom_ralnono_bluetooth_BluetoothReader_OnEscapeResponseAvailableListener_Handler")]
		public virtual unsafe void SetOnEscapeResponseAvailableListener (global::Com.Ralnono.Bluetooth.BluetoothReader.IOnEscapeResponseAvailableListener? listener)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
				// The EscapeResponseAvailable event receives escape responses only after its add
				// accessor has registered its Implementor through this call.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setOnEscapeResponseAvailableListener.(Lcom/ralnono/bluetooth/BluetoothReader$OnEscapeResponseAvailableListener;)V", this, __args);
			} finally {
				GC.KeepAlive (listener);
			}
		}
		static Delegate cb_setOnResponseApduAvailableListener_Lcom_ralnono_bluetooth_BluetoothReader_OnResponseApduAvailableListener_;
#pragma warning disable 0169
		static Delegate GetSetOnResponseApduAvailableListener_Lcom_ralnono_bluetooth_BluetoothReader_OnResponseApduAvailableListener_Handler ()
		{
			if (cb_setOnResponseApduAvailableListener_Lcom_ralnono_bluetooth_BluetoothReader_OnResponseApduAvailableListener_ == null)
				cb_setOnResponseApduAvailableListener_Lcom_ralnono_bluetooth_BluetoothReader_OnResponseApduAvailableListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOnResponseApduAvailableListener_Lcom_ralnono_bluetooth_BluetoothReader_OnResponseApduAvailableListener_);
			return cb_setOnResponseApduAvailableListener_Lcom_ralnono_bluetooth_BluetoothReader_OnResponseApduAvailableListener_;
		}

		/// <summary>
		/// Java-to-.NET path for setOnResponseApduAvailableListener, the last of the nine listener
		/// entry points.
		/// </summary>
		static void n_SetOnResponseApduAvailableListener_Lcom_ralnono_bluetooth_BluetoothReader_OnResponseApduAvailableListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
		{
			global::Com.Ralnono.Bluetooth.BluetoothReader __this = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.BluetoothReader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Ralnono.Bluetooth.BluetoothReader.IOnResponseApduAvailableListener? listener = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.BluetoothReader.IOnResponseApduAvailableListener> (native_listener, JniHandleOwnership.DoNotTransfer);
			__this.SetOnResponseApduAvailableListener (listener);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='BluetoothReader']/method[@name='setOnResponseApduAvailableListener' and count(parameter)=1 and parameter[1][@type='com.ralnono.bluetooth.BluetoothReader.OnResponseApduAvailableListener']]"
		[Register ("setOnResponseApduAvailableListener", "(Lcom/ralnono/bluetooth/BluetoothReader$OnResponseApduAvailableListener;)V", "GetSetOnResponseApduAvailableListener_Lcom_ralnono_bluetooth_BluetoothReader_OnResponseApduAvailableListener_Handler")]
		public virtual unsafe void SetOnResponseApduAvailableListener (global::Com.Ralnono.Bluetooth.BluetoothReader.IOnResponseApduAvailableListener? listener)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
				// Like the other eight setters this returns nothing, so this call gives no sign of
				// whether Java accepted the listener.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setOnResponseApduAvailableListener.(Lcom/ralnono/bluetooth/BluetoothReader$OnResponseApduAvailableListener;)V", this, __args);
			} finally {
				GC.KeepAlive (listener);
			}
		}
		static Delegate cb_transmitApdu_arrayB;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the transmitApdu delegate, which shares its signature with authenticate
		/// because both take one array and return a boolean.
		/// </summary>
		static Delegate GetTransmitApdu_arrayBHandler ()
		{
			if (cb_transmitApdu_arrayB == null) {
				cb_transmitApdu_arrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_TransmitApdu_arrayB);
			}
			return cb_transmitApdu_arrayB;
		}

		/// <summary>
		/// Uses the same copy-in, call, copy-back sequence as authenticate. The APDU bytes reach
		/// TransmitApdu as a managed copy, and any edits made to it are written into the Java array
		/// before this returns.
		/// </summary>
		static bool n_TransmitApdu_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Ralnono.Bluetooth.BluetoothReader __this = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.BluetoothReader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// For a 5-byte Java array this allocates a byte[5]; every call copies the whole array
			// in and back out.
			byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
			bool __ret = __this.TransmitApdu (p0);
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
			return __ret;
		}
#pragma warning restore 0169
		static Delegate cb_transmitEscapeCommand_arrayB;
#pragma warning disable 0169
		static Delegate GetTransmitEscapeCommand_arrayBHandler ()
		{
			if (cb_transmitEscapeCommand_arrayB == null) {
				cb_transmitEscapeCommand_arrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_TransmitEscapeCommand_arrayB);
			}
			return cb_transmitEscapeCommand_arrayB;
		}

		/// <summary>
		/// Third entry point that takes a byte array; its delegate type is shared with authenticate
		/// and transmitApdu.
		/// </summary>
		static bool n_TransmitEscapeCommand_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Ralnono.Bluetooth.BluetoothReader __this = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.BluetoothReader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
			bool __ret = __this.TransmitEscapeCommand (p0);
			// The copy-back runs even when TransmitEscapeCommand returns false; only a thrown
			// exception skips it.
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// A .NET subclass supplies this value, and Java reads it through the handler named in the
		/// Register attribute. The getter returns bool, while the CardStatus... constants below are
		/// ints.
		/// </summary>
		public abstract bool CardStatus {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='BluetoothReader']/method[@name='getCardStatus' and count(parameter)=0]"
			[Register ("getCardStatus", "()Z", "GetGetCardStatusHandler")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='BluetoothReader']/method[@name='authenticate' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[Register ("authenticate", "([B)Z", "GetAuthenticate_arrayBHandler")]
		public abstract bool Authenticate (byte[]? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='BluetoothReader']/method[@name='enableNotification' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("enableNotification", "(Z)Z", "GetEnableNotification_ZHandler")]
		public abstract bool EnableNotification (bool p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='BluetoothReader']/method[@name='getDeviceInfo' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("getDeviceInfo", "(I)Z", "GetGetDeviceInfo_IHandler")]
		public abstract bool GetDeviceInfo (int p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='BluetoothReader']/method[@name='powerOffCard' and count(parameter)=0]"
		[Register ("powerOffCard", "()Z", "GetPowerOffCardHandler")]
		public abstract bool PowerOffCard ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='BluetoothReader']/method[@name='powerOnCard' and count(parameter)=0]"
		[Register ("powerOnCard", "()Z", "GetPowerOnCardHandler")]
		public abstract bool PowerOnCard ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='BluetoothReader']/method[@name='transmitApdu' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[Register ("transmitApdu", "([B)Z", "GetTransmitApdu_arrayBHandler")]
		public abstract bool TransmitApdu (byte[]? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='BluetoothReader']/method[@name='transmitEscapeCommand' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[Register ("transmitEscapeCommand", "([B)Z", "GetTransmitEscapeCommand_arrayBHandler")]
		public abstract bool TransmitEscapeCommand (byte[]? p0);

		/// <summary>
		/// Battery values. BatteryStatusFull is 254 and BatteryStatusUsbPlugged 255, the top of the
		/// byte range; BatteryStatusNone is 0.
		/// </summary>
		[Register ("BATTERY_STATUS_FULL")]
		public const int BatteryStatusFull = (int) 254;

		[Register ("BATTERY_STATUS_NONE")]
		public const int BatteryStatusNone = (int) 0;

		[Register ("BATTERY_STATUS_USB_PLUGGED")]
		public const int BatteryStatusUsbPlugged = (int) 255;

		/// <summary>
		/// Card status values 0 to 3 are, in order, Unknown, Absent, Present and Powered.
		/// </summary>
		[Register ("CARD_STATUS_ABSENT")]
		public const int CardStatusAbsent = (int) 1;

		[Register ("CARD_STATUS_POWERED")]
		public const int CardStatusPowered = (int) 3;

		/// <summary>
		/// CardStatusPowerSavingMode is 255, the same value as BatteryStatusUsbPlugged, so a bare
		/// int cannot be classified without knowing which callback produced it.
		/// </summary>
		[Register ("CARD_STATUS_POWER_SAVING_MODE")]
		public const int CardStatusPowerSavingMode = (int) 255;

		[Register ("CARD_STATUS_PRESENT")]
		public const int CardStatusPresent = (int) 2;

		[Register ("CARD_STATUS_UNKNOWN")]
		public const int CardStatusUnknown = (int) 0;

		/// <summary>
		/// The device-info constants take the seven consecutive values 10787 to 10793, one for each
		/// DeviceInfo... name, with DeviceInfoSystemId the lowest.
		/// </summary>
		[Register ("DEVICE_INFO_FIRMWARE_REVISION_STRING")]
		public const int DeviceInfoFirmwareRevisionString = (int) 10790;

		[Register ("DEVICE_INFO_HARDWARE_REVISION_STRING")]
		public const int DeviceInfoHardwareRevisionString = (int) 10791;

		[Register ("DEVICE_INFO_MANUFACTURER_NAME_STRING")]
		public const int DeviceInfoManufacturerNameString = (int) 10793;

		[Register ("DEVICE_INFO_MODEL_NUMBER_STRING")]
		public const int DeviceInfoModelNumberString = (int) 10788;

		[Register ("DEVICE_INFO_SERIAL_NUMBER_STRING")]
		public const int DeviceInfoSerialNumberString = (int) 10789;

		[Register ("DEVICE_INFO_SOFTWARE_REVISION_STRING")]
		public const int DeviceInfoSoftwareRevisionString = (int) 10792;

		[Register ("DEVICE_INFO_SYSTEM_ID")]
		public const int DeviceInfoSystemId = (int) 10787;

		/// <summary>
		/// Error codes fall in two bands, 1 to 8 and 1000 to 1007, with ErrorSuccess at 0.
		/// </summary>
		[Register ("ERROR_AUTHENTICATION_FAILED")]
		public const int ErrorAuthenticationFailed = (int) 8;

		[Register ("ERROR_AUTHENTICATION_REQUIRED")]
		public const int ErrorAuthenticationRequired = (int) 6;

		[Register ("ERROR_CARD_OPERATION")]
		public const int ErrorCardOperation = (int) 5;

		/// <summary>
		/// The 1000 band begins with ErrorCharacteristicNotFound. Its values do not follow name
		/// order; for example ErrorWriteData is 1001 and ErrorCommandFailed is 1007.
		/// </summary>
		[Register ("ERROR_CHARACTERISTIC_NOT_FOUND")]
		public const int ErrorCharacteristicNotFound = (int) 1000;

		[Register ("ERROR_COMMAND_FAILED")]
		public const int ErrorCommandFailed = (int) 1007;

		[Register ("ERROR_INVALID_CHECKSUM")]
		public const int ErrorInvalidChecksum = (int) 1;

		[Register ("ERROR_INVALID_COMMAND")]
		public const int ErrorInvalidCommand = (int) 3;

		[Register ("ERROR_INVALID_DATA")]
		public const int ErrorInvalidData = (int) 1006;

		[Register ("ERROR_INVALID_DATA_LENGTH")]
		public const int ErrorInvalidDataLength = (int) 2;

		[Register ("ERROR_LOW_BATTERY")]
		public const int ErrorLowBattery = (int) 7;

		[Register ("ERROR_READ_CHARACTERISTIC_FAILED")]
		public const int ErrorReadCharacteristicFailed = (int) 1004;

		[Register ("ERROR_SET_NOTIFCIATION_FAILED")]
		public const int ErrorSetNotifciationFailed = (int) 1003;

		/// <summary>
		/// Zero is also CardStatusUnknown, BatteryStatusNone and StateDisconnected. A 0 means
		/// ErrorSuccess only when the value came from an error result.
		/// </summary>
		[Register ("ERROR_SUCCESS")]
		public const int ErrorSuccess = (int) 0;

		[Register ("ERROR_TIMEOUT")]
		public const int ErrorTimeout = (int) 1002;

		[Register ("ERROR_UNDEFINED")]
		public const int ErrorUndefined = (int) 1005;

		[Register ("ERROR_UNKNOWN_COMMAND_ID")]
		public const int ErrorUnknownCommandId = (int) 4;

		[Register ("ERROR_WRITE_DATA")]
		public const int ErrorWriteData = (int) 1001;

		/// <summary>
		/// Connection states 0 to 3 are, in order, Disconnected, Connecting, Connected and
		/// Disconnecting. The value 2 here also equals CardStatusPresent and
		/// ErrorInvalidDataLength.
		/// </summary>
		[Register ("STATE_CONNECTED")]
		public const int StateConnected = (int) 2;

		[Register ("STATE_CONNECTING")]
		public const int StateConnecting = (int) 1;

		[Register ("STATE_DISCONNECTED")]
		public const int StateDisconnected = (int) 0;

		[Register ("STATE_DISCONNECTING")]
		public const int StateDisconnecting = (int) 3;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='BluetoothReader']/field[@name='mBtQueue']"
		[global::Android.Runtime.Register ("mBtQueue")]
		protected global::Java.Util.IQueue MBtQueue {
			// Reads the protected Java field mBtQueue on every access. Nothing is cached on the
			// .NET side, so each read reflects the field's current Java value.
			get {
				const string __id = "mBtQueue.Ljava/util/Queue;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				// GetObjectValue returns a new local reference. TransferLocalRef hands it to the
				// wrapper, which releases it, so repeated reads do not pile up local references.
				// If the Java field is null, the returned value is null.
				return global::Java.Lang.Object.GetObject<global::Java.Util.IQueue> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
			// Stores straight into the Java field; no Java method runs as part of the write.
			set {
				const string __id = "mBtQueue.Ljava/util/Queue;";
				// Makes a temporary local reference to the value's Java object so that it can be
				// passed to SetValue. A null value gives a zero handle, which stores null.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					// Once set, the Java field holds its own reference, so the temporary local
					// reference is deleted in finally whether or not SetValue throws. Without this
					// step, each write would leave a local reference behind in the current native
					// frame.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='BluetoothReader']/field[@name='mCcidQueue']"
		[global::Android.Runtime.Register ("mCcidQueue")]
		protected global::Java.Util.IQueue MCcidQueue {
			// Same read path as MBtQueue, but for the separate Java field mCcidQueue. The two
			// queues are read and written independently, and nothing here keeps them in step.
			get {
				const string __id = "mCcidQueue.Ljava/util/Queue;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return global::Java.Lang.Object.GetObject<global::Java.Util.IQueue> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
			set {
				const string __id = "mCcidQueue.Ljava/util/Queue;";
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				// Same temporary-reference handling as the MBtQueue setter. A null value stores
				// null into mCcidQueue.
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='BluetoothReader']/field[@name='mReaderBusy']"
		[global::Android.Runtime.Register ("mReaderBusy")]
		protected bool MReaderBusy {
			// Boolean field read by value. No object references are involved, unlike the two queue
			// properties, so there is nothing to release.
			get {
				const string __id = "mReaderBusy.Z";
				return _members.InstanceFields.GetBooleanValue (__id, this);
			}
			set {
				const string __id = "mReaderBusy.Z";
				// Writes mReaderBusy directly on the Java object. A later read returns whatever
				// Java code has stored meanwhile, because no copy is kept here.
				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		/// <summary>
		/// Parameterless constructor for .NET subclasses; the Register entry ties it to the Java
		/// ()V constructor.
		/// </summary>
		[Register (".ctor", "()V", "")]
		public unsafe BluetoothReader () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Handle is already set when the runtime builds this .NET object for a Java instance
			// that was constructed first. Returning early prevents a second Java object from being
			// created for the same .NET object.
			if (Handle != IntPtr.Zero)
				return;

			// Passing GetType() instead of the base type makes a .NET subclass get an instance of
			// its own registered Java class. That class's native methods then lead back into the
			// n_ entry points above.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			// Takes ownership of the new local reference before the Java constructor runs, so the
			// Java object is already bound to this wrapper if its constructor calls back into
			// .NET.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			// Runs the Java ()V constructor on the object allocated above. Splitting allocation
			// from construction is what lets SetHandle happen in between.
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// Exposes the ATR listener as a .NET event. At most one Implementor exists per reader for
		/// this event at a time, reached through weak_implementor_SetOnAtrAvailableListener.
		/// </summary>
		public event EventHandler<AtrAvailableEventArgs> AtrAvailable {
			add {
				// AddEventHandler reuses the Implementor if the weak reference still points to a
				// live one. Otherwise it builds one with
				// __CreateIOnAtrAvailableListenerImplementor, registers it through
				// SetOnAtrAvailableListener and stores a new weak reference. The handler is then
				// added to Implementor.Handler. Example: two subscriptions produce one Implementor
				// and one Java registration, with two delegates on Handler.
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Ralnono.Bluetooth.BluetoothReader.IOnAtrAvailableListener, global::Com.Ralnono.Bluetooth.BluetoothReader.IOnAtrAvailableListenerImplementor>(
						ref weak_implementor_SetOnAtrAvailableListener,
						__CreateIOnAtrAvailableListenerImplementor,
						SetOnAtrAvailableListener,
						(__h) => __h.Handler += value);
			}
			// Unsubscribing reverses this: the handler is removed, and if that leaves Handler
			// null, SetOnAtrAvailableListener(null) clears the Java listener and the weak
			// reference is dropped. With two subscribers, removing one keeps the registration and
			// removing the second clears it.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Ralnono.Bluetooth.BluetoothReader.IOnAtrAvailableListener, global::Com.Ralnono.Bluetooth.BluetoothReader.IOnAtrAvailableListenerImplementor>(
						ref weak_implementor_SetOnAtrAvailableListener,
						__v => __v.Handler == null,
						__v => SetOnAtrAvailableListener (null),
						(__h) => __h.Handler -= value);
			}
		}

		/// <summary>
		/// Weak, so this field alone does not keep the Implementor alive. While the Implementor is
		/// reachable elsewhere the next add reuses it; once it has been collected, the next add
		/// builds and registers a new one.
		/// </summary>
		WeakReference? weak_implementor_SetOnAtrAvailableListener;

		/// <summary>
		/// Passes this reader as sender, so every AtrAvailable handler gets the reader as sender
		/// and, separately, the reader value from the callback in P0.
		/// </summary>
		global::Com.Ralnono.Bluetooth.BluetoothReader.IOnAtrAvailableListenerImplementor __CreateIOnAtrAvailableListenerImplementor ()
		{
			return new global::Com.Ralnono.Bluetooth.BluetoothReader.IOnAtrAvailableListenerImplementor (this);
		}

		/// <summary>
		/// Same add and remove scheme as AtrAvailable, applied to authentication results through
		/// SetOnAuthenticationCompleteListener.
		/// </summary>
		public event EventHandler<AuthenticationCompleteEventArgs> AuthenticationComplete {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Ralnono.Bluetooth.BluetoothReader.IOnAuthenticationCompleteListener, global::Com.Ralnono.Bluetooth.BluetoothReader.IOnAuthenticationCompleteListenerImplementor>(
						ref weak_implementor_SetOnAuthenticationCompleteListener,
						__CreateIOnAuthenticationCompleteListenerImplementor,
						SetOnAuthenticationCompleteListener,
						(__h) => __h.Handler += value);
			}
			// The predicate passed here decides when to unregister from Java: only once no
			// delegates remain on the Implementor's Handler.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Ralnono.Bluetooth.BluetoothReader.IOnAuthenticationCompleteListener, global::Com.Ralnono.Bluetooth.BluetoothReader.IOnAuthenticationCompleteListenerImplementor>(
						ref weak_implementor_SetOnAuthenticationCompleteListener,
						__v => __v.Handler == null,
						__v => SetOnAuthenticationCompleteListener (null),
						(__h) => __h.Handler -= value);
			}
		}

		/// <summary>
		/// Tracks the AuthenticationComplete Implementor. A collected target makes the next add
		/// create and register a new one.
		/// </summary>
		WeakReference? weak_implementor_SetOnAuthenticationCompleteListener;

		/// <summary>
		/// The new Implementor keeps this reader as the sender for AuthenticationComplete handlers.
		/// </summary>
		global::Com.Ralnono.Bluetooth.BluetoothReader.IOnAuthenticationCompleteListenerImplementor __CreateIOnAuthenticationCompleteListenerImplementor ()
		{
			return new global::Com.Ralnono.Bluetooth.BluetoothReader.IOnAuthenticationCompleteListenerImplementor (this);
		}

		/// <summary>
		/// Handlers receive CardPowerOffCompleteEventArgs, which the Implementor builds from the
		/// callback's two arguments.
		/// </summary>
		public event EventHandler<CardPowerOffCompleteEventArgs> CardPowerOffComplete {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Ralnono.Bluetooth.BluetoothReader.IOnCardPowerOffCompleteListener, global::Com.Ralnono.Bluetooth.BluetoothReader.IOnCardPowerOffCompleteListenerImplementor>(
						ref weak_implementor_SetOnCardPowerOffCompleteListener,
						__CreateIOnCardPowerOffCompleteListenerImplementor,
						SetOnCardPowerOffCompleteListener,
						(__h) => __h.Handler += value);
			}
			// Removing a delegate that was never added leaves Handler unchanged, so the Java
			// listener stays registered.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Ralnono.Bluetooth.BluetoothReader.IOnCardPowerOffCompleteListener, global::Com.Ralnono.Bluetooth.BluetoothReader.IOnCardPowerOffCompleteListenerImplementor>(
						ref weak_implementor_SetOnCardPowerOffCompleteListener,
						__v => __v.Handler == null,
						__v => SetOnCardPowerOffCompleteListener (null),
						(__h) => __h.Handler -= value);
			}
		}

		/// <summary>
		/// Weak reference to the CardPowerOffComplete Implementor; it is dropped when the last
		/// handler is removed.
		/// </summary>
		WeakReference? weak_implementor_SetOnCardPowerOffCompleteListener;

		global::Com.Ralnono.Bluetooth.BluetoothReader.IOnCardPowerOffCompleteListenerImplementor __CreateIOnCardPowerOffCompleteListenerImplementor ()
		{
			return new global::Com.Ralnono.Bluetooth.BluetoothReader.IOnCardPowerOffCompleteListenerImplementor (this);
		}

		/// <summary>
		/// CardStatusAvailable uses the same pattern; besides the reader, its event args carry two
		/// ints.
		/// </summary>
		public event EventHandler<CardStatusAvailableEventArgs> CardStatusAvailable {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Ralnono.Bluetooth.BluetoothReader.IOnCardStatusAvailableListener, global::Com.Ralnono.Bluetooth.BluetoothReader.IOnCardStatusAvailableListenerImplementor>(
						ref weak_implementor_SetOnCardStatusAvailableListener,
						__CreateIOnCardStatusAvailableListenerImplementor,
						SetOnCardStatusAvailableListener,
						(__h) => __h.Handler += value);
			}
			// When the last CardStatusAvailable handler is removed,
			// SetOnCardStatusAvailableListener is called with null.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Ralnono.Bluetooth.BluetoothReader.IOnCardStatusAvailableListener, global::Com.Ralnono.Bluetooth.BluetoothReader.IOnCardStatusAvailableListenerImplementor>(
						ref weak_implementor_SetOnCardStatusAvailableListener,
						__v => __v.Handler == null,
						__v => SetOnCardStatusAvailableListener (null),
						(__h) => __h.Handler -= value);
			}
		}

		/// <summary>
		/// Weak reference to the CardStatusAvailable Implementor, cleared along with the Java
		/// listener on final removal.
		/// </summary>
		WeakReference? weak_implementor_SetOnCardStatusAvailableListener;

		global::Com.Ralnono.Bluetooth.BluetoothReader.IOnCardStatusAvailableListenerImplementor __CreateIOnCardStatusAvailableListenerImplementor ()
		{
			return new global::Com.Ralnono.Bluetooth.BluetoothReader.IOnCardStatusAvailableListenerImplementor (this);
		}

		/// <summary>
		/// Subscribing here and calling SetOnCardStatusChangeListener directly both go through the
		/// same Java setter.
		/// </summary>
		public event EventHandler<CardStatusChangeEventArgs> CardStatusChange {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Ralnono.Bluetooth.BluetoothReader.IOnCardStatusChangeListener, global::Com.Ralnono.Bluetooth.BluetoothReader.IOnCardStatusChangeListenerImplementor>(
						ref weak_implementor_SetOnCardStatusChangeListener,
						__CreateIOnCardStatusChangeListenerImplementor,
						SetOnCardStatusChangeListener,
						(__h) => __h.Handler += value);
			}
			// Only when Handler becomes empty does this accessor call into Java; other removals
			// stay entirely on the .NET side.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Ralnono.Bluetooth.BluetoothReader.IOnCardStatusChangeListener, global::Com.Ralnono.Bluetooth.BluetoothReader.IOnCardStatusChangeListenerImplementor>(
						ref weak_implementor_SetOnCardStatusChangeListener,
						__v => __v.Handler == null,
						__v => SetOnCardStatusChangeListener (null),
						(__h) => __h.Handler -= value);
			}
		}

		/// <summary>
		/// Weak reference to the CardStatusChange Implementor.
		/// </summary>
		WeakReference? weak_implementor_SetOnCardStatusChangeListener;

		global::Com.Ralnono.Bluetooth.BluetoothReader.IOnCardStatusChangeListenerImplementor __CreateIOnCardStatusChangeListenerImplementor ()
		{
			return new global::Com.Ralnono.Bluetooth.BluetoothReader.IOnCardStatusChangeListenerImplementor (this);
		}

		/// <summary>
		/// The DeviceInfoAvailable payload arrives in P2 as a Java.Lang.Object, and handlers must
		/// convert it themselves; nothing here casts it.
		/// </summary>
		public event EventHandler<DeviceInfoAvailableEventArgs> DeviceInfoAvailable {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Ralnono.Bluetooth.BluetoothReader.IOnDeviceInfoAvailableListener, global::Com.Ralnono.Bluetooth.BluetoothReader.IOnDeviceInfoAvailableListenerImplementor>(
						ref weak_implementor_SetOnDeviceInfoAvailableListener,
						__CreateIOnDeviceInfoAvailableListenerImplementor,
						SetOnDeviceInfoAvailableListener,
						(__h) => __h.Handler += value);
			}
			// The last DeviceInfoAvailable removal unregisters by passing null to
			// SetOnDeviceInfoAvailableListener.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Ralnono.Bluetooth.BluetoothReader.IOnDeviceInfoAvailableListener, global::Com.Ralnono.Bluetooth.BluetoothReader.IOnDeviceInfoAvailableListenerImplementor>(
						ref weak_implementor_SetOnDeviceInfoAvailableListener,
						__v => __v.Handler == null,
						__v => SetOnDeviceInfoAvailableListener (null),
						(__h) => __h.Handler -= value);
			}
		}

		/// <summary>
		/// Weak reference to the DeviceInfoAvailable Implementor.
		/// </summary>
		WeakReference? weak_implementor_SetOnDeviceInfoAvailableListener;

		global::Com.Ralnono.Bluetooth.BluetoothReader.IOnDeviceInfoAvailableListenerImplementor __CreateIOnDeviceInfoAvailableListenerImplementor ()
		{
			return new global::Com.Ralnono.Bluetooth.BluetoothReader.IOnDeviceInfoAvailableListenerImplementor (this);
		}

		/// <summary>
		/// EnableNotificationComplete wraps the listener that receives EnableNotification outcomes,
		/// using the same single-Implementor scheme.
		/// </summary>
		public event EventHandler<EnableNotificationCompleteEventArgs> EnableNotificationComplete {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Ralnono.Bluetooth.BluetoothReader.IOnEnableNotificationCompleteListener, global::Com.Ralnono.Bluetooth.BluetoothReader.IOnEnableNotificationCompleteListenerImplementor>(
						ref weak_implementor_SetOnEnableNotificationCompleteListener,
						__CreateIOnEnableNotificationCompleteListenerImplementor,
						SetOnEnableNotificationCompleteListener,
						(__h) => __h.Handler += value);
			}
			// The last removal passes null to SetOnEnableNotificationCompleteListener and drops
			// the weak reference.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Ralnono.Bluetooth.BluetoothReader.IOnEnableNotificationCompleteListener, global::Com.Ralnono.Bluetooth.BluetoothReader.IOnEnableNotificationCompleteListenerImplementor>(
						ref weak_implementor_SetOnEnableNotificationCompleteListener,
						__v => __v.Handler == null,
						__v => SetOnEnableNotificationCompleteListener (null),
						(__h) => __h.Handler -= value);
			}
		}

		/// <summary>
		/// Weak reference to the EnableNotificationComplete Implementor.
		/// </summary>
		WeakReference? weak_implementor_SetOnEnableNotificationCompleteListener;

		global::Com.Ralnono.Bluetooth.BluetoothReader.IOnEnableNotificationCompleteListenerImplementor __CreateIOnEnableNotificationCompleteListenerImplementor ()
		{
			return new global::Com.Ralnono.Bluetooth.BluetoothReader.IOnEnableNotificationCompleteListenerImplementor (this);
		}

		/// <summary>
		/// EscapeResponseAvailable handlers get the escape response bytes as P1 of
		/// EscapeResponseAvailableEventArgs.
		/// </summary>
		public event EventHandler<EscapeResponseAvailableEventArgs> EscapeResponseAvailable {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Ralnono.Bluetooth.BluetoothReader.IOnEscapeResponseAvailableListener, global::Com.Ralnono.Bluetooth.BluetoothReader.IOnEscapeResponseAvailableListenerImplementor>(
						ref weak_implementor_SetOnEscapeResponseAvailableListener,
						__CreateIOnEscapeResponseAvailableListenerImplementor,
						SetOnEscapeResponseAvailableListener,
						(__h) => __h.Handler += value);
			}
			// Clears the Java escape-response listener only once no handlers remain.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Ralnono.Bluetooth.BluetoothReader.IOnEscapeResponseAvailableListener, global::Com.Ralnono.Bluetooth.BluetoothReader.IOnEscapeResponseAvailableListenerImplementor>(
						ref weak_implementor_SetOnEscapeResponseAvailableListener,
						__v => __v.Handler == null,
						__v => SetOnEscapeResponseAvailableListener (null),
						(__h) => __h.Handler -= value);
			}
		}

		/// <summary>
		/// Weak reference to the EscapeResponseAvailable Implementor.
		/// </summary>
		WeakReference? weak_implementor_SetOnEscapeResponseAvailableListener;

		global::Com.Ralnono.Bluetooth.BluetoothReader.IOnEscapeResponseAvailableListenerImplementor __CreateIOnEscapeResponseAvailableListenerImplementor ()
		{
			return new global::Com.Ralnono.Bluetooth.BluetoothReader.IOnEscapeResponseAvailableListenerImplementor (this);
		}

		/// <summary>
		/// Last event on the reader. Its args carry a byte array, and every handler of one raise
		/// gets the same managed array instance.
		/// </summary>
		public event EventHandler<ResponseApduAvailableEventArgs> ResponseApduAvailable {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Ralnono.Bluetooth.BluetoothReader.IOnResponseApduAvailableListener, global::Com.Ralnono.Bluetooth.BluetoothReader.IOnResponseApduAvailableListenerImplementor>(
						ref weak_implementor_SetOnResponseApduAvailableListener,
						__CreateIOnResponseApduAvailableListenerImplementor,
						SetOnResponseApduAvailableListener,
						(__h) => __h.Handler += value);
			}
			// Removing the last ResponseApduAvailable handler passes null to
			// SetOnResponseApduAvailableListener.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Ralnono.Bluetooth.BluetoothReader.IOnResponseApduAvailableListener, global::Com.Ralnono.Bluetooth.BluetoothReader.IOnResponseApduAvailableListenerImplementor>(
						ref weak_implementor_SetOnResponseApduAvailableListener,
						__v => __v.Handler == null,
						__v => SetOnResponseApduAvailableListener (null),
						(__h) => __h.Handler -= value);
			}
		}

		/// <summary>
		/// Weak reference to the ResponseApduAvailable Implementor.
		/// </summary>
		WeakReference? weak_implementor_SetOnResponseApduAvailableListener;

		/// <summary>
		/// Each call creates a new Java-backed Implementor, so AddEventHandler calls this only when
		/// no live one exists.
		/// </summary>
		global::Com.Ralnono.Bluetooth.BluetoothReader.IOnResponseApduAvailableListenerImplementor __CreateIOnResponseApduAvailableListenerImplementor ()
		{
			return new global::Com.Ralnono.Bluetooth.BluetoothReader.IOnResponseApduAvailableListenerImplementor (this);
		}
		
		// Metadata.xml XPath interface reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='BluetoothReader']/interface[@name='BluetoothReader.OnAtrAvailableListener']"
		[Register ("com/ralnono/bluetooth/BluetoothReader$OnAtrAvailableListener", "", "Com.Ralnono.Bluetooth.BluetoothReader/IOnAtrAvailableListenerInvoker")]
		public interface IOnAtrAvailableListener : IJavaObject, IDisposable, IJavaPeerable {
			
			// Metadata.xml XPath method reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='BluetoothReader']/interface[@name='BluetoothReader.OnAtrAvailableListener']/method[@name='onAtrAvailable' and count(parameter)=3 and parameter[1][@type='com.ralnono.bluetooth.BluetoothReader'] and parameter[2][@type='byte[]'] and parameter[3][@type='int']]"
			[Register ("onAtrAvailable", "(Lcom/ralnono/bluetooth/BluetoothReader;[BI)V", "GetOnAtrAvailable_Lcom_ralnono_bluetooth_BluetoothReader_arrayBIHandler:Com.Ralnono.Bluetooth.BluetoothReader/IOnAtrAvailableListenerInvoker, SyriVio")]
			void OnAtrAvailable (global::Com.Ralnono.Bluetooth.BluetoothReader? p0, byte[]? p1, int p2);
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='BluetoothReader']/interface[@name='BluetoothReader.OnAtrAvailableListener']"
		[global::Android.Runtime.Register ("com/ralnono/bluetooth/BluetoothReader$OnAtrAvailableListener", DoNotGenerateAcw=true)]
		internal class IOnAtrAvailableListenerInvoker : global::Java.Lang.Object, IOnAtrAvailableListener {
			
			/// <summary>
			/// Keyed to the listener interface rather than to any implementing class;
			/// java_class_ref below comes from it and is used to check handles.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/ralnono/bluetooth/BluetoothReader$OnAtrAvailableListener", typeof (IOnAtrAvailableListenerInvoker));

			/// <summary>
			/// Global reference to the runtime class of the wrapped object. This instance owns it
			/// and releases it in Dispose; method IDs are looked up against it.
			/// </summary>
			IntPtr class_ref;

			public override JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// Handle of the interface class; it is static and owned by _members, so it is never
			/// deleted here.
			/// </summary>
			static IntPtr java_class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Returns the concrete runtime class, not the interface, so the base class sees the
			/// actual Java type being wrapped.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// Gets a typed listener from a raw handle. It goes through Java.Lang.Object.GetObject,
			/// so an object that already has a .NET peer comes back as that peer.
			/// </summary>
			public static IOnAtrAvailableListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IOnAtrAvailableListener> (handle, transfer);
			}

			/// <summary>
			/// Runs as the argument to the base constructor, so a handle of the wrong type is
			/// rejected before any wrapper state exists.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				// IsInstanceOf accepts any Java object that implements the listener interface. The
				// exception message names both the actual class and the expected interface.
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.ralnono.bluetooth.BluetoothReader.OnAtrAvailableListener"));
				return handle;
			}

			/// <summary>
			/// Deletes the class global reference at most once; the field is zeroed afterwards, so
			/// a second Dispose skips this step before reaching the base.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (class_ref);
				class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// Validate(handle) runs first, and only then does the base constructor take the
			/// reference according to transfer.
			/// </summary>
			public IOnAtrAvailableListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// GetObjectClass returns a local reference. It is promoted to a global reference
				// so it stays valid across later calls on any thread, and then the local reference
				// is deleted.
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			/// <summary>
			/// Cached delegate for Java-to-.NET calls of onAtrAvailable. The interface method's
			/// Register attribute names its handler method together with this invoker type.
			/// </summary>
			static Delegate? cb_onAtrAvailable_Lcom_ralnono_bluetooth_BluetoothReader_arrayBI;
#pragma warning disable 0169
			/// <summary>
			/// Builds the onAtrAvailable delegate on first use and returns the cached one
			/// afterwards.
			/// </summary>
			static Delegate GetOnAtrAvailable_Lcom_ralnono_bluetooth_BluetoothReader_arrayBIHandler ()
			{
				if (cb_onAtrAvailable_Lcom_ralnono_bluetooth_BluetoothReader_arrayBI == null)
					cb_onAtrAvailable_Lcom_ralnono_bluetooth_BluetoothReader_arrayBI = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLI_V) n_OnAtrAvailable_Lcom_ralnono_bluetooth_BluetoothReader_arrayBI);
				return cb_onAtrAvailable_Lcom_ralnono_bluetooth_BluetoothReader_arrayBI;
			}

			/// <summary>
			/// Used when Java calls onAtrAvailable on a .NET type that implements
			/// IOnAtrAvailableListener. It maps this, the reader and the byte array, then calls
			/// OnAtrAvailable.
			/// </summary>
			static void n_OnAtrAvailable_Lcom_ralnono_bluetooth_BluetoothReader_arrayBI (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, int p2)
			{
				Com.Ralnono.Bluetooth.BluetoothReader.IOnAtrAvailableListener __this = global::Java.Lang.Object.GetObject<Com.Ralnono.Bluetooth.BluetoothReader.IOnAtrAvailableListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::Com.Ralnono.Bluetooth.BluetoothReader? p0 = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.BluetoothReader> (native_p0, JniHandleOwnership.DoNotTransfer);
				// Copies the ATR bytes into a new managed array; p1 is null when Java passed null.
				byte[]? p1 = (byte[]?) JNIEnv.GetArray (native_p1, JniHandleOwnership.DoNotTransfer, typeof (byte));
				__this.OnAtrAvailable (p0, p1, p2);
				// Copy-back as in the reader's array entry points: any changes a .NET listener
				// makes to p1 are written into the Java array.
				if (p1 != null)
					JNIEnv.CopyArray (p1, native_p1);
			}
#pragma warning restore 0169

			/// <summary>
			/// Method ID cache. It is per instance because class_ref is the wrapped object's
			/// runtime class, which can differ between instances.
			/// </summary>
			IntPtr id_onAtrAvailable_Lcom_ralnono_bluetooth_BluetoothReader_arrayBI;
			public unsafe void OnAtrAvailable (global::Com.Ralnono.Bluetooth.BluetoothReader? p0, byte[]? p1, int p2)
			{
				// Looked up on the first call only. The name and signature must match the Java
				// method exactly, or the lookup fails.
				if (id_onAtrAvailable_Lcom_ralnono_bluetooth_BluetoothReader_arrayBI == IntPtr.Zero)
					id_onAtrAvailable_Lcom_ralnono_bluetooth_BluetoothReader_arrayBI = JNIEnv.GetMethodID (class_ref, "onAtrAvailable", "(Lcom/ralnono/bluetooth/BluetoothReader;[BI)V");
				// For this .NET-to-Java direction the managed bytes are copied into a new Java
				// array, because Java cannot read the managed array.
				IntPtr native_p1 = JNIEnv.NewArray (p1);
				JValue* __args = stackalloc JValue [3];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (native_p1);
				__args [2] = new JValue (p2);
				// Calls the Java listener with the reader, the copied array and the int, in
				// signature order.
				JNIEnv.CallVoidMethod (Handle, id_onAtrAvailable_Lcom_ralnono_bluetooth_BluetoothReader_arrayBI, __args);
				// After the call, Java-side changes are copied back into p1 and the temporary
				// array's local reference is freed. When p1 is null both steps are skipped.
				if (p1 != null) {
					JNIEnv.CopyArray (native_p1, p1);
					JNIEnv.DeleteLocalRef (native_p1);
				}
			}

		}

		/// <summary>
		/// Snapshot of one onAtrAvailable callback: P0 is the reader, P1 the bytes and P2 the int,
		/// in callback order. The properties are read-only.
		/// </summary>
		public class AtrAvailableEventArgs : global::System.EventArgs {
			public AtrAvailableEventArgs (global::Com.Ralnono.Bluetooth.BluetoothReader? p0, byte[]? p1, int p2)
			{
				this.p0 = p0;
				this.p1 = p1;
				this.p2 = p2;
			}

			global::Com.Ralnono.Bluetooth.BluetoothReader? p0;
			public global::Com.Ralnono.Bluetooth.BluetoothReader? P0 {
				get { return p0; }
			}

			/// <summary>
			/// P1 returns the stored array itself, so a handler that modifies it changes what later
			/// handlers of the same raise see.
			/// </summary>
			byte[]? p1;
			public byte[]? P1 {
				get { return p1; }
			}

			int p2;
			public int P2 {
				get { return p2; }
			}
		}

		/// <summary>
		/// A .NET class that Java can instantiate under the class name in this Register attribute.
		/// The AtrAvailable event registers it with the reader.
		/// </summary>
		[global::Android.Runtime.Register ("mono/com/ralnono/bluetooth/BluetoothReader_OnAtrAvailableListenerImplementor")]
		internal sealed class IOnAtrAvailableListenerImplementor : global::Java.Lang.Object, IOnAtrAvailableListener {
			/// <summary>
			/// Passed as sender to every handler. Only the constructor sets it, and the reader
			/// passes itself.
			/// </summary>
			object sender;

			/// <summary>
			/// StartCreateInstance creates the Java side of this object before the constructor body
			/// runs, and the base constructor takes over that local reference via TransferLocalRef.
			/// </summary>
			public IOnAtrAvailableListenerImplementor (object sender)
				: base (
					global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/ralnono/bluetooth/BluetoothReader_OnAtrAvailableListenerImplementor", "()V"),
					JniHandleOwnership.TransferLocalRef)
			{
				// Completes Java construction with the ()V constructor; sender is assigned after
				// that.
				global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
				this.sender = sender;
			}

			/// <summary>
			/// Multicast delegate that the event accessors add to and remove from; null means no
			/// subscribers.
			/// </summary>
			public EventHandler<global::Com.Ralnono.Bluetooth.BluetoothReader.AtrAvailableEventArgs>? Handler;

			/// <summary>
			/// Called when Java delivers an ATR. It turns the callback into one event raise with
			/// the reader as sender.
			/// </summary>
			public void OnAtrAvailable (global::Com.Ralnono.Bluetooth.BluetoothReader? p0, byte[]? p1, int p2)
			{
				// Copies Handler into a local first, so a handler removed on another thread
				// between the check and the call cannot cause a null invocation.
				var __h = Handler;
				if (__h != null)
					__h (sender, new global::Com.Ralnono.Bluetooth.BluetoothReader.AtrAvailableEventArgs (p0, p1, p2));
			}

			/// <summary>
			/// Same empty test that the event's remove accessor applies inline; this static form
			/// takes the Implementor as a parameter.
			/// </summary>
			internal static bool __IsEmpty (IOnAtrAvailableListenerImplementor value)
			{
				return value.Handler == null;
			}
		}
		
		// Metadata.xml XPath interface reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='BluetoothReader']/interface[@name='BluetoothReader.OnAuthenticationCompleteListener']"
		[Register ("com/ralnono/bluetooth/BluetoothReader$OnAuthenticationCompleteListener", "", "Com.Ralnono.Bluetooth.BluetoothReader/IOnAuthenticationCompleteListenerInvoker")]
		public interface IOnAuthenticationCompleteListener : IJavaObject, IDisposable, IJavaPeerable {
			
			// Metadata.xml XPath method reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='BluetoothReader']/interface[@name='BluetoothReader.OnAuthenticationCompleteListener']/method[@name='onAuthenticationComplete' and count(parameter)=2 and parameter[1][@type='com.ralnono.bluetooth.BluetoothReader'] and parameter[2][@type='int']]"
			[Register ("onAuthenticationComplete", "(Lcom/ralnono/bluetooth/BluetoothReader;I)V", "GetOnAuthenticationComplete_Lcom_ralnono_bluetooth_BluetoothReader_IHandler:Com.Ralnono.Bluetooth.BluetoothReader/IOnAuthenticationCompleteListenerInvoker, SyriVio")]
			void OnAuthenticationComplete (global::Com.Ralnono.Bluetooth.BluetoothReader? p0, int p1);
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='BluetoothReader']/interface[@name='BluetoothReader.OnAuthenticationCompleteListener']"
		[global::Android.Runtime.Register ("com/ralnono/bluetooth/BluetoothReader$OnAuthenticationCompleteListener", DoNotGenerateAcw=true)]
		internal class IOnAuthenticationCompleteListenerInvoker : global::Java.Lang.Object, IOnAuthenticationCompleteListener {
			
			/// <summary>
			/// Same invoker structure as for the ATR listener, but for a two-argument callback
			/// without an array, so no copying is needed in either direction.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/ralnono/bluetooth/BluetoothReader$OnAuthenticationCompleteListener", typeof (IOnAuthenticationCompleteListenerInvoker));

			IntPtr class_ref;

			public override JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			static IntPtr java_class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			public static IOnAuthenticationCompleteListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IOnAuthenticationCompleteListener> (handle, transfer);
			}

			/// <summary>
			/// Rejects handles whose object does not implement the authentication listener
			/// interface; the InvalidCastException names both classes.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.ralnono.bluetooth.BluetoothReader.OnAuthenticationCompleteListener"));
				return handle;
			}

			/// <summary>
			/// Releases the class global reference once, then disposes the wrapped object through
			/// the base class.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (class_ref);
				class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// Keeps its own global class reference for method lookups; Dispose releases it.
			/// </summary>
			public IOnAuthenticationCompleteListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			static Delegate? cb_onAuthenticationComplete_Lcom_ralnono_bluetooth_BluetoothReader_I;
#pragma warning disable 0169
			static Delegate GetOnAuthenticationComplete_Lcom_ralnono_bluetooth_BluetoothReader_IHandler ()
			{
				if (cb_onAuthenticationComplete_Lcom_ralnono_bluetooth_BluetoothReader_I == null)
					cb_onAuthenticationComplete_Lcom_ralnono_bluetooth_BluetoothReader_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLI_V) n_OnAuthenticationComplete_Lcom_ralnono_bluetooth_BluetoothReader_I);
				return cb_onAuthenticationComplete_Lcom_ralnono_bluetooth_BluetoothReader_I;
			}

			/// <summary>
			/// Java-to-.NET direction: maps the reader, passes the int p1 unchanged and calls
			/// OnAuthenticationComplete.
			/// </summary>
			static void n_OnAuthenticationComplete_Lcom_ralnono_bluetooth_BluetoothReader_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
			{
				Com.Ralnono.Bluetooth.BluetoothReader.IOnAuthenticationCompleteListener __this = global::Java.Lang.Object.GetObject<Com.Ralnono.Bluetooth.BluetoothReader.IOnAuthenticationCompleteListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::Com.Ralnono.Bluetooth.BluetoothReader? p0 = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.BluetoothReader> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.OnAuthenticationComplete (p0, p1);
			}
#pragma warning restore 0169

			IntPtr id_onAuthenticationComplete_Lcom_ralnono_bluetooth_BluetoothReader_I;
			/// <summary>
			/// Fetches the method ID lazily against class_ref; two JValue slots hold the reader's
			/// handle and the int.
			/// </summary>
			public unsafe void OnAuthenticationComplete (global::Com.Ralnono.Bluetooth.BluetoothReader? p0, int p1)
			{
				if (id_onAuthenticationComplete_Lcom_ralnono_bluetooth_BluetoothReader_I == IntPtr.Zero)
					id_onAuthenticationComplete_Lcom_ralnono_bluetooth_BluetoothReader_I = JNIEnv.GetMethodID (class_ref, "onAuthenticationComplete", "(Lcom/ralnono/bluetooth/BluetoothReader;I)V");
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				JNIEnv.CallVoidMethod (Handle, id_onAuthenticationComplete_Lcom_ralnono_bluetooth_BluetoothReader_I, __args);
			}

		}

		/// <summary>
		/// Carries the reader and the int p1 from the authentication callback.
		/// </summary>
		public class AuthenticationCompleteEventArgs : global::System.EventArgs {
			public AuthenticationCompleteEventArgs (global::Com.Ralnono.Bluetooth.BluetoothReader? p0, int p1)
			{
				this.p0 = p0;
				this.p1 = p1;
			}

			global::Com.Ralnono.Bluetooth.BluetoothReader? p0;
			public global::Com.Ralnono.Bluetooth.BluetoothReader? P0 {
				get { return p0; }
			}

			int p1;
			public int P1 {
				get { return p1; }
			}
		}

		/// <summary>
		/// .NET-side listener that the AuthenticationComplete event registers; each Java callback
		/// produces one event raise.
		/// </summary>
		[global::Android.Runtime.Register ("mono/com/ralnono/bluetooth/BluetoothReader_OnAuthenticationCompleteListenerImplementor")]
		internal sealed class IOnAuthenticationCompleteListenerImplementor : global::Java.Lang.Object, IOnAuthenticationCompleteListener {
			object sender;

			public IOnAuthenticationCompleteListenerImplementor (object sender)
				: base (
					global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/ralnono/bluetooth/BluetoothReader_OnAuthenticationCompleteListenerImplementor", "()V"),
					JniHandleOwnership.TransferLocalRef)
			{
				global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
				this.sender = sender;
			}

			public EventHandler<global::Com.Ralnono.Bluetooth.BluetoothReader.AuthenticationCompleteEventArgs>? Handler;

			/// <summary>
			/// A new AuthenticationCompleteEventArgs is built for each callback, but only when at
			/// least one handler is attached.
			/// </summary>
			public void OnAuthenticationComplete (global::Com.Ralnono.Bluetooth.BluetoothReader? p0, int p1)
			{
				var __h = Handler;
				if (__h != null)
					__h (sender, new global::Com.Ralnono.Bluetooth.BluetoothReader.AuthenticationCompleteEventArgs (p0, p1));
			}

			/// <summary>
			/// True when no AuthenticationComplete handlers remain on this Implementor.
			/// </summary>
			internal static bool __IsEmpty (IOnAuthenticationCompleteListenerImplementor value)
			{
				return value.Handler == null;
			}
		}
		
		// Metadata.xml XPath interface reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='BluetoothReader']/interface[@name='BluetoothReader.OnCardPowerOffCompleteListener']"
		[Register ("com/ralnono/bluetooth/BluetoothReader$OnCardPowerOffCompleteListener", "", "Com.Ralnono.Bluetooth.BluetoothReader/IOnCardPowerOffCompleteListenerInvoker")]
		public interface IOnCardPowerOffCompleteListener : IJavaObject, IDisposable, IJavaPeerable {
			
			// Metadata.xml XPath method reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='BluetoothReader']/interface[@name='BluetoothReader.OnCardPowerOffCompleteListener']/method[@name='onCardPowerOffComplete' and count(parameter)=2 and parameter[1][@type='com.ralnono.bluetooth.BluetoothReader'] and parameter[2][@type='int']]"
			[Register ("onCardPowerOffComplete", "(Lcom/ralnono/bluetooth/BluetoothReader;I)V", "GetOnCardPowerOffComplete_Lcom_ralnono_bluetooth_BluetoothReader_IHandler:Com.Ralnono.Bluetooth.BluetoothReader/IOnCardPowerOffCompleteListenerInvoker, SyriVio")]
			void OnCardPowerOffComplete (global::Com.Ralnono.Bluetooth.BluetoothReader? p0, int p1);
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='BluetoothReader']/interface[@name='BluetoothReader.OnCardPowerOffCompleteListener']"
		[global::Android.Runtime.Register ("com/ralnono/bluetooth/BluetoothReader$OnCardPowerOffCompleteListener", DoNotGenerateAcw=true)]
		internal class IOnCardPowerOffCompleteListenerInvoker : global::Java.Lang.Object, IOnCardPowerOffCompleteListener {
			
			/// <summary>
			/// Invoker for the power-off listener: it wraps a Java object that implements the
			/// interface but has no .NET peer.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/ralnono/bluetooth/BluetoothReader$OnCardPowerOffCompleteListener", typeof (IOnCardPowerOffCompleteListenerInvoker));

			IntPtr class_ref;

			public override JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			static IntPtr java_class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			public static IOnCardPowerOffCompleteListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IOnCardPowerOffCompleteListener> (handle, transfer);
			}

			/// <summary>
			/// Type check for power-off listener handles, applied before the base class sees the
			/// handle.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.ralnono.bluetooth.BluetoothReader.OnCardPowerOffCompleteListener"));
				return handle;
			}

			protected override void Dispose (bool disposing)
			{
				if (class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (class_ref);
				class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// Takes over or borrows the handle according to transfer, then pins the object's class
			/// with a global reference.
			/// </summary>
			public IOnCardPowerOffCompleteListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			static Delegate? cb_onCardPowerOffComplete_Lcom_ralnono_bluetooth_BluetoothReader_I;
#pragma warning disable 0169
			static Delegate GetOnCardPowerOffComplete_Lcom_ralnono_bluetooth_BluetoothReader_IHandler ()
			{
				if (cb_onCardPowerOffComplete_Lcom_ralnono_bluetooth_BluetoothReader_I == null)
					cb_onCardPowerOffComplete_Lcom_ralnono_bluetooth_BluetoothReader_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLI_V) n_OnCardPowerOffComplete_Lcom_ralnono_bluetooth_BluetoothReader_I);
				return cb_onCardPowerOffComplete_Lcom_ralnono_bluetooth_BluetoothReader_I;
			}

			/// <summary>
			/// Java-to-.NET: OnCardPowerOffComplete receives the mapped reader and the int
			/// unchanged.
			/// </summary>
			static void n_OnCardPowerOffComplete_Lcom_ralnono_bluetooth_BluetoothReader_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
			{
				Com.Ralnono.Bluetooth.BluetoothReader.IOnCardPowerOffCompleteListener __this = global::Java.Lang.Object.GetObject<Com.Ralnono.Bluetooth.BluetoothReader.IOnCardPowerOffCompleteListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::Com.Ralnono.Bluetooth.BluetoothReader? p0 = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.BluetoothReader> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.OnCardPowerOffComplete (p0, p1);
			}
#pragma warning restore 0169

			IntPtr id_onCardPowerOffComplete_Lcom_ralnono_bluetooth_BluetoothReader_I;
			/// <summary>
			/// .NET-to-Java: forwards both arguments to the wrapped Java listener through a lazily
			/// fetched method ID.
			/// </summary>
			public unsafe void OnCardPowerOffComplete (global::Com.Ralnono.Bluetooth.BluetoothReader? p0, int p1)
			{
				if (id_onCardPowerOffComplete_Lcom_ralnono_bluetooth_BluetoothReader_I == IntPtr.Zero)
					id_onCardPowerOffComplete_Lcom_ralnono_bluetooth_BluetoothReader_I = JNIEnv.GetMethodID (class_ref, "onCardPowerOffComplete", "(Lcom/ralnono/bluetooth/BluetoothReader;I)V");
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				JNIEnv.CallVoidMethod (Handle, id_onCardPowerOffComplete_Lcom_ralnono_bluetooth_BluetoothReader_I, __args);
			}

		}

		/// <summary>
		/// Carries the reader and the int p1 from the power-off callback.
		/// </summary>
		public class CardPowerOffCompleteEventArgs : global::System.EventArgs {
			public CardPowerOffCompleteEventArgs (global::Com.Ralnono.Bluetooth.BluetoothReader? p0, int p1)
			{
				this.p0 = p0;
				this.p1 = p1;
			}

			global::Com.Ralnono.Bluetooth.BluetoothReader? p0;
			public global::Com.Ralnono.Bluetooth.BluetoothReader? P0 {
				get { return p0; }
			}

			int p1;
			public int P1 {
				get { return p1; }
			}
		}

		/// <summary>
		/// Implementor registered by the CardPowerOffComplete event; each callback becomes one
		/// raise.
		/// </summary>
		[global::Android.Runtime.Register ("mono/com/ralnono/bluetooth/BluetoothReader_OnCardPowerOffCompleteListenerImplementor")]
		internal sealed class IOnCardPowerOffCompleteListenerImplementor : global::Java.Lang.Object, IOnCardPowerOffCompleteListener {
			object sender;

			public IOnCardPowerOffCompleteListenerImplementor (object sender)
				: base (
					global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/ralnono/bluetooth/BluetoothReader_OnCardPowerOffCompleteListenerImplementor", "()V"),
					JniHandleOwnership.TransferLocalRef)
			{
				global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
				this.sender = sender;
			}

			public EventHandler<global::Com.Ralnono.Bluetooth.BluetoothReader.CardPowerOffCompleteEventArgs>? Handler;

			/// <summary>
			/// Raises CardPowerOffComplete with this Implementor's sender and a new args object;
			/// without handlers the callback is dropped.
			/// </summary>
			public void OnCardPowerOffComplete (global::Com.Ralnono.Bluetooth.BluetoothReader? p0, int p1)
			{
				var __h = Handler;
				if (__h != null)
					__h (sender, new global::Com.Ralnono.Bluetooth.BluetoothReader.CardPowerOffCompleteEventArgs (p0, p1));
			}

			internal static bool __IsEmpty (IOnCardPowerOffCompleteListenerImplementor value)
			{
				return value.Handler == null;
			}
		}
		
		// Metadata.xml XPath interface reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='BluetoothReader']/interface[@name='BluetoothReader.OnCardStatusAvailableListener']"
		[Register ("com/ralnono/bluetooth/BluetoothReader$OnCardStatusAvailableListener", "", "Com.Ralnono.Bluetooth.BluetoothReader/IOnCardStatusAvailableListenerInvoker")]
		public interface IOnCardStatusAvailableListener : IJavaObject, IDisposable, IJavaPeerable {
			
			// Metadata.xml XPath method reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='BluetoothReader']/interface[@name='BluetoothReader.OnCardStatusAvailableListener']/method[@name='onCardStatusAvailable' and count(parameter)=3 and parameter[1][@type='com.ralnono.bluetooth.BluetoothReader'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
			[Register ("onCardStatusAvailable", "(Lcom/ralnono/bluetooth/BluetoothReader;II)V", "GetOnCardStatusAvailable_Lcom_ralnono_bluetooth_BluetoothReader_IIHandler:Com.Ralnono.Bluetooth.BluetoothReader/IOnCardStatusAvailableListenerInvoker, SyriVio")]
			void OnCardStatusAvailable (global::Com.Ralnono.Bluetooth.BluetoothReader? p0, int p1, int p2);
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='BluetoothReader']/interface[@name='BluetoothReader.OnCardStatusAvailableListener']"
		[global::Android.Runtime.Register ("com/ralnono/bluetooth/BluetoothReader$OnCardStatusAvailableListener", DoNotGenerateAcw=true)]
		internal class IOnCardStatusAvailableListenerInvoker : global::Java.Lang.Object, IOnCardStatusAvailableListener {
			
			/// <summary>
			/// Invoker for the card-status-available listener, whose callback passes the reader and
			/// two ints.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/ralnono/bluetooth/BluetoothReader$OnCardStatusAvailableListener", typeof (IOnCardStatusAvailableListenerInvoker));

			IntPtr class_ref;

			public override JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			static IntPtr java_class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			public static IOnCardStatusAvailableListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IOnCardStatusAvailableListener> (handle, transfer);
			}

			/// <summary>
			/// Type check for card-status-available listener handles; a mismatch throws
			/// InvalidCastException before the base constructor runs.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.ralnono.bluetooth.BluetoothReader.OnCardStatusAvailableListener"));
				return handle;
			}

			protected override void Dispose (bool disposing)
			{
				if (class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (class_ref);
				class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// Validates the handle, then keeps a global reference to the object's runtime class
			/// for later lookups.
			/// </summary>
			public IOnCardStatusAvailableListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			static Delegate? cb_onCardStatusAvailable_Lcom_ralnono_bluetooth_BluetoothReader_II;
#pragma warning disable 0169
			static Delegate GetOnCardStatusAvailable_Lcom_ralnono_bluetooth_BluetoothReader_IIHandler ()
			{
				if (cb_onCardStatusAvailable_Lcom_ralnono_bluetooth_BluetoothReader_II == null)
					cb_onCardStatusAvailable_Lcom_ralnono_bluetooth_BluetoothReader_II = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLII_V) n_OnCardStatusAvailable_Lcom_ralnono_bluetooth_BluetoothReader_II);
				return cb_onCardStatusAvailable_Lcom_ralnono_bluetooth_BluetoothReader_II;
			}

			/// <summary>
			/// Java-to-.NET: both ints are passed unchanged, and only the reader handle needs
			/// mapping.
			/// </summary>
			static void n_OnCardStatusAvailable_Lcom_ralnono_bluetooth_BluetoothReader_II (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, int p2)
			{
				Com.Ralnono.Bluetooth.BluetoothReader.IOnCardStatusAvailableListener __this = global::Java.Lang.Object.GetObject<Com.Ralnono.Bluetooth.BluetoothReader.IOnCardStatusAvailableListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::Com.Ralnono.Bluetooth.BluetoothReader? p0 = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.BluetoothReader> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.OnCardStatusAvailable (p0, p1, p2);
			}
#pragma warning restore 0169

			IntPtr id_onCardStatusAvailable_Lcom_ralnono_bluetooth_BluetoothReader_II;
			/// <summary>
			/// Three JValue slots hold the reader's handle and the two ints, in signature order.
			/// </summary>
			public unsafe void OnCardStatusAvailable (global::Com.Ralnono.Bluetooth.BluetoothReader? p0, int p1, int p2)
			{
				if (id_onCardStatusAvailable_Lcom_ralnono_bluetooth_BluetoothReader_II == IntPtr.Zero)
					id_onCardStatusAvailable_Lcom_ralnono_bluetooth_BluetoothReader_II = JNIEnv.GetMethodID (class_ref, "onCardStatusAvailable", "(Lcom/ralnono/bluetooth/BluetoothReader;II)V");
				JValue* __args = stackalloc JValue [3];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				__args [2] = new JValue (p2);
				JNIEnv.CallVoidMethod (Handle, id_onCardStatusAvailable_Lcom_ralnono_bluetooth_BluetoothReader_II, __args);
			}

		}

		/// <summary>
		/// Carries the reader and two ints, P1 and P2, in callback order.
		/// </summary>
		public class CardStatusAvailableEventArgs : global::System.EventArgs {
			public CardStatusAvailableEventArgs (global::Com.Ralnono.Bluetooth.BluetoothReader? p0, int p1, int p2)
			{
				this.p0 = p0;
				this.p1 = p1;
				this.p2 = p2;
			}

			global::Com.Ralnono.Bluetooth.BluetoothReader? p0;
			public global::Com.Ralnono.Bluetooth.BluetoothReader? P0 {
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
		/// Implementor registered by the CardStatusAvailable event.
		/// </summary>
		[global::Android.Runtime.Register ("mono/com/ralnono/bluetooth/BluetoothReader_OnCardStatusAvailableListenerImplementor")]
		internal sealed class IOnCardStatusAvailableListenerImplementor : global::Java.Lang.Object, IOnCardStatusAvailableListener {
			object sender;

			public IOnCardStatusAvailableListenerImplementor (object sender)
				: base (
					global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/ralnono/bluetooth/BluetoothReader_OnCardStatusAvailableListenerImplementor", "()V"),
					JniHandleOwnership.TransferLocalRef)
			{
				global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
				this.sender = sender;
			}

			public EventHandler<global::Com.Ralnono.Bluetooth.BluetoothReader.CardStatusAvailableEventArgs>? Handler;

			/// <summary>
			/// Builds CardStatusAvailableEventArgs from the three callback arguments and raises the
			/// event when handlers exist.
			/// </summary>
			public void OnCardStatusAvailable (global::Com.Ralnono.Bluetooth.BluetoothReader? p0, int p1, int p2)
			{
				var __h = Handler;
				if (__h != null)
					__h (sender, new global::Com.Ralnono.Bluetooth.BluetoothReader.CardStatusAvailableEventArgs (p0, p1, p2));
			}

			internal static bool __IsEmpty (IOnCardStatusAvailableListenerImplementor value)
			{
				return value.Handler == null;
			}
		}
		
		// Metadata.xml XPath interface reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='BluetoothReader']/interface[@name='BluetoothReader.OnCardStatusChangeListener']"
		[Register ("com/ralnono/bluetooth/BluetoothReader$OnCardStatusChangeListener", "", "Com.Ralnono.Bluetooth.BluetoothReader/IOnCardStatusChangeListenerInvoker")]
		public interface IOnCardStatusChangeListener : IJavaObject, IDisposable, IJavaPeerable {
			
			// Metadata.xml XPath method reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='BluetoothReader']/interface[@name='BluetoothReader.OnCardStatusChangeListener']/method[@name='onCardStatusChange' and count(parameter)=2 and parameter[1][@type='com.ralnono.bluetooth.BluetoothReader'] and parameter[2][@type='int']]"
			[Register ("onCardStatusChange", "(Lcom/ralnono/bluetooth/BluetoothReader;I)V", "GetOnCardStatusChange_Lcom_ralnono_bluetooth_BluetoothReader_IHandler:Com.Ralnono.Bluetooth.BluetoothReader/IOnCardStatusChangeListenerInvoker, SyriVio")]
			void OnCardStatusChange (global::Com.Ralnono.Bluetooth.BluetoothReader? p0, int p1);
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='BluetoothReader']/interface[@name='BluetoothReader.OnCardStatusChangeListener']"
		[global::Android.Runtime.Register ("com/ralnono/bluetooth/BluetoothReader$OnCardStatusChangeListener", DoNotGenerateAcw=true)]
		internal class IOnCardStatusChangeListenerInvoker : global::Java.Lang.Object, IOnCardStatusChangeListener {
			
			/// <summary>
			/// Invoker for the card-status-change listener, whose callback passes the reader and
			/// one int.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/ralnono/bluetooth/BluetoothReader$OnCardStatusChangeListener", typeof (IOnCardStatusChangeListenerInvoker));

			IntPtr class_ref;

			public override JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			static IntPtr java_class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			public static IOnCardStatusChangeListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IOnCardStatusChangeListener> (handle, transfer);
			}

			/// <summary>
			/// Type check for card-status-change listener handles.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.ralnono.bluetooth.BluetoothReader.OnCardStatusChangeListener"));
				return handle;
			}

			protected override void Dispose (bool disposing)
			{
				if (class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (class_ref);
				class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// Validates the handle, then pins the object's class for the lazy method-ID lookup.
			/// </summary>
			public IOnCardStatusChangeListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			static Delegate? cb_onCardStatusChange_Lcom_ralnono_bluetooth_BluetoothReader_I;
#pragma warning disable 0169
			static Delegate GetOnCardStatusChange_Lcom_ralnono_bluetooth_BluetoothReader_IHandler ()
			{
				if (cb_onCardStatusChange_Lcom_ralnono_bluetooth_BluetoothReader_I == null)
					cb_onCardStatusChange_Lcom_ralnono_bluetooth_BluetoothReader_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLI_V) n_OnCardStatusChange_Lcom_ralnono_bluetooth_BluetoothReader_I);
				return cb_onCardStatusChange_Lcom_ralnono_bluetooth_BluetoothReader_I;
			}

			/// <summary>
			/// Java-to-.NET: maps the reader and forwards the int to OnCardStatusChange.
			/// </summary>
			static void n_OnCardStatusChange_Lcom_ralnono_bluetooth_BluetoothReader_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
			{
				Com.Ralnono.Bluetooth.BluetoothReader.IOnCardStatusChangeListener __this = global::Java.Lang.Object.GetObject<Com.Ralnono.Bluetooth.BluetoothReader.IOnCardStatusChangeListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::Com.Ralnono.Bluetooth.BluetoothReader? p0 = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.BluetoothReader> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.OnCardStatusChange (p0, p1);
			}
#pragma warning restore 0169

			IntPtr id_onCardStatusChange_Lcom_ralnono_bluetooth_BluetoothReader_I;
			/// <summary>
			/// .NET-to-Java: two JValue slots and one call on the wrapped listener; the method ID
			/// is cached per instance after the first call.
			/// </summary>
			public unsafe void OnCardStatusChange (global::Com.Ralnono.Bluetooth.BluetoothReader? p0, int p1)
			{
				if (id_onCardStatusChange_Lcom_ralnono_bluetooth_BluetoothReader_I == IntPtr.Zero)
					id_onCardStatusChange_Lcom_ralnono_bluetooth_BluetoothReader_I = JNIEnv.GetMethodID (class_ref, "onCardStatusChange", "(Lcom/ralnono/bluetooth/BluetoothReader;I)V");
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				JNIEnv.CallVoidMethod (Handle, id_onCardStatusChange_Lcom_ralnono_bluetooth_BluetoothReader_I, __args);
			}

		}

		/// <summary>
		/// Carries the reader and the int p1 from the card-status-change callback.
		/// </summary>
		public class CardStatusChangeEventArgs : global::System.EventArgs {
			public CardStatusChangeEventArgs (global::Com.Ralnono.Bluetooth.BluetoothReader? p0, int p1)
			{
				this.p0 = p0;
				this.p1 = p1;
			}

			global::Com.Ralnono.Bluetooth.BluetoothReader? p0;
			public global::Com.Ralnono.Bluetooth.BluetoothReader? P0 {
				get { return p0; }
			}

			int p1;
			public int P1 {
				get { return p1; }
			}
		}

		/// <summary>
		/// Implementor registered by the CardStatusChange event.
		/// </summary>
		[global::Android.Runtime.Register ("mono/com/ralnono/bluetooth/BluetoothReader_OnCardStatusChangeListenerImplementor")]
		internal sealed class IOnCardStatusChangeListenerImplementor : global::Java.Lang.Object, IOnCardStatusChangeListener {
			object sender;

			public IOnCardStatusChangeListenerImplementor (object sender)
				: base (
					global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/ralnono/bluetooth/BluetoothReader_OnCardStatusChangeListenerImplementor", "()V"),
					JniHandleOwnership.TransferLocalRef)
			{
				global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
				this.sender = sender;
			}

			public EventHandler<global::Com.Ralnono.Bluetooth.BluetoothReader.CardStatusChangeEventArgs>? Handler;

			/// <summary>
			/// Raises CardStatusChange when handlers exist; the local copy of Handler guards
			/// against a handler being removed concurrently.
			/// </summary>
			public void OnCardStatusChange (global::Com.Ralnono.Bluetooth.BluetoothReader? p0, int p1)
			{
				var __h = Handler;
				if (__h != null)
					__h (sender, new global::Com.Ralnono.Bluetooth.BluetoothReader.CardStatusChangeEventArgs (p0, p1));
			}

			internal static bool __IsEmpty (IOnCardStatusChangeListenerImplementor value)
			{
				return value.Handler == null;
			}
		}
		
		// Metadata.xml XPath interface reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='BluetoothReader']/interface[@name='BluetoothReader.OnDeviceInfoAvailableListener']"
		[Register ("com/ralnono/bluetooth/BluetoothReader$OnDeviceInfoAvailableListener", "", "Com.Ralnono.Bluetooth.BluetoothReader/IOnDeviceInfoAvailableListenerInvoker")]
		public interface IOnDeviceInfoAvailableListener : IJavaObject, IDisposable, IJavaPeerable {
			
			// Metadata.xml XPath method reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='BluetoothReader']/interface[@name='BluetoothReader.OnDeviceInfoAvailableListener']/method[@name='onDeviceInfoAvailable' and count(parameter)=4 and parameter[1][@type='com.ralnono.bluetooth.BluetoothReader'] and parameter[2][@type='int'] and parameter[3][@type='java.lang.Object'] and parameter[4][@type='int']]"
			[Register ("onDeviceInfoAvailable", "(Lcom/ralnono/bluetooth/BluetoothReader;ILjava/lang/Object;I)V", "GetOnDeviceInfoAvailable_Lcom_ralnono_bluetooth_BluetoothReader_ILjava_lang_Object_IHandler:Com.Ralnono.Bluetooth.BluetoothReader/IOnDeviceInfoAvailableListenerInvoker, SyriVio")]
			void OnDeviceInfoAvailable (global::Com.Ralnono.Bluetooth.BluetoothReader? p0, int p1, global::Java.Lang.Object? p2, int p3);
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='BluetoothReader']/interface[@name='BluetoothReader.OnDeviceInfoAvailableListener']"
		[global::Android.Runtime.Register ("com/ralnono/bluetooth/BluetoothReader$OnDeviceInfoAvailableListener", DoNotGenerateAcw=true)]
		internal class IOnDeviceInfoAvailableListenerInvoker : global::Java.Lang.Object, IOnDeviceInfoAvailableListener {
			
			/// <summary>
			/// Invoker for the device-info listener. Its callback has four arguments, one of them
			/// an arbitrary Java object.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/ralnono/bluetooth/BluetoothReader$OnDeviceInfoAvailableListener", typeof (IOnDeviceInfoAvailableListenerInvoker));

			IntPtr class_ref;

			public override JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			static IntPtr java_class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			public static IOnDeviceInfoAvailableListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IOnDeviceInfoAvailableListener> (handle, transfer);
			}

			/// <summary>
			/// Type check for device-info listener handles.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.ralnono.bluetooth.BluetoothReader.OnDeviceInfoAvailableListener"));
				return handle;
			}

			protected override void Dispose (bool disposing)
			{
				if (class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (class_ref);
				class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// Validates the handle and keeps a global reference to the object's class for the
			/// lifetime of this wrapper.
			/// </summary>
			public IOnDeviceInfoAvailableListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			static Delegate? cb_onDeviceInfoAvailable_Lcom_ralnono_bluetooth_BluetoothReader_ILjava_lang_Object_I;
#pragma warning disable 0169
			static Delegate GetOnDeviceInfoAvailable_Lcom_ralnono_bluetooth_BluetoothReader_ILjava_lang_Object_IHandler ()
			{
				if (cb_onDeviceInfoAvailable_Lcom_ralnono_bluetooth_BluetoothReader_ILjava_lang_Object_I == null)
					cb_onDeviceInfoAvailable_Lcom_ralnono_bluetooth_BluetoothReader_ILjava_lang_Object_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLILI_V) n_OnDeviceInfoAvailable_Lcom_ralnono_bluetooth_BluetoothReader_ILjava_lang_Object_I);
				return cb_onDeviceInfoAvailable_Lcom_ralnono_bluetooth_BluetoothReader_ILjava_lang_Object_I;
			}

			/// <summary>
			/// Java-to-.NET: maps the reader and the Java object argument, and passes the two ints
			/// unchanged.
			/// </summary>
			static void n_OnDeviceInfoAvailable_Lcom_ralnono_bluetooth_BluetoothReader_ILjava_lang_Object_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, IntPtr native_p2, int p3)
			{
				Com.Ralnono.Bluetooth.BluetoothReader.IOnDeviceInfoAvailableListener __this = global::Java.Lang.Object.GetObject<Com.Ralnono.Bluetooth.BluetoothReader.IOnDeviceInfoAvailableListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::Com.Ralnono.Bluetooth.BluetoothReader? p0 = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.BluetoothReader> (native_p0, JniHandleOwnership.DoNotTransfer);
				// p2 is wrapped with the static type Java.Lang.Object whatever its Java class; a
				// zero handle gives null.
				global::Java.Lang.Object? p2 = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_p2, JniHandleOwnership.DoNotTransfer);
				__this.OnDeviceInfoAvailable (p0, p1, p2, p3);
			}
#pragma warning restore 0169

			IntPtr id_onDeviceInfoAvailable_Lcom_ralnono_bluetooth_BluetoothReader_ILjava_lang_Object_I;
			/// <summary>
			/// .NET-to-Java: four JValue slots in signature order, namely the reader, int, object
			/// and int.
			/// </summary>
			public unsafe void OnDeviceInfoAvailable (global::Com.Ralnono.Bluetooth.BluetoothReader? p0, int p1, global::Java.Lang.Object? p2, int p3)
			{
				if (id_onDeviceInfoAvailable_Lcom_ralnono_bluetooth_BluetoothReader_ILjava_lang_Object_I == IntPtr.Zero)
					id_onDeviceInfoAvailable_Lcom_ralnono_bluetooth_BluetoothReader_ILjava_lang_Object_I = JNIEnv.GetMethodID (class_ref, "onDeviceInfoAvailable", "(Lcom/ralnono/bluetooth/BluetoothReader;ILjava/lang/Object;I)V");
				JValue* __args = stackalloc JValue [4];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				// Passes p2's handle, so a null p2 reaches Java as null; no copying is involved
				// because p2 is an object reference.
				__args [2] = new JValue (p2);
				__args [3] = new JValue (p3);
				JNIEnv.CallVoidMethod (Handle, id_onDeviceInfoAvailable_Lcom_ralnono_bluetooth_BluetoothReader_ILjava_lang_Object_I, __args);
			}

		}

		/// <summary>
		/// Carries the reader, the int P1, the Java object P2 and the int P3 from the device-info
		/// callback.
		/// </summary>
		public class DeviceInfoAvailableEventArgs : global::System.EventArgs {
			public DeviceInfoAvailableEventArgs (global::Com.Ralnono.Bluetooth.BluetoothReader? p0, int p1, global::Java.Lang.Object? p2, int p3)
			{
				this.p0 = p0;
				this.p1 = p1;
				this.p2 = p2;
				this.p3 = p3;
			}

			global::Com.Ralnono.Bluetooth.BluetoothReader? p0;
			public global::Com.Ralnono.Bluetooth.BluetoothReader? P0 {
				get { return p0; }
			}

			int p1;
			public int P1 {
				get { return p1; }
			}

			/// <summary>
			/// P2 is stored as delivered, with no conversion to a .NET type.
			/// </summary>
			global::Java.Lang.Object? p2;
			public global::Java.Lang.Object? P2 {
				get { return p2; }
			}

			int p3;
			public int P3 {
				get { return p3; }
			}
		}

		/// <summary>
		/// Implementor registered by the DeviceInfoAvailable event.
		/// </summary>
		[global::Android.Runtime.Register ("mono/com/ralnono/bluetooth/BluetoothReader_OnDeviceInfoAvailableListenerImplementor")]
		internal sealed class IOnDeviceInfoAvailableListenerImplementor : global::Java.Lang.Object, IOnDeviceInfoAvailableListener {
			object sender;

			public IOnDeviceInfoAvailableListenerImplementor (object sender)
				: base (
					global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/ralnono/bluetooth/BluetoothReader_OnDeviceInfoAvailableListenerImplementor", "()V"),
					JniHandleOwnership.TransferLocalRef)
			{
				global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
				this.sender = sender;
			}

			public EventHandler<global::Com.Ralnono.Bluetooth.BluetoothReader.DeviceInfoAvailableEventArgs>? Handler;

			/// <summary>
			/// Raises DeviceInfoAvailable with all four callback arguments; without handlers the
			/// callback is ignored.
			/// </summary>
			public void OnDeviceInfoAvailable (global::Com.Ralnono.Bluetooth.BluetoothReader? p0, int p1, global::Java.Lang.Object? p2, int p3)
			{
				var __h = Handler;
				if (__h != null)
					__h (sender, new global::Com.Ralnono.Bluetooth.BluetoothReader.DeviceInfoAvailableEventArgs (p0, p1, p2, p3));
			}

			internal static bool __IsEmpty (IOnDeviceInfoAvailableListenerImplementor value)
			{
				return value.Handler == null;
			}
		}
		
		// Metadata.xml XPath interface reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='BluetoothReader']/interface[@name='BluetoothReader.OnEnableNotificationCompleteListener']"
		[Register ("com/ralnono/bluetooth/BluetoothReader$OnEnableNotificationCompleteListener", "", "Com.Ralnono.Bluetooth.BluetoothReader/IOnEnableNotificationCompleteListenerInvoker")]
		public interface IOnEnableNotificationCompleteListener : IJavaObject, IDisposable, IJavaPeerable {
			
			// Metadata.xml XPath method reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='BluetoothReader']/interface[@name='BluetoothReader.OnEnableNotificationCompleteListener']/method[@name='onEnableNotificationComplete' and count(parameter)=2 and parameter[1][@type='com.ralnono.bluetooth.BluetoothReader'] and parameter[2][@type='int']]"
			[Register ("onEnableNotificationComplete", "(Lcom/ralnono/bluetooth/BluetoothReader;I)V", "GetOnEnableNotificationComplete_Lcom_ralnono_bluetooth_BluetoothReader_IHandler:Com.Ralnono.Bluetooth.BluetoothReader/IOnEnableNotificationCompleteListenerInvoker, SyriVio")]
			void OnEnableNotificationComplete (global::Com.Ralnono.Bluetooth.BluetoothReader? p0, int p1);
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='BluetoothReader']/interface[@name='BluetoothReader.OnEnableNotificationCompleteListener']"
		[global::Android.Runtime.Register ("com/ralnono/bluetooth/BluetoothReader$OnEnableNotificationCompleteListener", DoNotGenerateAcw=true)]
		internal class IOnEnableNotificationCompleteListenerInvoker : global::Java.Lang.Object, IOnEnableNotificationCompleteListener {
			
			/// <summary>
			/// Invoker for the enable-notification listener, whose callback passes the reader and
			/// one int.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/ralnono/bluetooth/BluetoothReader$OnEnableNotificationCompleteListener", typeof (IOnEnableNotificationCompleteListenerInvoker));

			IntPtr class_ref;

			public override JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			static IntPtr java_class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			public static IOnEnableNotificationCompleteListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IOnEnableNotificationCompleteListener> (handle, transfer);
			}

			/// <summary>
			/// Type check for enable-notification listener handles.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.ralnono.bluetooth.BluetoothReader.OnEnableNotificationCompleteListener"));
				return handle;
			}

			protected override void Dispose (bool disposing)
			{
				if (class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (class_ref);
				class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// Validates the handle, then keeps a global reference to the object's class until
			/// Dispose.
			/// </summary>
			public IOnEnableNotificationCompleteListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			static Delegate? cb_onEnableNotificationComplete_Lcom_ralnono_bluetooth_BluetoothReader_I;
#pragma warning disable 0169
			static Delegate GetOnEnableNotificationComplete_Lcom_ralnono_bluetooth_BluetoothReader_IHandler ()
			{
				if (cb_onEnableNotificationComplete_Lcom_ralnono_bluetooth_BluetoothReader_I == null)
					cb_onEnableNotificationComplete_Lcom_ralnono_bluetooth_BluetoothReader_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLI_V) n_OnEnableNotificationComplete_Lcom_ralnono_bluetooth_BluetoothReader_I);
				return cb_onEnableNotificationComplete_Lcom_ralnono_bluetooth_BluetoothReader_I;
			}

			/// <summary>
			/// Java-to-.NET: maps the reader and forwards the int to OnEnableNotificationComplete.
			/// </summary>
			static void n_OnEnableNotificationComplete_Lcom_ralnono_bluetooth_BluetoothReader_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
			{
				Com.Ralnono.Bluetooth.BluetoothReader.IOnEnableNotificationCompleteListener __this = global::Java.Lang.Object.GetObject<Com.Ralnono.Bluetooth.BluetoothReader.IOnEnableNotificationCompleteListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::Com.Ralnono.Bluetooth.BluetoothReader? p0 = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.BluetoothReader> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.OnEnableNotificationComplete (p0, p1);
			}
#pragma warning restore 0169

			IntPtr id_onEnableNotificationComplete_Lcom_ralnono_bluetooth_BluetoothReader_I;
			/// <summary>
			/// .NET-to-Java: looks up the method ID once per instance, then makes a two-argument
			/// void call.
			/// </summary>
			public unsafe void OnEnableNotificationComplete (global::Com.Ralnono.Bluetooth.BluetoothReader? p0, int p1)
			{
				if (id_onEnableNotificationComplete_Lcom_ralnono_bluetooth_BluetoothReader_I == IntPtr.Zero)
					id_onEnableNotificationComplete_Lcom_ralnono_bluetooth_BluetoothReader_I = JNIEnv.GetMethodID (class_ref, "onEnableNotificationComplete", "(Lcom/ralnono/bluetooth/BluetoothReader;I)V");
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				JNIEnv.CallVoidMethod (Handle, id_onEnableNotificationComplete_Lcom_ralnono_bluetooth_BluetoothReader_I, __args);
			}

		}

		/// <summary>
		/// Carries the reader and the int p1 from the enable-notification callback.
		/// </summary>
		public class EnableNotificationCompleteEventArgs : global::System.EventArgs {
			public EnableNotificationCompleteEventArgs (global::Com.Ralnono.Bluetooth.BluetoothReader? p0, int p1)
			{
				this.p0 = p0;
				this.p1 = p1;
			}

			global::Com.Ralnono.Bluetooth.BluetoothReader? p0;
			public global::Com.Ralnono.Bluetooth.BluetoothReader? P0 {
				get { return p0; }
			}

			int p1;
			public int P1 {
				get { return p1; }
			}
		}

		/// <summary>
		/// Implementor registered by the EnableNotificationComplete event.
		/// </summary>
		[global::Android.Runtime.Register ("mono/com/ralnono/bluetooth/BluetoothReader_OnEnableNotificationCompleteListenerImplementor")]
		internal sealed class IOnEnableNotificationCompleteListenerImplementor : global::Java.Lang.Object, IOnEnableNotificationCompleteListener {
			object sender;

			public IOnEnableNotificationCompleteListenerImplementor (object sender)
				: base (
					global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/ralnono/bluetooth/BluetoothReader_OnEnableNotificationCompleteListenerImplementor", "()V"),
					JniHandleOwnership.TransferLocalRef)
			{
				global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
				this.sender = sender;
			}

			public EventHandler<global::Com.Ralnono.Bluetooth.BluetoothReader.EnableNotificationCompleteEventArgs>? Handler;

			/// <summary>
			/// Raises EnableNotificationComplete when at least one handler is attached.
			/// </summary>
			public void OnEnableNotificationComplete (global::Com.Ralnono.Bluetooth.BluetoothReader? p0, int p1)
			{
				var __h = Handler;
				if (__h != null)
					__h (sender, new global::Com.Ralnono.Bluetooth.BluetoothReader.EnableNotificationCompleteEventArgs (p0, p1));
			}

			internal static bool __IsEmpty (IOnEnableNotificationCompleteListenerImplementor value)
			{
				return value.Handler == null;
			}
		}
		
		// Metadata.xml XPath interface reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='BluetoothReader']/interface[@name='BluetoothReader.OnEscapeResponseAvailableListener']"
		[Register ("com/ralnono/bluetooth/BluetoothReader$OnEscapeResponseAvailableListener", "", "Com.Ralnono.Bluetooth.BluetoothReader/IOnEscapeResponseAvailableListenerInvoker")]
		public interface IOnEscapeResponseAvailableListener : IJavaObject, IDisposable, IJavaPeerable {
			
			// Metadata.xml XPath method reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='BluetoothReader']/interface[@name='BluetoothReader.OnEscapeResponseAvailableListener']/method[@name='onEscapeResponseAvailable' and count(parameter)=3 and parameter[1][@type='com.ralnono.bluetooth.BluetoothReader'] and parameter[2][@type='byte[]'] and parameter[3][@type='int']]"
			[Register ("onEscapeResponseAvailable", "(Lcom/ralnono/bluetooth/BluetoothReader;[BI)V", "GetOnEscapeResponseAvailable_Lcom_ralnono_bluetooth_BluetoothReader_arrayBIHandler:Com.Ralnono.Bluetooth.BluetoothReader/IOnEscapeResponseAvailableListenerInvoker, SyriVio")]
			void OnEscapeResponseAvailable (global::Com.Ralnono.Bluetooth.BluetoothReader? p0, byte[]? p1, int p2);
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='BluetoothReader']/interface[@name='BluetoothReader.OnEscapeResponseAvailableListener']"
		[global::Android.Runtime.Register ("com/ralnono/bluetooth/BluetoothReader$OnEscapeResponseAvailableListener", DoNotGenerateAcw=true)]
		internal class IOnEscapeResponseAvailableListenerInvoker : global::Java.Lang.Object, IOnEscapeResponseAvailableListener {
			
			/// <summary>
			/// Invoker for the escape-response listener. Its callback has the same reader, byte
			/// array and int shape as the ATR listener.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/ralnono/bluetooth/BluetoothReader$OnEscapeResponseAvailableListener", typeof (IOnEscapeResponseAvailableListenerInvoker));

			IntPtr class_ref;

			public override JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			static IntPtr java_class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			public static IOnEscapeResponseAvailableListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IOnEscapeResponseAvailableListener> (handle, transfer);
			}

			/// <summary>
			/// Type check for escape-response listener handles.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.ralnono.bluetooth.BluetoothReader.OnEscapeResponseAvailableListener"));
				return handle;
			}

			protected override void Dispose (bool disposing)
			{
				if (class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (class_ref);
				class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// Validates the handle and pins the object's class, as the other invokers do.
			/// </summary>
			public IOnEscapeResponseAvailableListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			static Delegate? cb_onEscapeResponseAvailable_Lcom_ralnono_bluetooth_BluetoothReader_arrayBI;
#pragma warning disable 0169
			static Delegate GetOnEscapeResponseAvailable_Lcom_ralnono_bluetooth_BluetoothReader_arrayBIHandler ()
			{
				if (cb_onEscapeResponseAvailable_Lcom_ralnono_bluetooth_BluetoothReader_arrayBI == null)
					cb_onEscapeResponseAvailable_Lcom_ralnono_bluetooth_BluetoothReader_arrayBI = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLI_V) n_OnEscapeResponseAvailable_Lcom_ralnono_bluetooth_BluetoothReader_arrayBI);
				return cb_onEscapeResponseAvailable_Lcom_ralnono_bluetooth_BluetoothReader_arrayBI;
			}

			/// <summary>
			/// Java-to-.NET: maps the reader, copies the response bytes in and passes the int
			/// unchanged.
			/// </summary>
			static void n_OnEscapeResponseAvailable_Lcom_ralnono_bluetooth_BluetoothReader_arrayBI (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, int p2)
			{
				Com.Ralnono.Bluetooth.BluetoothReader.IOnEscapeResponseAvailableListener __this = global::Java.Lang.Object.GetObject<Com.Ralnono.Bluetooth.BluetoothReader.IOnEscapeResponseAvailableListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::Com.Ralnono.Bluetooth.BluetoothReader? p0 = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.BluetoothReader> (native_p0, JniHandleOwnership.DoNotTransfer);
				// A new managed copy of the escape response; p1 is null when Java sent null.
				byte[]? p1 = (byte[]?) JNIEnv.GetArray (native_p1, JniHandleOwnership.DoNotTransfer, typeof (byte));
				__this.OnEscapeResponseAvailable (p0, p1, p2);
				// Writes any changes made by the .NET listener back into the Java response array.
				if (p1 != null)
					JNIEnv.CopyArray (p1, native_p1);
			}
#pragma warning restore 0169

			IntPtr id_onEscapeResponseAvailable_Lcom_ralnono_bluetooth_BluetoothReader_arrayBI;
			/// <summary>
			/// .NET-to-Java: the array is copied out before the call and back in after it.
			/// </summary>
			public unsafe void OnEscapeResponseAvailable (global::Com.Ralnono.Bluetooth.BluetoothReader? p0, byte[]? p1, int p2)
			{
				if (id_onEscapeResponseAvailable_Lcom_ralnono_bluetooth_BluetoothReader_arrayBI == IntPtr.Zero)
					id_onEscapeResponseAvailable_Lcom_ralnono_bluetooth_BluetoothReader_arrayBI = JNIEnv.GetMethodID (class_ref, "onEscapeResponseAvailable", "(Lcom/ralnono/bluetooth/BluetoothReader;[BI)V");
				// Copies the managed response bytes into a new Java array for the call.
				IntPtr native_p1 = JNIEnv.NewArray (p1);
				JValue* __args = stackalloc JValue [3];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (native_p1);
				__args [2] = new JValue (p2);
				JNIEnv.CallVoidMethod (Handle, id_onEscapeResponseAvailable_Lcom_ralnono_bluetooth_BluetoothReader_arrayBI, __args);
				// Copies Java-side edits back into p1, then frees the temporary array's local
				// reference; skipped when p1 is null.
				if (p1 != null) {
					JNIEnv.CopyArray (native_p1, p1);
					JNIEnv.DeleteLocalRef (native_p1);
				}
			}

		}

		/// <summary>
		/// Carries the reader, the response bytes P1 and the int P2 from the escape-response
		/// callback.
		/// </summary>
		public class EscapeResponseAvailableEventArgs : global::System.EventArgs {
			public EscapeResponseAvailableEventArgs (global::Com.Ralnono.Bluetooth.BluetoothReader? p0, byte[]? p1, int p2)
			{
				this.p0 = p0;
				this.p1 = p1;
				this.p2 = p2;
			}

			global::Com.Ralnono.Bluetooth.BluetoothReader? p0;
			public global::Com.Ralnono.Bluetooth.BluetoothReader? P0 {
				get { return p0; }
			}

			byte[]? p1;
			public byte[]? P1 {
				get { return p1; }
			}

			int p2;
			public int P2 {
				get { return p2; }
			}
		}

		/// <summary>
		/// Implementor registered by the EscapeResponseAvailable event.
		/// </summary>
		[global::Android.Runtime.Register ("mono/com/ralnono/bluetooth/BluetoothReader_OnEscapeResponseAvailableListenerImplementor")]
		internal sealed class IOnEscapeResponseAvailableListenerImplementor : global::Java.Lang.Object, IOnEscapeResponseAvailableListener {
			object sender;

			public IOnEscapeResponseAvailableListenerImplementor (object sender)
				: base (
					global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/ralnono/bluetooth/BluetoothReader_OnEscapeResponseAvailableListenerImplementor", "()V"),
					JniHandleOwnership.TransferLocalRef)
			{
				global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
				this.sender = sender;
			}

			public EventHandler<global::Com.Ralnono.Bluetooth.BluetoothReader.EscapeResponseAvailableEventArgs>? Handler;

			/// <summary>
			/// Raises EscapeResponseAvailable. The args hold the array passed to this method, not a
			/// further copy.
			/// </summary>
			public void OnEscapeResponseAvailable (global::Com.Ralnono.Bluetooth.BluetoothReader? p0, byte[]? p1, int p2)
			{
				var __h = Handler;
				if (__h != null)
					__h (sender, new global::Com.Ralnono.Bluetooth.BluetoothReader.EscapeResponseAvailableEventArgs (p0, p1, p2));
			}

			internal static bool __IsEmpty (IOnEscapeResponseAvailableListenerImplementor value)
			{
				return value.Handler == null;
			}
		}
		
		// Metadata.xml XPath interface reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='BluetoothReader']/interface[@name='BluetoothReader.OnResponseApduAvailableListener']"
		[Register ("com/ralnono/bluetooth/BluetoothReader$OnResponseApduAvailableListener", "", "Com.Ralnono.Bluetooth.BluetoothReader/IOnResponseApduAvailableListenerInvoker")]
		public interface IOnResponseApduAvailableListener : IJavaObject, IDisposable, IJavaPeerable {
			
			// Metadata.xml XPath method reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='BluetoothReader']/interface[@name='BluetoothReader.OnResponseApduAvailableListener']/method[@name='onResponseApduAvailable' and count(parameter)=3 and parameter[1][@type='com.ralnono.bluetooth.BluetoothReader'] and parameter[2][@type='byte[]'] and parameter[3][@type='int']]"
			[Register ("onResponseApduAvailable", "(Lcom/ralnono/bluetooth/BluetoothReader;[BI)V", "GetOnResponseApduAvailable_Lcom_ralnono_bluetooth_BluetoothReader_arrayBIHandler:Com.Ralnono.Bluetooth.BluetoothReader/IOnResponseApduAvailableListenerInvoker, SyriVio")]
			void OnResponseApduAvailable (global::Com.Ralnono.Bluetooth.BluetoothReader? p0, byte[]? p1, int p2);
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='BluetoothReader']/interface[@name='BluetoothReader.OnResponseApduAvailableListener']"
		[global::Android.Runtime.Register ("com/ralnono/bluetooth/BluetoothReader$OnResponseApduAvailableListener", DoNotGenerateAcw=true)]
		internal class IOnResponseApduAvailableListenerInvoker : global::Java.Lang.Object, IOnResponseApduAvailableListener {
			
			/// <summary>
			/// Invoker for the response-APDU listener, the ninth and last listener type; it takes
			/// the same reader, array and int arguments as the ATR and escape listeners.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/ralnono/bluetooth/BluetoothReader$OnResponseApduAvailableListener", typeof (IOnResponseApduAvailableListenerInvoker));

			IntPtr class_ref;

			public override JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			static IntPtr java_class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			public static IOnResponseApduAvailableListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IOnResponseApduAvailableListener> (handle, transfer);
			}

			/// <summary>
			/// Type check for response-APDU listener handles.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.ralnono.bluetooth.BluetoothReader.OnResponseApduAvailableListener"));
				return handle;
			}

			protected override void Dispose (bool disposing)
			{
				if (class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (class_ref);
				class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// Validates the handle, then keeps a global class reference that Dispose releases.
			/// </summary>
			public IOnResponseApduAvailableListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			static Delegate? cb_onResponseApduAvailable_Lcom_ralnono_bluetooth_BluetoothReader_arrayBI;
#pragma warning disable 0169
			static Delegate GetOnResponseApduAvailable_Lcom_ralnono_bluetooth_BluetoothReader_arrayBIHandler ()
			{
				if (cb_onResponseApduAvailable_Lcom_ralnono_bluetooth_BluetoothReader_arrayBI == null)
					cb_onResponseApduAvailable_Lcom_ralnono_bluetooth_BluetoothReader_arrayBI = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLI_V) n_OnResponseApduAvailable_Lcom_ralnono_bluetooth_BluetoothReader_arrayBI);
				return cb_onResponseApduAvailable_Lcom_ralnono_bluetooth_BluetoothReader_arrayBI;
			}

			/// <summary>
			/// Java-to-.NET: maps the reader, copies the APDU bytes in and calls
			/// OnResponseApduAvailable.
			/// </summary>
			static void n_OnResponseApduAvailable_Lcom_ralnono_bluetooth_BluetoothReader_arrayBI (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, int p2)
			{
				Com.Ralnono.Bluetooth.BluetoothReader.IOnResponseApduAvailableListener __this = global::Java.Lang.Object.GetObject<Com.Ralnono.Bluetooth.BluetoothReader.IOnResponseApduAvailableListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::Com.Ralnono.Bluetooth.BluetoothReader? p0 = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.BluetoothReader> (native_p0, JniHandleOwnership.DoNotTransfer);
				// New managed copy of the response APDU; a Java null gives null.
				byte[]? p1 = (byte[]?) JNIEnv.GetArray (native_p1, JniHandleOwnership.DoNotTransfer, typeof (byte));
				__this.OnResponseApduAvailable (p0, p1, p2);
				// Writes any changes made by the listener back into the Java array before
				// returning to Java.
				if (p1 != null)
					JNIEnv.CopyArray (p1, native_p1);
			}
#pragma warning restore 0169

			IntPtr id_onResponseApduAvailable_Lcom_ralnono_bluetooth_BluetoothReader_arrayBI;
			/// <summary>
			/// .NET-to-Java: sends the reader, a Java copy of the bytes and the int to the wrapped
			/// listener.
			/// </summary>
			public unsafe void OnResponseApduAvailable (global::Com.Ralnono.Bluetooth.BluetoothReader? p0, byte[]? p1, int p2)
			{
				if (id_onResponseApduAvailable_Lcom_ralnono_bluetooth_BluetoothReader_arrayBI == IntPtr.Zero)
					id_onResponseApduAvailable_Lcom_ralnono_bluetooth_BluetoothReader_arrayBI = JNIEnv.GetMethodID (class_ref, "onResponseApduAvailable", "(Lcom/ralnono/bluetooth/BluetoothReader;[BI)V");
				// Allocates a Java array holding a copy of p1 for the duration of the call.
				IntPtr native_p1 = JNIEnv.NewArray (p1);
				JValue* __args = stackalloc JValue [3];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (native_p1);
				__args [2] = new JValue (p2);
				JNIEnv.CallVoidMethod (Handle, id_onResponseApduAvailable_Lcom_ralnono_bluetooth_BluetoothReader_arrayBI, __args);
				// Copies the array back into p1 and releases its local reference, only when p1 was
				// non-null.
				if (p1 != null) {
					JNIEnv.CopyArray (native_p1, p1);
					JNIEnv.DeleteLocalRef (native_p1);
				}
			}

		}

		/// <summary>
		/// Carries the reader, the response bytes P1 and the int P2 from the response-APDU
		/// callback.
		/// </summary>
		public class ResponseApduAvailableEventArgs : global::System.EventArgs {
			public ResponseApduAvailableEventArgs (global::Com.Ralnono.Bluetooth.BluetoothReader? p0, byte[]? p1, int p2)
			{
				this.p0 = p0;
				this.p1 = p1;
				this.p2 = p2;
			}

			global::Com.Ralnono.Bluetooth.BluetoothReader? p0;
			public global::Com.Ralnono.Bluetooth.BluetoothReader? P0 {
				get { return p0; }
			}

			byte[]? p1;
			public byte[]? P1 {
				get { return p1; }
			}

			int p2;
			public int P2 {
				get { return p2; }
			}
		}

		/// <summary>
		/// Implementor registered by the ResponseApduAvailable event.
		/// </summary>
		[global::Android.Runtime.Register ("mono/com/ralnono/bluetooth/BluetoothReader_OnResponseApduAvailableListenerImplementor")]
		internal sealed class IOnResponseApduAvailableListenerImplementor : global::Java.Lang.Object, IOnResponseApduAvailableListener {
			object sender;

			public IOnResponseApduAvailableListenerImplementor (object sender)
				: base (
					global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/ralnono/bluetooth/BluetoothReader_OnResponseApduAvailableListenerImplementor", "()V"),
					JniHandleOwnership.TransferLocalRef)
			{
				global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
				this.sender = sender;
			}

			public EventHandler<global::Com.Ralnono.Bluetooth.BluetoothReader.ResponseApduAvailableEventArgs>? Handler;

			/// <summary>
			/// Raises ResponseApduAvailable with this Implementor's sender, which is the reader
			/// that created it.
			/// </summary>
			public void OnResponseApduAvailable (global::Com.Ralnono.Bluetooth.BluetoothReader? p0, byte[]? p1, int p2)
			{
				var __h = Handler;
				if (__h != null)
					__h (sender, new global::Com.Ralnono.Bluetooth.BluetoothReader.ResponseApduAvailableEventArgs (p0, p1, p2));
			}

			/// <summary>
			/// True when no ResponseApduAvailable handlers remain on this Implementor.
			/// </summary>
			internal static bool __IsEmpty (IOnResponseApduAvailableListenerImplementor value)
			{
				return value.Handler == null;
			}
		}
	}
}
