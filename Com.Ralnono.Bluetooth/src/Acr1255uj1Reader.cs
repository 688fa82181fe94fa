/*
 * Wraps a Java reader class for .NET. Each public member forwards through JNI to the Java method
 * of the same name, and each static n_ method carries the reverse path, letting Java reach an
 * override in a .NET subclass. Byte-array arguments are copied into Java arrays for the call and
 * copied back afterwards in both directions, so changes the callee makes to the array reach the
 * caller. The two events sit on top of the listener setters: the first subscriber creates an
 * implementor and registers it with Java, later subscribers join its Handler, and removing the
 * last one sets the Java listener back to null.
 */
using System;
using Android.Runtime;
using Java.Interop;


namespace Com.Ralnono.Bluetooth {
	[global::Android.Runtime.Register ("com/ralnono/bluetooth/Acr1255uj1Reader", DoNotGenerateAcw=true)]
	public partial class Acr1255uj1Reader : global::Com.Ralnono.Bluetooth.BluetoothReader {
		/// <summary>
		/// Describes the Java class and its .NET peer type; every InstanceMethods call below looks
		/// up its method ID through this object by a "name.signature" string.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/ralnono/bluetooth/Acr1255uj1Reader", typeof (Acr1255uj1Reader));

		/// <summary>
		/// Handle of the Java class, resolved through _members.
		/// </summary>
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Returning this type's members makes the Invoke calls resolve against this Java class
		/// even on a .NET subclass.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime to wrap a Java instance that already exists; the handle and its
		/// ownership go straight to the base class.
		/// </summary>
		protected Acr1255uj1Reader (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='Acr1255uj1Reader']/constructor[@name='Acr1255uj1Reader' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe Acr1255uj1Reader () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "()V";

			// A non-zero handle here means the Java side already created this object and attached
			// it during base construction, so a second Java instance must not be made.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// GetType is passed so that a .NET subclass gets an instance of its own Java class
			// rather than of this base Java class.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			// This object takes ownership of the new local reference.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			// Runs the Java no-argument constructor on the allocated instance; it needs the handle
			// set, so these three steps must stay in this order.
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		/// <summary>
		/// Cached callback delegates, one for each Java method a subclass can override; each is
		/// filled on first request by its matching handler method.
		/// </summary>
		static Delegate cb_getBatteryLevel;
		static Delegate cb_getCardStatus;
		static Delegate cb_authenticate_arrayB;
		static Delegate cb_enableNotification_Z;
		static Delegate cb_getDeviceInfo_I;
		static Delegate cb_powerOffCard;
		static Delegate cb_powerOnCard;
		static Delegate cb_setOnBatteryLevelAvailableListener_Lcom_ralnono_bluetooth_Acr1255uj1Reader_OnBatteryLevelAvailableListener_;
		static Delegate cb_setOnBatteryLevelChangeListener_Lcom_ralnono_bluetooth_Acr1255uj1Reader_OnBatteryLevelChangeListener_;
		static Delegate cb_transmitApdu_arrayB;
		static Delegate cb_transmitEscapeCommand_arrayB;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute of BatteryLevel; the runtime calls it when a .NET
		/// subclass overrides the getter and Java needs a native entry point. The delegate is
		/// created once and reused.
		/// </summary>
		static Delegate GetGetBatteryLevelHandler ()
		{
			if (cb_getBatteryLevel == null)
				cb_getBatteryLevel = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_GetBatteryLevel);
			return cb_getBatteryLevel;
		}

		/// <summary>
		/// Java-to-.NET path: finds the managed object behind the Java receiver without taking
		/// ownership of the handle and returns what its BatteryLevel reports, so an override in a
		/// subclass answers Java's call.
		/// </summary>
		static bool n_GetBatteryLevel (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Ralnono.Bluetooth.Acr1255uj1Reader __this = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.Acr1255uj1Reader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.BatteryLevel;
		}
#pragma warning restore 0169

