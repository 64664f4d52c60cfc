/*
 * Declares P/Invoke bindings to the USBBulk.dll exports, plus thin wrappers that turn managed
 * buffers into the raw pointers those exports take. Devices are addressed by the int handle that
 * Open returns, and every per-device binding takes that handle until Close. Byte-array wrappers
 * pin the array with fixed for exactly one native call, while IntPtr wrappers pass caller-owned
 * memory through unpinned. Read puts the timed and untimed read exports behind one method,
 * treating a zero timeout as untimed, whereas writes keep separate Write and WriteTimed methods.
 * String queries fill StringBuilder buffers marshalled as ANSI text.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Renrozo {
	
	/// <summary>
	/// Static and internal, so these native calls are reached only from inside this assembly and
	/// keep no state of their own between calls.
	/// </summary>
	internal static class NativeMethods {

		/// <summary>
		/// Every binding sets SetLastError, so the runtime saves the native last-error code right
		/// after each call. It can be read with Marshal.GetLastWin32Error before another native
		/// call overwrites it.
		/// </summary>
		[DllImport("USBBulk.dll", EntryPoint = "USBBULK_Read", CharSet = CharSet.Auto, SetLastError = true)]
		unsafe internal static extern int _Read(int hDevice, void* pBuffer, int BytesToRead);

		/// <summary>
		/// Shares the name _Read with the untimed binding. The extra uint parameter selects this
		/// overload, which is bound to the separate timed export.
		/// </summary>
		[DllImport("USBBulk.dll", EntryPoint = "USBBULK_ReadTimed", CharSet = CharSet.Auto, SetLastError = true)]
		unsafe internal static extern int _Read(int hDevice, void* pBuffer, int BytesToRead, uint ms);

		[DllImport("USBBulk.dll", EntryPoint = "USBBULK_Write", CharSet = CharSet.Auto, SetLastError = true)]
		unsafe internal static extern int _Write(int hDevice, void* pBuffer, int BytesToWrite);

		[DllImport("USBBulk.dll", EntryPoint = "USBBULK_WriteTimed", CharSet = CharSet.Auto, SetLastError = true)]
		unsafe internal static extern int _WriteTimed(int hDevice, void* pBuffer, int BytesToWrite, uint ms);

		[DllImport("USBBulk.dll", EntryPoint = "USBBULK_WriteRead", CharSet = CharSet.Auto, SetLastError = true)]
		unsafe internal static extern int _WriteRead(int hDevice, void* pWrBuffer, int BytesToWrite, void* pRdBuffer, int BytesToRead);

		[DllImport("USBBulk.dll", EntryPoint = "USBBULK_GetConfigDescriptor", CharSet = CharSet.Auto, SetLastError = true)]
		unsafe internal static extern int _GetConfigDescriptor(int hDevice, void* pBuffer, int BufferSize);
		
		/// <summary>
		/// The delegate is converted to a native function pointer for this call. The marshalled
		/// pointer does not keep the delegate alive, so the caller keeps the delegate object
		/// referenced for as long as native code may invoke it.
		/// </summary>
		[DllImport("USBBulk.dll", EntryPoint = "USBBULK_Init", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern void _Init(UsbBulkNotificationFunc pfNotification, IntPtr pContext);

		[DllImport("USBBulk.dll", EntryPoint = "USBBULK_Close", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern void Close(int hDevice);

		/// <summary>
		/// Returns the int handle that the per-device bindings below expect as hDevice; the same
		/// value is later passed to Close.
		/// </summary>
		[DllImport("USBBulk.dll", EntryPoint = "USBBULK_Open", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern int Open(uint DevIndex);

		[DllImport("USBBulk.dll", EntryPoint = "USBBULK_AddAllowedDeviceItem", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern void AddAllowedDeviceItem(ushort VendorId, ushort ProductId);

		[DllImport("USBBulk.dll", EntryPoint = "USBBULK_RemoveAllowedDeviceItem", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern void RemoveAllowedDeviceItem(ushort VendorId, ushort ProductId);

		[DllImport("USBBulk.dll", EntryPoint = "USBBULK_CancelRead", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern void CancelRead(int hDevice);

		[DllImport("USBBulk.dll", EntryPoint = "USBBULK_GetReadMaxTransferSize", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern uint GetReadMaxTransferSize(int hDevice);

		[DllImport("USBBulk.dll", EntryPoint = "USBBULK_GetWriteMaxTransferSize", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern uint GetWriteMaxTransferSize(int hDevice);

		[DllImport("USBBulk.dll", EntryPoint = "USBBULK_ResetPipe", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern int ResetPipe(int hDevice);

		[DllImport("USBBulk.dll", EntryPoint = "USBBULK_ResetDevice", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern int ResetDevice(int hDevice);

		[DllImport("USBBulk.dll", EntryPoint = "USBBULK_SetReadTimeout", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern void SetReadTimeout(int hDevice, int timeout);

		[DllImport("USBBulk.dll", EntryPoint = "USBBULK_SetWriteTimeout", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern void SetWriteTimeout(int hDevice, int timeout);

		[DllImport("USBBulk.dll", EntryPoint = "USBBULK_GetEnumTickCount", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern uint GetEnumTickCount(int hDevice);

		[DllImport("USBBulk.dll", EntryPoint = "USBBULK_GetReadMaxTransferSizeDown", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern uint GetReadMaxTransferSizeDown(int hDevice);

		[DllImport("USBBulk.dll", EntryPoint = "USBBULK_GetWriteMaxTransferSizeDown", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern uint GetWriteMaxTransferSizeDown(int hDevice);

		[DllImport("USBBulk.dll", EntryPoint = "USBBULK_SetWriteMaxTransferSizeDown", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern uint SetWriteMaxTransferSizeDown(int hDevice, uint transferSize);
		
		[DllImport("USBBulk.dll", EntryPoint = "USBBULK_SetReadMaxTransferSizeDown", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern uint SetReadMaxTransferSizeDown(int hDevice, uint transferSize);

		[DllImport("USBBulk.dll", EntryPoint = "USBBULK_GetDriverVersion", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern uint GetDriverVersion();

		[DllImport("USBBulk.dll", EntryPoint = "USBBULK_GetVersion", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern uint GetVersion();

		/// <summary>
		/// The StringBuilder is marshalled as an ANSI buffer sized by its Capacity and copied back
		/// after the call, so its capacity must be at least bufferSize. With best-fit mapping off
		/// and no throwing, characters that have no ANSI equivalent become question marks during
		/// conversion instead of being approximated or raising an error.
		/// </summary>
		[DllImport("USBBulk.dll", EntryPoint = "USBBULK_GetSN", CharSet = CharSet.Ansi, SetLastError = true, BestFitMapping = false, ThrowOnUnmappableChar=false)]
		internal static extern uint GetSN(int hDevice, [MarshalAs(UnmanagedType.LPStr)] StringBuilder pBuffer, uint bufferSize);
		
		[DllImport("USBBulk.dll", EntryPoint = "USBBULK_GetDriverCompileDate", CharSet = CharSet.Ansi, SetLastError = true, BestFitMapping = false, ThrowOnUnmappableChar = false)]
		internal static extern uint GetDriverCompileDate([MarshalAs(UnmanagedType.LPStr)] StringBuilder s, uint size);

		[DllImport("USBBulk.dll", EntryPoint = "USBBULK_GetVendorName", CharSet = CharSet.Ansi, SetLastError = true, BestFitMapping = false, ThrowOnUnmappableChar = false)]
		internal static extern uint GetVendorName(int hDevice, [MarshalAs(UnmanagedType.LPStr)] StringBuilder s, uint size);

		[DllImport("USBBulk.dll", EntryPoint = "USBBULK_GetProductName", CharSet = CharSet.Ansi, SetLastError = true, BestFitMapping = false, ThrowOnUnmappableChar = false)]
		internal static extern uint GetProductName(int hDevice, [MarshalAs(UnmanagedType.LPStr)] StringBuilder s, uint size);

		[DllImport("USBBulk.dll", EntryPoint = "USBBULK_SetMode", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern uint SetMode(int hDevice, uint mode);

		[DllImport("USBBulk.dll", EntryPoint = "USBBULK_GetMode", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern uint GetMode(int hDevice);

		[DllImport("USBBulk.dll", EntryPoint = "USBBULK_FlushRx", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern int FlushRx(int hDevice);

		/// <summary>
		/// ref passes the caller's struct by reference so the native call fills it in place.
		/// GetDevInfoByIdx below does the same from a device index instead of a handle, and also
		/// returns an int.
		/// </summary>
		[DllImport("USBBulk.dll", EntryPoint = "USBBULK_GetDevInfo", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern void GetDevInfo(int hDevice,ref UsbBulkDevInfo pDevInfo);
		
		[DllImport("USBBulk.dll", EntryPoint = "USBBULK_GetDevInfoByIdx", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern int GetDevInfoByIdx(int index,ref UsbBulkDevInfo pDevInfo);
		
		/// <summary>
		/// Declared with CharSet.Auto, but the explicit LPStr still marshals the buffer as ANSI
		/// text, the same as the Ansi bindings above.
		/// </summary>
		[DllImport("USBBulk.dll", EntryPoint = "USBBULK_GetStringDesc", CharSet = CharSet.Auto, SetLastError = true,BestFitMapping=false,ThrowOnUnmappableChar=false)]
		internal static extern int GetStringDesc(int hDevice, uint stringIndex, [MarshalAs(UnmanagedType.LPStr)] StringBuilder pBuffer, uint bufferSize);

		/// <summary>
		/// bufferSize is passed by ref so the native side can write a value back. pBuffer is raw
		/// memory that the caller allocates and keeps valid for the whole call.
		/// </summary>
		[DllImport("USBBulk.dll", EntryPoint = "USBBULK_SetupRequest", CharSet = CharSet.Auto, SetLastError = true, BestFitMapping = false, ThrowOnUnmappableChar = false)]
		internal static extern int SetupRequest(int hDevice, ref UsbBulkSetupRequest pSetupRequest, IntPtr pBuffer, ref uint bufferSize, uint timeOut);

		#region Wrapper functions of C++ DLL functions

		/// <summary>
		/// A timeOut of 0 goes to the untimed read export and any other value goes to the timed
		/// export. The int result is returned straight from the native call.
		/// </summary>
		internal static unsafe int Read(int hDevice, byte[] pBuffer, int numBytes, int timeOut) {
			int result;
			// fixed pins the array so the garbage collector cannot move it while native code
			// writes into it. The pointer is valid only inside this block, and a null or empty
			// array yields a null pointer. numBytes is not compared with the array length, so
			// callers must keep it within pBuffer.
			fixed (byte* cppBuffer = pBuffer) {
				if (timeOut == 0x00) {
					result = _Read(hDevice, cppBuffer, numBytes);
				}
				else {
					// The cast keeps the bit pattern, so a negative timeout such as -1 reaches
					// native code as 4294967295.
					result = _Read(hDevice, cppBuffer, numBytes, (uint)timeOut);
				}
			}
			return result;
		}

		/// <summary>
		/// Uses the same zero-timeout dispatch as the array overload. Here pBuffer is unmanaged or
		/// already pinned memory owned by the caller, which must stay valid and at least numBytes
		/// long during the call.
		/// </summary>
		internal static unsafe int Read(int hDevice, IntPtr pBuffer, int numBytes, int timeOut) {
			int result;
			if (timeOut == 0x00) {
				result = _Read(hDevice, pBuffer.ToPointer(), numBytes);
			}
			else {
				result = _Read(hDevice, pBuffer.ToPointer(), numBytes, (uint)timeOut);
			}
			return result;
		}

		/// <summary>
		/// Always uses the untimed write export; there is no zero-means-untimed shortcut, and a
		/// timeout requires WriteTimed.
		/// </summary>
		internal static unsafe int Write(int hDevice, byte[] pBuffer, int numBytes) {
			int result;
			fixed (byte* cppBuffer = pBuffer) {
				result = _Write(hDevice, cppBuffer, numBytes);
			}
			return result;
		}

		/// <summary>
		/// Passes caller-owned memory straight through without pinning.
		/// </summary>
		internal static unsafe int Write(int hDevice, IntPtr pBuffer, int numBytes) {
			int result = _Write(hDevice, pBuffer.ToPointer(), numBytes);
			return result;
		}

		/// <summary>
		/// Always calls the timed export, even when the timeout is 0, and negative values wrap to
		/// large unsigned numbers as they do in Read.
		/// </summary>
		internal static unsafe int WriteTimed(int hDevice, byte[] pBuffer, int numBytes, int timeOut) {
			int result;
			fixed (byte* cppBuffer = pBuffer) {
				result = _WriteTimed(hDevice, cppBuffer, numBytes, (uint)timeOut);
			}
			return result;
		}

		internal static unsafe int WriteTimed(int hDevice, IntPtr pBuffer, int numBytes, int timeOut) {
			int result = _WriteTimed(hDevice, pBuffer.ToPointer(), numBytes, (uint)timeOut);
			return result;
		}

		/// <summary>
		/// Nested fixed blocks keep both arrays pinned for the whole combined call, because the
		/// native side receives both pointers in a single call.
		/// </summary>
		internal static unsafe int WriteRead(int hDevice, byte[] pWrBuffer, int wrNumBytes, byte[] pRdBuffer, int rdNumBytes) {
			int result;
			fixed (byte* cppWrBuffer = pWrBuffer) {
				fixed (byte* cppRdBuffer = pRdBuffer) {
					result = _WriteRead(hDevice, cppWrBuffer, wrNumBytes, cppRdBuffer, rdNumBytes);
				}
			}
			return result;
		}

		internal static unsafe int WriteRead(int hDevice, IntPtr pWrBuffer, int wrNumBytes, IntPtr pRdBuffer, int rdNumBytes) {
			int result = _WriteRead(hDevice, pWrBuffer.ToPointer(), wrNumBytes, pRdBuffer.ToPointer(), rdNumBytes);
			return result;
		}         

		/// <summary>
		/// Follows the same pinning pattern as Read. size is passed as given and is not checked, so
		/// callers keep it within the length of pBuffer.
		/// </summary>
		internal static unsafe int GetConfigDescriptor(int hDevice, byte[] pBuffer, int size) {
			int result;
			fixed (byte* cppBuffer = pBuffer) {
				result = _GetConfigDescriptor(hDevice, cppBuffer, size);
			}
			return result;
		}

		/// <summary>
		/// Forwards to _Init unchanged, passing pContext through to the native side as an opaque
		/// pointer.
		/// </summary>
		internal static void Init(UsbBulkNotificationFunc pfNotification, IntPtr pContext) {
			_Init(pfNotification, pContext);
		}

		#endregion Wrapper functions of C++ DLL functions

	}

}
