/*
 * Connects a one-method Java listener interface to .NET in both directions. The implementor is a
 * Java-visible object that turns each Java callback into a .NET event raised with a fixed sender.
 * The invoker wraps a Java object that implements the interface, so .NET code can call it through
 * JNI. Java calls into a managed implementation arrive through the static n_ method, whose
 * delegate is created on first request and then cached.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Ralnono.Bluetooth {
	public partial class Acr1255uj1Reader {

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.ralnono.bluetooth']/interface[@name='Acr1255uj1Reader.OnBatteryLevelAvailableListener']"
		[Register ("com/ralnono/bluetooth/Acr1255uj1Reader$OnBatteryLevelAvailableListener", "", "Com.Ralnono.Bluetooth.Acr1255uj1Reader/IOnBatteryLevelAvailableListenerInvoker")]
		public interface IOnBatteryLevelAvailableListener : IJavaObject, IJavaPeerable {

			// Metadata.xml XPath method reference: path="/api/package[@name='com.ralnono.bluetooth']/interface[@name='Acr1255uj1Reader.OnBatteryLevelAvailableListener']/method[@name='onBatteryLevelAvailable' and count(parameter)=3 and parameter[1][@type='com.ralnono.bluetooth.BluetoothReader'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
			[Register ("onBatteryLevelAvailable", "(Lcom/ralnono/bluetooth/BluetoothReader;II)V", "GetOnBatteryLevelAvailable_Lcom_ralnono_bluetooth_BluetoothReader_IIHandler:Com.Ralnono.Bluetooth.Acr1255uj1Reader/IOnBatteryLevelAvailableListenerInvoker, AcrBinding")]
			void OnBatteryLevelAvailable (global::Com.Ralnono.Bluetooth.BluetoothReader p0, int p1, int p2);

		}

		/// <summary>
		/// Java calls on this object arrive in OnBatteryLevelAvailable below, which forwards them
		/// to Handler; the reader's BatteryLevelAvailable event creates this object and adds to and
		/// removes from Handler.
		/// </summary>
		[global::Android.Runtime.Register ("mono/com/ralnono/bluetooth/Acr1255uj1Reader_OnBatteryLevelAvailableListenerImplementor")]
		internal sealed class IOnBatteryLevelAvailableListenerImplementor : global::Java.Lang.Object, IOnBatteryLevelAvailableListener {
			/// <summary>
			/// Reported as the sender of every raised event; the reader passes itself here.
			/// </summary>
			object sender;

			public IOnBatteryLevelAvailableListenerImplementor (object sender): base (
				global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/ralnono/bluetooth/Acr1255uj1Reader_OnBatteryLevelAvailableListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)
			{
				// The Java object was allocated in the base-constructor argument; this runs its
				// no-argument constructor once the managed peer holds the handle.
				global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object)this).Handle, "()V");
				this.sender = sender;
			}

#pragma warning disable 0649
			/// <summary>
			/// Multicast delegate that the event accessors add to and remove from; null means no
			/// subscriber is left.
			/// </summary>
			public EventHandler<BatteryLevelAvailableEventArgs> Handler;
#pragma warning restore 0649

			public void OnBatteryLevelAvailable (global::Com.Ralnono.Bluetooth.BluetoothReader p0, int p1, int p2)
			{
				// Copying to a local first keeps the null check and the call on the same delegate
				// even if another thread removes a handler in between; with no subscribers the
				// callback does nothing.
				EventHandler<BatteryLevelAvailableEventArgs> __h = Handler;
				if (__h != null)
					__h (sender, new BatteryLevelAvailableEventArgs (p0, p1, p2));
			}
			/// <summary>
			/// Lets the event's remove accessor tell when the last handler is gone, so the Java
			/// listener can be cleared.
			/// </summary>
			internal static bool __IsEmpty (IOnBatteryLevelAvailableListenerImplementor value)
			{
				return value.Handler == null;
			}
		}

		/// <summary>
		/// Wraps a Java object that implements the listener interface, so a listener obtained from
		/// Java can be called from .NET.
		/// </summary>
		[global::Android.Runtime.Register ("com/ralnono/bluetooth/Acr1255uj1Reader$OnBatteryLevelAvailableListener", DoNotGenerateAcw=true)]
		internal class IOnBatteryLevelAvailableListenerInvoker : global::Java.Lang.Object, IOnBatteryLevelAvailableListener {

			static readonly JniPeerMembers _members = new XAPeerMembers ("com/ralnono/bluetooth/Acr1255uj1Reader$OnBatteryLevelAvailableListener", typeof (IOnBatteryLevelAvailableListenerInvoker));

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
			/// Global reference to the wrapped object's own Java class, taken in the constructor
			/// and released in Dispose; method IDs are looked up against it.
			/// </summary>
			IntPtr class_ref;

			public static IOnBatteryLevelAvailableListener GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IOnBatteryLevelAvailableListener> (handle, transfer);
			}

			/// <summary>
			/// Runs before the base constructor takes the handle, so a Java object of the wrong
			/// type is rejected with InvalidCastException instead of being wrapped.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
								JNIEnv.GetClassNameFromInstance (handle), "com.ralnono.bluetooth.Acr1255uj1Reader.OnBatteryLevelAvailableListener"));
				return handle;
			}

			/// <summary>
			/// Releases the global class reference at most once; zeroing the field keeps a repeated
			/// Dispose from deleting it twice.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			public IOnBatteryLevelAvailableListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// The local class reference would not outlive this JNI frame, so it is promoted to
				// a global one and the local one is freed.
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				class_ref  = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			static Delegate cb_onBatteryLevelAvailable_Lcom_ralnono_bluetooth_BluetoothReader_II;
#pragma warning disable 0169
			/// <summary>
			/// Named in the interface method's Register attribute; the runtime asks it for the
			/// native callback when a .NET type implements the interface for Java. The delegate is
			/// built once and reused.
			/// </summary>
			static Delegate GetOnBatteryLevelAvailable_Lcom_ralnono_bluetooth_BluetoothReader_IIHandler ()
			{
				if (cb_onBatteryLevelAvailable_Lcom_ralnono_bluetooth_BluetoothReader_II == null)
					cb_onBatteryLevelAvailable_Lcom_ralnono_bluetooth_BluetoothReader_II = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLII_V) n_OnBatteryLevelAvailable_Lcom_ralnono_bluetooth_BluetoothReader_II);
				return cb_onBatteryLevelAvailable_Lcom_ralnono_bluetooth_BluetoothReader_II;
			}

			/// <summary>
			/// Entry point from Java: resolves the managed objects behind the receiver and the
			/// reader argument without taking ownership of either handle, then makes the interface
			/// call.
			/// </summary>
			static void n_OnBatteryLevelAvailable_Lcom_ralnono_bluetooth_BluetoothReader_II (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, int p2)
			{
				global::Com.Ralnono.Bluetooth.Acr1255uj1Reader.IOnBatteryLevelAvailableListener __this = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.Acr1255uj1Reader.IOnBatteryLevelAvailableListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Com.Ralnono.Bluetooth.BluetoothReader p0 = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.BluetoothReader> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.OnBatteryLevelAvailable (p0, p1, p2);
			}
#pragma warning restore 0169

			IntPtr id_onBatteryLevelAvailable_Lcom_ralnono_bluetooth_BluetoothReader_II;
			public unsafe void OnBatteryLevelAvailable (global::Com.Ralnono.Bluetooth.BluetoothReader p0, int p1, int p2)
			{
				if (id_onBatteryLevelAvailable_Lcom_ralnono_bluetooth_BluetoothReader_II == IntPtr.Zero)
					id_onBatteryLevelAvailable_Lcom_ralnono_bluetooth_BluetoothReader_II = JNIEnv.GetMethodID (class_ref, "onBatteryLevelAvailable", "(Lcom/ralnono/bluetooth/BluetoothReader;II)V");
				// Arguments go in a stack-allocated JValue array; a null reader is passed as a
				// null Java reference.
				JValue* __args = stackalloc JValue [3];
				__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JValue (p1);
				__args [2] = new JValue (p2);
				JNIEnv.CallVoidMethod  (Handle, id_onBatteryLevelAvailable_Lcom_ralnono_bluetooth_BluetoothReader_II, __args);
			}

		}
	}
}