		/// <summary>
		/// Read through the Java getBatteryLevel method, which takes no arguments; the property's
		/// value is the boolean that method returns.
		/// </summary>
		public virtual unsafe bool BatteryLevel {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='Acr1255uj1Reader']/method[@name='getBatteryLevel' and count(parameter)=0]"
			[Register ("getBatteryLevel", "()Z", "GetGetBatteryLevelHandler")]
			get {
				const string __id = "getBatteryLevel.()Z";
			
				// For an instance of exactly this type the call dispatches virtually; for a .NET
				// subclass it calls the Java implementation non-virtually, so an override that
				// calls base reaches Java instead of looping back into itself.
				return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			}
		}

#pragma warning disable 0169
		static Delegate GetGetCardStatusHandler ()
		{
			if (cb_getCardStatus == null)
				cb_getCardStatus = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_GetCardStatus);
			return cb_getCardStatus;
		}

		static bool n_GetCardStatus (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Ralnono.Bluetooth.Acr1255uj1Reader __this = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.Acr1255uj1Reader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.CardStatus;
		}
#pragma warning restore 0169

		/// <summary>
		/// Same pattern as BatteryLevel, but overriding a BluetoothReader member, so callers
		/// holding the base type also reach this Java method.
		/// </summary>
		public override unsafe bool CardStatus {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='Acr1255uj1Reader']/method[@name='getCardStatus' and count(parameter)=0]"
			[Register ("getCardStatus", "()Z", "GetGetCardStatusHandler")]
			get {
				const string __id = "getCardStatus.()Z";
			
				return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			}
		}

#pragma warning disable 0169
		static Delegate GetAuthenticate_arrayBHandler ()
		{
			if (cb_authenticate_arrayB == null)
				cb_authenticate_arrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_Authenticate_arrayB);
			return cb_authenticate_arrayB;
		}

		/// <summary>
		/// A subclass's Authenticate receives a managed copy of the Java array; after it returns,
		/// the copy is written back over the Java array so in-place changes reach the Java caller.
		/// When the copy is null the write-back is skipped.
		/// </summary>
		static bool n_Authenticate_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_masterKey)
		{
			global::Com.Ralnono.Bluetooth.Acr1255uj1Reader __this = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.Acr1255uj1Reader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			byte[] masterKey = (byte[]) JNIEnv.GetArray (native_masterKey, JniHandleOwnership.DoNotTransfer, typeof (byte));
			bool __ret = __this.Authenticate (masterKey);
			if (masterKey != null)
				JNIEnv.CopyArray (masterKey, native_masterKey);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='Acr1255uj1Reader']/method[@name='authenticate' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[Register ("authenticate", "([B)Z", "GetAuthenticate_arrayBHandler")]
		public override unsafe bool Authenticate (byte[] masterKey)
		{
			const string __id = "authenticate.([B)Z";
			// The call works on a separate Java array holding masterKey's bytes, not on the
			// managed array itself.
			IntPtr native_masterKey = JNIEnv.NewArray (masterKey);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_masterKey);
				return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
			} finally {
				// Runs even when the Java call throws: the Java array's contents are copied back
				// into masterKey so changes Java made are visible to the caller, then the local
				// reference is freed.
				if (masterKey != null) {
					JNIEnv.CopyArray (native_masterKey, masterKey);
					JNIEnv.DeleteLocalRef (native_masterKey);
				}
				// Keeps masterKey reachable until the Java call has finished.
				GC.KeepAlive (masterKey);
			}
		}

#pragma warning disable 0169
		static Delegate GetEnableNotification_ZHandler ()
		{
			if (cb_enableNotification_Z == null)
				cb_enableNotification_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_Z) n_EnableNotification_Z);
			return cb_enableNotification_Z;
		}

		/// <summary>
		/// The Java boolean arrives already as a .NET bool and is passed straight to the managed
		/// EnableNotification, which may be a subclass override.
		/// </summary>
		static bool n_EnableNotification_Z (IntPtr jnienv, IntPtr native__this, bool enabled)
		{
			global::Com.Ralnono.Bluetooth.Acr1255uj1Reader __this = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.Acr1255uj1Reader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.EnableNotification (enabled);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='Acr1255uj1Reader']/method[@name='enableNotification' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("enableNotification", "(Z)Z", "GetEnableNotification_ZHandler")]
		public override unsafe bool EnableNotification (bool enabled)
		{
			const string __id = "enableNotification.(Z)Z";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (enabled);
			return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
		}

