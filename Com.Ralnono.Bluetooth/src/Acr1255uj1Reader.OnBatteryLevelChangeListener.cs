/*
 * Lets .NET and Java exchange callbacks through a single-method listener interface whose method
 * takes a BluetoothReader and an int. Java code holding the implementor triggers the .NET event
 * handlers stored in it. .NET code holding a Java-created listener calls it through the invoker,
 * which resolves the Java method on the object's own class. When a .NET type implements the
 * interface, Java reaches it through the cached n_ callback.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Ralnono.Bluetooth {
	public partial class Acr1255uj1Reader {

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.ralnono.bluetooth']/interface[@name='Acr1255uj1Reader.OnBatteryLevelChangeListener']"
		[Register ("com/ralnono/bluetooth/Acr1255uj1Reader$OnBatteryLevelChangeListener", "", "Com.Ralnono.Bluetooth.Acr1255uj1Reader/IOnBatteryLevelChangeListenerInvoker")]
		public interface IOnBatteryLevelChangeListener : IJavaObject, IJavaPeerable {

			// Metadata.xml XPath method reference: path="/api/package[@name='com.ralnono.bluetooth']/interface[@name='Acr1255uj1Reader.OnBatteryLevelChangeListener']/method[@name='onBatteryLevelChange' and count(parameter)=2 and parameter[1][@type='com.ralnono.bluetooth.BluetoothReader'] and parameter[2][@type='int']]"
			[Register ("onBatteryLevelChange", "(Lcom/ralnono/bluetooth/BluetoothReader;I)V", "GetOnBatteryLevelChange_Lcom_ralnono_bluetooth_BluetoothReader_IHandler:Com.Ralnono.Bluetooth.Acr1255uj1Reader/IOnBatteryLevelChangeListenerInvoker, AcrBinding")]
			void OnBatteryLevelChange (global::Com.Ralnono.Bluetooth.BluetoothReader p0, int p1);

		}

		/// <summary>
		/// Java object that the BatteryLevelChange event hands to the reader as its listener; its
		/// callback forwards to Handler.
		/// </summary>
		[global::Android.Runtime.Register ("mono/com/ralnono/bluetooth/Acr1255uj1Reader_OnBatteryLevelChangeListenerImplementor")]
		internal sealed class IOnBatteryLevelChangeListenerImplementor : global::Java.Lang.Object, IOnBatteryLevelChangeListener {
			/// <summary>
			/// Sender for every event raised; set once by the constructor.
			/// </summary>
			object sender;

			/// <summary>
			/// The base-constructor argument allocates the Java object and gives this peer its
			/// local reference; the body then runs the Java no-argument constructor.
			/// </summary>
			public IOnBatteryLevelChangeListenerImplementor (object sender): base (
				global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/ralnono/bluetooth/Acr1255uj1Reader_OnBatteryLevelChangeListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)
			{
				global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object)this).Handle, "()V");
				this.sender = sender;
			}

#pragma warning disable 0649
			/// <summary>
			/// Combined handlers of the event; null when none are subscribed, in which case
			/// callbacks are ignored.
			/// </summary>
			public EventHandler<BatteryLevelChangeEventArgs> Handler;
#pragma warning restore 0649

			public void OnBatteryLevelChange (global::Com.Ralnono.Bluetooth.BluetoothReader p0, int p1)
			{
				// Reading Handler into a local once keeps the check and the call on the same
				// delegate even if another thread changes the field in between.
				EventHandler<BatteryLevelChangeEventArgs> __h = Handler;
				if (__h != null)
					__h (sender, new BatteryLevelChangeEventArgs (p0, p1));
			}
			/// <summary>
			/// True when no handler remains; the event's remove accessor then unregisters the
			/// listener from Java.
			/// </summary>
			internal static bool __IsEmpty (IOnBatteryLevelChangeListenerImplementor value)
			{
				return value.Handler == null;
			}
		}

		/// <summary>
		/// Wraps a Java-implemented listener so .NET code can invoke it.
		/// </summary>
		[global::Android.Runtime.Register ("com/ralnono/bluetooth/Acr1255uj1Reader$OnBatteryLevelChangeListener", DoNotGenerateAcw=true)]
		internal class IOnBatteryLevelChangeListenerInvoker : global::Java.Lang.Object, IOnBatteryLevelChangeListener {

			static readonly JniPeerMembers _members = new XAPeerMembers ("com/ralnono/bluetooth/Acr1255uj1Reader$OnBatteryLevelChangeListener", typeof (IOnBatteryLevelChangeListenerInvoker));

			static IntPtr java_class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// Uses the wrapped object's own class rather than the interface, so it refers to the
			/// concrete Java class.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Owned global class reference; created in the constructor, deleted in Dispose.
			/// </summary>
			IntPtr class_ref;

			public static IOnBatteryLevelChangeListener GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IOnBatteryLevelChangeListener> (handle, transfer);
			}

			/// <summary>
			/// Checked before the base class adopts the handle; an object that does not implement
			/// the interface raises InvalidCastException naming its Java class.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
								JNIEnv.GetClassNameFromInstance (handle), "com.ralnono.bluetooth.Acr1255uj1Reader.OnBatteryLevelChangeListener"));
				return handle;
			}

			/// <summary>
			/// Resetting the field after deletion makes a second Dispose skip the delete.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			public IOnBatteryLevelChangeListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// GetObjectClass returns a local reference that would not outlive this call, so a
				// global copy is kept and the local one is released.
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				class_ref  = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			static Delegate cb_onBatteryLevelChange_Lcom_ralnono_bluetooth_BluetoothReader_I;
#pragma warning disable 0169
			/// <summary>
			/// Looked up by name from the interface method's Register attribute to obtain the
			/// native callback; created lazily and cached in the static field.
			/// </summary>
			static Delegate GetOnBatteryLevelChange_Lcom_ralnono_bluetooth_BluetoothReader_IHandler ()
			{
				if (cb_onBatteryLevelChange_Lcom_ralnono_bluetooth_BluetoothReader_I == null)
					cb_onBatteryLevelChange_Lcom_ralnono_bluetooth_BluetoothReader_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLI_V) n_OnBatteryLevelChange_Lcom_ralnono_bluetooth_BluetoothReader_I);
				return cb_onBatteryLevelChange_Lcom_ralnono_bluetooth_BluetoothReader_I;
			}

			/// <summary>
			/// Maps the Java receiver and reader handles to managed objects without taking
			/// ownership, then invokes the managed implementation.
			/// </summary>
			static void n_OnBatteryLevelChange_Lcom_ralnono_bluetooth_BluetoothReader_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
			{
				global::Com.Ralnono.Bluetooth.Acr1255uj1Reader.IOnBatteryLevelChangeListener __this = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.Acr1255uj1Reader.IOnBatteryLevelChangeListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Com.Ralnono.Bluetooth.BluetoothReader p0 = global::Java.Lang.Object.GetObject<global::Com.Ralnono.Bluetooth.BluetoothReader> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.OnBatteryLevelChange (p0, p1);
			}
#pragma warning restore 0169

			IntPtr id_onBatteryLevelChange_Lcom_ralnono_bluetooth_BluetoothReader_I;
			public unsafe void OnBatteryLevelChange (global::Com.Ralnono.Bluetooth.BluetoothReader p0, int p1)
			{
				// The method ID is resolved on the first call and reused afterwards.
				if (id_onBatteryLevelChange_Lcom_ralnono_bluetooth_BluetoothReader_I == IntPtr.Zero)
					id_onBatteryLevelChange_Lcom_ralnono_bluetooth_BluetoothReader_I = JNIEnv.GetMethodID (class_ref, "onBatteryLevelChange", "(Lcom/ralnono/bluetooth/BluetoothReader;I)V");
				// Two arguments: the reader's handle, or a null reference when p0 is null,
				// followed by the int.
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JValue (p1);
				JNIEnv.CallVoidMethod  (Handle, id_onBatteryLevelChange_Lcom_ralnono_bluetooth_BluetoothReader_I, __args);
			}

		}
	}
}
