/*
 * Carries the device index an event concerns and the UsbBulkDeviceEvent that occurred, both fixed
 * at construction because the setters are private.
 */
using System;

namespace Renrozo {
    /// <summary>
	/// An USB bulk device event arguments
	/// </summary>
	public class UsbBulkDeviceEventArgs : EventArgs {

		/// <summary>
		/// Stores both values as given, without checking the index against any device list.
		/// </summary>
		public UsbBulkDeviceEventArgs(int deviceIndex, UsbBulkDeviceEvent eventOccurred) {
			this.DeviceIndex = deviceIndex;
			this.EventOccurred = eventOccurred;
		}

		/// <summary>
		/// Gets the device Index.
		/// </summary>
		public int DeviceIndex { get; private set; }

		/// <summary>
		/// Gets the <see cref="UsbBulkDeviceEvent"/> that occured.
		/// </summary>
		public UsbBulkDeviceEvent EventOccurred { get; private set; }

	}

}