#pragma warning disable 0169
		static Delegate GetGetDeviceInfo_IHandler ()
		{
			if (cb_getDeviceInfo_I == null)
				cb_getDeviceInfo_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_Z) n_GetDeviceInfo_I);
			return cb_getDeviceInfo_I;
		}

		/// <summary>
		/// infoId is passed on unchanged to the managed GetDeviceInfo, which may be a subclass
		/// override.
		/// </summary>
		static bool n_GetDeviceInfo_I (IntPtr jnienv, IntPtr native__this, int infoId)
		{
			global::Com.Ralnono.Bluetooth.Acr1255uj1Reader __this = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.Acr1255uj1Reader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.GetDeviceInfo (infoId);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='Acr1255uj1Reader']/method[@name='getDeviceInfo' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("getDeviceInfo", "(I)Z", "GetGetDeviceInfo_IHandler")]
		public override unsafe bool GetDeviceInfo (int infoId)
		{
			const string __id = "getDeviceInfo.(I)Z";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (infoId);
			return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
		}

#pragma warning disable 0169
		static Delegate GetPowerOffCardHandler ()
		{
			if (cb_powerOffCard == null)
				cb_powerOffCard = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_PowerOffCard);
			return cb_powerOffCard;
		}

		/// <summary>
		/// PowerOffCard and PowerOnCard share one shape: no arguments, a boolean result, and a
		/// callback that lets Java reach a .NET override.
		/// </summary>
		static bool n_PowerOffCard (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Ralnono.Bluetooth.Acr1255uj1Reader __this = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.Acr1255uj1Reader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.PowerOffCard ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='Acr1255uj1Reader']/method[@name='powerOffCard' and count(parameter)=0]"
		[Register ("powerOffCard", "()Z", "GetPowerOffCardHandler")]
		public override unsafe bool PowerOffCard ()
		{
			const string __id = "powerOffCard.()Z";
		
			return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
		}

#pragma warning disable 0169
		static Delegate GetPowerOnCardHandler ()
		{
			if (cb_powerOnCard == null)
				cb_powerOnCard = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_PowerOnCard);
			return cb_powerOnCard;
		}

		static bool n_PowerOnCard (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Ralnono.Bluetooth.Acr1255uj1Reader __this = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.Acr1255uj1Reader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.PowerOnCard ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='Acr1255uj1Reader']/method[@name='powerOnCard' and count(parameter)=0]"
		[Register ("powerOnCard", "()Z", "GetPowerOnCardHandler")]
		public override unsafe bool PowerOnCard ()
		{
			const string __id = "powerOnCard.()Z";
		
			return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
		}

