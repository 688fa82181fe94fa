/*
 * Holds the three arguments of one listener callback, a BluetoothReader and two ints, as read-only
 * properties so they can travel through a standard EventHandler.
 */
using System;

namespace Com.Ralnono.Bluetooth {
	public partial class Acr1255uj1Reader {
		public class BatteryLevelAvailableEventArgs : global::System.EventArgs {
			public BatteryLevelAvailableEventArgs (global::Com.Ralnono.Bluetooth.BluetoothReader p0, int p1, int p2)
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
	}
}
