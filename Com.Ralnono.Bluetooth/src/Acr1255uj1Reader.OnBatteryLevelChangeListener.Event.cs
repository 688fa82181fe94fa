/*
 * Holds the two arguments of one listener callback, a BluetoothReader and an int, as read-only
 * properties for use with a standard EventHandler.
 */
using System;

namespace Com.Ralnono.Bluetooth {
	public partial class Acr1255uj1Reader {
		public class BatteryLevelChangeEventArgs : global::System.EventArgs {
			public BatteryLevelChangeEventArgs (global::Com.Ralnono.Bluetooth.BluetoothReader p0, int p1)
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
	}
}