#pragma warning disable 0169
		/// <summary>
		/// Builds the callback used when a .NET subclass overrides
		/// SetOnBatteryLevelAvailableListener.
		/// </summary>
		static Delegate GetSetOnBatteryLevelAvailableListener_Lcom_ralnono_bluetooth_Acr1255uj1Reader_OnBatteryLevelAvailableListener_Handler ()
		{
			if (cb_setOnBatteryLevelAvailableListener_Lcom_ralnono_bluetooth_Acr1255uj1Reader_OnBatteryLevelAvailableListener_ == null)
				cb_setOnBatteryLevelAvailableListener_Lcom_ralnono_bluetooth_Acr1255uj1Reader_OnBatteryLevelAvailableListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOnBatteryLevelAvailableListener_Lcom_ralnono_bluetooth_Acr1255uj1Reader_OnBatteryLevelAvailableListener_);
			return cb_setOnBatteryLevelAvailableListener_Lcom_ralnono_bluetooth_Acr1255uj1Reader_OnBatteryLevelAvailableListener_;
		}

		static void n_SetOnBatteryLevelAvailableListener_Lcom_ralnono_bluetooth_Acr1255uj1Reader_OnBatteryLevelAvailableListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
		{
			global::Com.Ralnono.Bluetooth.Acr1255uj1Reader __this = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.Acr1255uj1Reader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The listener handle is turned into a .NET object; a Java listener with no managed
			// peer is wrapped by the invoker class named in the interface's Register attribute.
			global::Com.Ralnono.Bluetooth.Acr1255uj1Reader.IOnBatteryLevelAvailableListener listener = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.Acr1255uj1Reader.IOnBatteryLevelAvailableListener> (native_listener, JniHandleOwnership.DoNotTransfer);
			__this.SetOnBatteryLevelAvailableListener (listener);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='Acr1255uj1Reader']/method[@name='setOnBatteryLevelAvailableListener' and count(parameter)=1 and parameter[1][@type='com.ralnono.bluetooth.Acr1255uj1Reader.OnBatteryLevelAvailableListener']]"
		[Register ("setOnBatteryLevelAvailableListener", "(Lcom/ralnono/bluetooth/Acr1255uj1Reader$OnBatteryLevelAvailableListener;)V", "GetSetOnBatteryLevelAvailableListener_Lcom_ralnono_bluetooth_Acr1255uj1Reader_OnBatteryLevelAvailableListener_Handler")]
		public virtual unsafe void SetOnBatteryLevelAvailableListener (global::Com.Ralnono.Bluetooth.Acr1255uj1Reader.IOnBatteryLevelAvailableListener listener)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null listener is sent as a null Java reference, which is how the event's
				// remove accessor clears the listener.
				__args [0] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setOnBatteryLevelAvailableListener.(Lcom/ralnono/bluetooth/Acr1255uj1Reader$OnBatteryLevelAvailableListener;)V", this, __args);
			} finally {
				// Keeps the listener's peer alive until Java has received its handle.
				GC.KeepAlive (listener);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Callback setup for overriding SetOnBatteryLevelChangeListener, built once like the
		/// others.
		/// </summary>
		static Delegate GetSetOnBatteryLevelChangeListener_Lcom_ralnono_bluetooth_Acr1255uj1Reader_OnBatteryLevelChangeListener_Handler ()
		{
			if (cb_setOnBatteryLevelChangeListener_Lcom_ralnono_bluetooth_Acr1255uj1Reader_OnBatteryLevelChangeListener_ == null)
				cb_setOnBatteryLevelChangeListener_Lcom_ralnono_bluetooth_Acr1255uj1Reader_OnBatteryLevelChangeListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOnBatteryLevelChangeListener_Lcom_ralnono_bluetooth_Acr1255uj1Reader_OnBatteryLevelChangeListener_);
			return cb_setOnBatteryLevelChangeListener_Lcom_ralnono_bluetooth_Acr1255uj1Reader_OnBatteryLevelChangeListener_;
		}

		static void n_SetOnBatteryLevelChangeListener_Lcom_ralnono_bluetooth_Acr1255uj1Reader_OnBatteryLevelChangeListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
		{
			global::Com.Ralnono.Bluetooth.Acr1255uj1Reader __this = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.Acr1255uj1Reader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Ralnono.Bluetooth.Acr1255uj1Reader.IOnBatteryLevelChangeListener listener = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.Acr1255uj1Reader.IOnBatteryLevelChangeListener> (native_listener, JniHandleOwnership.DoNotTransfer);
			__this.SetOnBatteryLevelChangeListener (listener);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='Acr1255uj1Reader']/method[@name='setOnBatteryLevelChangeListener' and count(parameter)=1 and parameter[1][@type='com.ralnono.bluetooth.Acr1255uj1Reader.OnBatteryLevelChangeListener']]"
		[Register ("setOnBatteryLevelChangeListener", "(Lcom/ralnono/bluetooth/Acr1255uj1Reader$OnBatteryLevelChangeListener;)V", "GetSetOnBatteryLevelChangeListener_Lcom_ralnono_bluetooth_Acr1255uj1Reader_OnBatteryLevelChangeListener_Handler")]
		public virtual unsafe void SetOnBatteryLevelChangeListener (global::Com.Ralnono.Bluetooth.Acr1255uj1Reader.IOnBatteryLevelChangeListener listener)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Mirrors SetOnBatteryLevelAvailableListener: null clears the Java listener, and
				// the listener is kept alive across the call.
				__args [0] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setOnBatteryLevelChangeListener.(Lcom/ralnono/bluetooth/Acr1255uj1Reader$OnBatteryLevelChangeListener;)V", this, __args);
			} finally {
				GC.KeepAlive (listener);
			}
		}

#pragma warning disable 0169
		static Delegate GetTransmitApdu_arrayBHandler ()
		{
			if (cb_transmitApdu_arrayB == null)
				cb_transmitApdu_arrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_TransmitApdu_arrayB);
			return cb_transmitApdu_arrayB;
		}

		/// <summary>
		/// Same copy-in, copy-back handling as n_Authenticate_arrayB: the override's changes to
		/// apdu are written back into the Java array.
		/// </summary>
		static bool n_TransmitApdu_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_apdu)
		{
			global::Com.Ralnono.Bluetooth.Acr1255uj1Reader __this = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.Acr1255uj1Reader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			byte[] apdu = (byte[]) JNIEnv.GetArray (native_apdu, JniHandleOwnership.DoNotTransfer, typeof (byte));
			bool __ret = __this.TransmitApdu (apdu);
			if (apdu != null)
				JNIEnv.CopyArray (apdu, native_apdu);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='Acr1255uj1Reader']/method[@name='transmitApdu' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[Register ("transmitApdu", "([B)Z", "GetTransmitApdu_arrayBHandler")]
		public override unsafe bool TransmitApdu (byte[] apdu)
		{
			const string __id = "transmitApdu.([B)Z";
			// apdu is copied into a Java array for the call; the finally block copies Java's
			// changes back and frees the local reference, even if the call throws.
			IntPtr native_apdu = JNIEnv.NewArray (apdu);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_apdu);
				return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
			} finally {
				if (apdu != null) {
					JNIEnv.CopyArray (native_apdu, apdu);
					JNIEnv.DeleteLocalRef (native_apdu);
				}
				GC.KeepAlive (apdu);
			}
		}

#pragma warning disable 0169
		static Delegate GetTransmitEscapeCommand_arrayBHandler ()
		{
			if (cb_transmitEscapeCommand_arrayB == null)
				cb_transmitEscapeCommand_arrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_TransmitEscapeCommand_arrayB);
			return cb_transmitEscapeCommand_arrayB;
		}

		/// <summary>
		/// Escape commands use the same array round trip as APDUs, in both directions.
		/// </summary>
		static bool n_TransmitEscapeCommand_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_escapeCommand)
		{
			global::Com.Ralnono.Bluetooth.Acr1255uj1Reader __this = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.Acr1255uj1Reader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			byte[] escapeCommand = (byte[]) JNIEnv.GetArray (native_escapeCommand, JniHandleOwnership.DoNotTransfer, typeof (byte));
			bool __ret = __this.TransmitEscapeCommand (escapeCommand);
			if (escapeCommand != null)
				JNIEnv.CopyArray (escapeCommand, native_escapeCommand);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='Acr1255uj1Reader']/method[@name='transmitEscapeCommand' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[Register ("transmitEscapeCommand", "([B)Z", "GetTransmitEscapeCommand_arrayBHandler")]
		public override unsafe bool TransmitEscapeCommand (byte[] escapeCommand)
		{
			const string __id = "transmitEscapeCommand.([B)Z";
			// A null escapeCommand skips the copy-back and the reference deletion in the finally
			// block.
			IntPtr native_escapeCommand = JNIEnv.NewArray (escapeCommand);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_escapeCommand);
				return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
			} finally {
				if (escapeCommand != null) {
					JNIEnv.CopyArray (native_escapeCommand, escapeCommand);
					JNIEnv.DeleteLocalRef (native_escapeCommand);
				}
				GC.KeepAlive (escapeCommand);
			}
		}

		/// <summary>
		/// Holds the implementor registered for BatteryLevelAvailable only weakly; while it is
		/// alive, further subscribers are added to its Handler instead of registering a new
		/// listener.
		/// </summary>
		WeakReference weak_implementor_SetOnBatteryLevelAvailableListener;

		// Metadata.xml XPath event path: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='Acr1255uj1Reader']/method[@name='setOnBatteryLevelAvailableListener' and count(parameter)=1 and parameter[1][@type='com.ralnono.bluetooth.Acr1255uj1Reader.OnBatteryLevelAvailableListener']]"
		public event EventHandler<Acr1255uj1Reader.BatteryLevelAvailableEventArgs> BatteryLevelAvailable {
			add {
				// If the weak reference still holds a live implementor, the handler joins it;
				// otherwise a new implementor is created with this reader as sender, passed to
				// SetOnBatteryLevelAvailableListener and remembered in the weak reference.
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Ralnono.Bluetooth.Acr1255uj1Reader.IOnBatteryLevelAvailableListener, global::Com.Ralnono.Bluetooth.Acr1255uj1Reader.IOnBatteryLevelAvailableListenerImplementor>(
						ref weak_implementor_SetOnBatteryLevelAvailableListener,
						__CreateIOnBatteryLevelAvailableListenerImplementor,
						SetOnBatteryLevelAvailableListener,
						__h => __h.Handler += value);
			}
			remove {
				// Removes the handler; once __IsEmpty reports no handlers left, the Java listener
				// is set to null.
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Ralnono.Bluetooth.Acr1255uj1Reader.IOnBatteryLevelAvailableListener, global::Com.Ralnono.Bluetooth.Acr1255uj1Reader.IOnBatteryLevelAvailableListenerImplementor> (
						ref weak_implementor_SetOnBatteryLevelAvailableListener,
						global::Com.Ralnono.Bluetooth.Acr1255uj1Reader.IOnBatteryLevelAvailableListenerImplementor.__IsEmpty,
						(__v) => SetOnBatteryLevelAvailableListener ((global::Com.Ralnono.Bluetooth.Acr1255uj1Reader.IOnBatteryLevelAvailableListener) null),
						__h => __h.Handler -= value);
			}
		}

		/// <summary>
		/// Factory handed to the add accessor, so an implementor is only created when the first
		/// handler is added.
		/// </summary>
		global::Com.Ralnono.Bluetooth.Acr1255uj1Reader.IOnBatteryLevelAvailableListenerImplementor __CreateIOnBatteryLevelAvailableListenerImplementor ()
		{
			return new global::Com.Ralnono.Bluetooth.Acr1255uj1Reader.IOnBatteryLevelAvailableListenerImplementor (this);
		}

		/// <summary>
		/// Weak reference to the implementor behind BatteryLevelChange, used the same way as the
		/// one for BatteryLevelAvailable.
		/// </summary>
		WeakReference weak_implementor_SetOnBatteryLevelChangeListener;

		// Metadata.xml XPath event path: path="/api/package[@name='com.ralnono.bluetooth']/class[@name='Acr1255uj1Reader']/method[@name='setOnBatteryLevelChangeListener' and count(parameter)=1 and parameter[1][@type='com.ralnono.bluetooth.Acr1255uj1Reader.OnBatteryLevelChangeListener']]"
		public event EventHandler<Acr1255uj1Reader.BatteryLevelChangeEventArgs> BatteryLevelChange {
			add {
				// Joins a live implementor if there is one; otherwise creates one with this reader
				// as sender and registers it through SetOnBatteryLevelChangeListener.
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Ralnono.Bluetooth.Acr1255uj1Reader.IOnBatteryLevelChangeListener, global::Com.Ralnono.Bluetooth.Acr1255uj1Reader.IOnBatteryLevelChangeListenerImplementor>(
						ref weak_implementor_SetOnBatteryLevelChangeListener,
						__CreateIOnBatteryLevelChangeListenerImplementor,
						SetOnBatteryLevelChangeListener,
						__h => __h.Handler += value);
			}
			remove {
				// When the implementor's Handler becomes empty, the Java listener is cleared by
				// passing null to the setter.
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Ralnono.Bluetooth.Acr1255uj1Reader.IOnBatteryLevelChangeListener, global::Com.Ralnono.Bluetooth.Acr1255uj1Reader.IOnBatteryLevelChangeListenerImplementor> (
						ref weak_implementor_SetOnBatteryLevelChangeListener,
						global::Com.Ralnono.Bluetooth.Acr1255uj1Reader.IOnBatteryLevelChangeListenerImplementor.__IsEmpty,
						(__v) => SetOnBatteryLevelChangeListener ((global::Com.Ralnono.Bluetooth.Acr1255uj1Reader.IOnBatteryLevelChangeListener) null),
						__h => __h.Handler -= value);
			}
		}

		/// <summary>
		/// Creates the BatteryLevelChange implementor on demand, with this reader as the sender of
		/// its events.
		/// </summary>
		global::Com.Ralnono.Bluetooth.Acr1255uj1Reader.IOnBatteryLevelChangeListenerImplementor __CreateIOnBatteryLevelChangeListenerImplementor ()
		{
			return new global::Com.Ralnono.Bluetooth.Acr1255uj1Reader.IOnBatteryLevelChangeListenerImplementor (this);
		}
	}
}
