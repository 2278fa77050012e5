using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Linear.Common.GenericHid
{

	/// <summary>
	/// Wraps setupapi and user32 calls that find HID interfaces by class GUID and that register for
	/// WM_DEVICECHANGE arrival and removal messages.
	/// </summary>
	internal sealed class DeviceManagement
	{
		// *********************************************************************************
		//
		//  DeviceManagement class - for Win32 API calls that 
		//          manage Windows device notifications.
		// *********************************************************************************

		// from dbt.h
		internal const Int32 DBT_DEVICEARRIVAL = 0x8000;
		internal const Int32 DBT_DEVICEREMOVECOMPLETE = 0x8004;
		internal const Int32 DBT_DEVTYP_DEVICEINTERFACE = 5;
		internal const Int32 DBT_DEVTYP_HANDLE = 6;
		internal const Int32 DEVICE_NOTIFY_ALL_INTERFACE_CLASSES = 0x00000004;
		internal const Int32 DEVICE_NOTIFY_SERVICE_HANDLE = 0x00000001;
		internal const Int32 DEVICE_NOTIFY_WINDOW_HANDLE = 0x00000000;
		internal const Int32 WM_DEVICECHANGE = 0x0219;

		// from setupapi.h
		internal const Int32 DIGCF_PRESENT = 0x00000002;
		internal const Int32 DIGCF_DEVICEINTERFACE = 0x00000010;


		/// <summary>
		/// Used only as the registration filter. dbcc_name is a one-char placeholder because
		/// Windows ignores the name in a filter.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
			internal class DEV_BROADCAST_DEVICEINTERFACE
		{
			internal Int32 dbcc_size;
			internal Int32 dbcc_devicetype;
			internal Int32 dbcc_reserved;
			internal Guid dbcc_classguid;
			internal short dbcc_name;

		}

		/// <summary>
		/// Used to read incoming messages. The name is a fixed 255-char buffer, and CharSet.Auto
		/// marshals it as UTF-16 on Windows NT systems.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
			internal class DEV_BROADCAST_DEVICEINTERFACE_1
		{
			internal Int32 dbcc_size;
			internal Int32 dbcc_devicetype;
			internal Int32 dbcc_reserved;
			// Use this to get the classguid:
			[MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.U1, SizeConst = 16)]
			internal byte[] dbcc_classguid;

			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)]
			internal char[] dbcc_name;
		}

		// Use this to read the dbch_devicetype:
		[StructLayout(LayoutKind.Sequential)]
			internal class DEV_BROADCAST_HDR
		{
			/// <summary>
			/// This header starts every DEV_BROADCAST structure. Reading it first tells which
			/// layout follows.
			/// </summary>
			internal Int32 dbch_size;
			internal Int32 dbch_devicetype;
			internal Int32 dbch_reserved;
		}


		internal struct SP_DEVICE_INTERFACE_DATA
		{
			internal Int32 cbSize;
			internal Guid InterfaceClassGuid;
			internal Int32 Flags;
			internal IntPtr Reserved;
		}

		internal struct SP_DEVICE_INTERFACE_DETAIL_DATA
		{
			internal Int32 cbSize;
			internal string DevicePath;
		}

		internal struct SP_DEVINFO_DATA
		{
			internal Int32 cbSize;
			internal Guid ClassGuid;
			internal Int32 DevInst;
			internal Int32 Reserved;
		}


		// API declarations are in alphabetical order:

		[DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern IntPtr RegisterDeviceNotification(IntPtr hRecipient, IntPtr NotificationFilter, Int32 Flags);

		[DllImport("setupapi.dll", SetLastError = true)]
		internal static extern Int32 SetupDiCreateDeviceInfoList(ref Guid ClassGuid, Int32 hwndParent); 
	
		[DllImport("setupapi.dll", SetLastError = true)]
		internal static extern Int32 SetupDiDestroyDeviceInfoList(IntPtr DeviceInfoSet);
        

		[DllImport("setupapi.dll", SetLastError = true)]
		internal static extern Boolean SetupDiEnumDeviceInterfaces(IntPtr DeviceInfoSet, IntPtr DeviceInfoData, ref Guid InterfaceClassGuid, Int32 MemberIndex, ref SP_DEVICE_INTERFACE_DATA DeviceInterfaceData);

		[DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Auto)]
		internal static extern IntPtr SetupDiGetClassDevs(ref Guid ClassGuid,
			IntPtr Enumerator, IntPtr hwndParent, Int32 Flags);

        [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Auto)]
        internal static extern bool SetupDiGetDeviceInterfaceDetail(IntPtr DeviceInfoSet,
            ref SP_DEVICE_INTERFACE_DATA DeviceInterfaceData, IntPtr DeviceInterfaceDetailData, 
            Int32 DeviceInterfaceDetailDataSize, ref Int32 RequiredSize, IntPtr DeviceInfoData);

		[DllImport("user32.dll", SetLastError = true)]
		internal static extern Boolean UnregisterDeviceNotification(IntPtr Handle);

		#region Device Management Functions
		// The DeviceNameMatch function matches the current string against the device path name 
		//  that Windows supplies the WM_DEVICECHANGE message in the m.LParam field.
		//  m.LParm is a pointer to a DEV_BROADCAST_DEVICEINTERFACE structure.
		internal bool DeviceNameMatch(Message m, string mydevicePathName)
		{
			try
			{
				DEV_BROADCAST_DEVICEINTERFACE_1 devBroadcastDeviceInterface = new DEV_BROADCAST_DEVICEINTERFACE_1();

				DEV_BROADCAST_HDR devBroadcastHeader = new DEV_BROADCAST_HDR();
				Marshal.PtrToStructure(m.LParam, devBroadcastHeader); // Put the information into a header

				// The dbch_data field is a character array which will contain the device path name
				if (devBroadcastHeader.dbch_devicetype == DBT_DEVTYP_DEVICEINTERFACE)
				{
					// dbch_size covers the whole structure. The name chars fill the space after
					// the fixed fields, two bytes each.
					int deviceNameLength =  
					     (devBroadcastHeader.dbch_size - 32) / 2;

					// Account for the '\0' termination string
					devBroadcastDeviceInterface.dbcc_name = new char[deviceNameLength + 1];

					// The marshaller fills dbcc_name with SizeConst chars, so a computed length
					// above 255 makes the string constructor below throw.
					Marshal.PtrToStructure(m.LParam, devBroadcastDeviceInterface);
					string myDevPathName = new string(devBroadcastDeviceInterface.dbcc_name, 0, deviceNameLength);

					// compare the names, ignoring case
					if (String.Compare(myDevPathName, mydevicePathName, true) == 0)
					{
						return true;
					}
					return false;
				}
			}
			catch (Exception)
			{

				throw;
			}
			// Messages of any other device type never match.
			return false;
		}

		// Find device given its GUID
		internal Boolean FindDeviceFromGuid(Guid myGuid, ref string[] devicePathName)
		{
			// Uses SetupApi functions to get the device path name of an attached HID that has a matching GUID.

			Int32 bufferSize = 0;
			// devicePathName needs one slot per interface present. Paths are stored at their
			// enumeration index, and a short array throws IndexOutOfRangeException.
			IntPtr detailDataBuffer = IntPtr.Zero;
			Boolean foundDevice;
			Int32 memberIndex = 0;
			IntPtr deviceInfoSet = new IntPtr();
			Boolean myDevicePresent = false;
			Boolean done = false;

			SP_DEVICE_INTERFACE_DATA deviceInterfaceData = new SP_DEVICE_INTERFACE_DATA();
			try
			{
				// DIGCF_PRESENT keeps only attached devices. DIGCF_DEVICEINTERFACE makes myGuid an
				// interface class, not a setup class.
				deviceInfoSet = SetupDiGetClassDevs(ref myGuid, IntPtr.Zero, IntPtr.Zero, (DIGCF_PRESENT | DIGCF_DEVICEINTERFACE));

				myDevicePresent = false;
				memberIndex = 0;
				// Must be the marshalled struct size: 28 bytes in a 32-bit process, 32 in a 64-bit
				// one because IntPtr aligns to 8. Otherwise enumeration fails.
				deviceInterfaceData.cbSize = Marshal.SizeOf(deviceInterfaceData);

				do
				{
					// Returns false once memberIndex passes the last interface, which ends the
					// loop.
					foundDevice = SetupDiEnumDeviceInterfaces(deviceInfoSet, IntPtr.Zero, ref myGuid, memberIndex, ref deviceInterfaceData);

					// In the branch below, cbSize written into the buffer is the native size of
					// the fixed detail header, not the buffer size. That is 8 in 64-bit processes
					// because of padding, and 4 plus one char in 32-bit ones (6 with Unicode). The
					// path string starts 4 bytes in.
					if (foundDevice == false)
					{
						// end of the class info set
						done = true;
					}

					else //  until you find a match
					{

						// The function is called twice, first to get the buffer size.
						foundDevice = SetupDiGetDeviceInterfaceDetail(deviceInfoSet, ref deviceInterfaceData, IntPtr.Zero, 0, ref bufferSize, IntPtr.Zero);

						// Allocate memory for the buffer.
						detailDataBuffer = Marshal.AllocHGlobal(bufferSize);
						// Store cbSize in the first four bytes of the array.
						Marshal.WriteInt32(detailDataBuffer, (IntPtr.Size == 4) ? (4 + Marshal.SystemDefaultCharSize) : 8);

						// Call the function a second time to get the device path name.
						foundDevice = SetupDiGetDeviceInterfaceDetail(deviceInfoSet, ref deviceInterfaceData, detailDataBuffer, bufferSize, ref bufferSize, IntPtr.Zero);

						// Skip over cbsize (4 bytes) to get the address of the devicePathName.
						IntPtr pDevicePathName = new IntPtr(detailDataBuffer.ToInt64() + 4);

						// Get the String containing the devicePathName.
						devicePathName[memberIndex] = Marshal.PtrToStringAuto(pDevicePathName);

						// Each buffer is freed before the next interface. Zeroing the pointer
						// keeps the finally block from freeing it twice.
						Marshal.FreeHGlobal(detailDataBuffer);
						detailDataBuffer = IntPtr.Zero;

						// True once any interface of the class is present. Paths are not compared
						// here.
						myDevicePresent = true;

					}

					memberIndex = memberIndex + 1;
				} while (done != true);

				return myDevicePresent;
			}
			catch (Exception)
			{
				throw;
			}
			finally
			{
				// Free the memory allocated previously by AllocHGlobal.
				if (detailDataBuffer != IntPtr.Zero)
				{
					Marshal.FreeHGlobal(detailDataBuffer);
				}

				// free up the memory when all are scanned
				if (deviceInfoSet != IntPtr.Zero)
				{
					// Runs on the exception path as well, so the info set is always released.
					SetupDiDestroyDeviceInfoList(deviceInfoSet);
				}
			}
		}

		// Request to receive notification messages when a device in an interface class arrives or is removed.
		internal Boolean RegisterForDeviceNotifications(string devicePathName, IntPtr formHandle, Guid classGuid, ref IntPtr deviceNotificationHandle)
		{
			// A DEV_BROADCAST_DEVICEINTERFACE header holds information about the request.
			DEV_BROADCAST_DEVICEINTERFACE devBroadcastDeviceInterface = new DEV_BROADCAST_DEVICEINTERFACE();
			IntPtr devBroadcastDeviceInterfaceBuffer = IntPtr.Zero;
			int size;

			try
			{
				// Put the size of the structure in the first bytes:
				size = Marshal.SizeOf(devBroadcastDeviceInterface);
				// Windows reads the filter's layout from dbcc_size, so it must equal the
				// marshalled size.
				devBroadcastDeviceInterface.dbcc_size = size;

				// Request notifications for a specified device interface class.
				//        Note that the GenericHID guid identifies the 'abstract' device class, not the physical
				//        device
				devBroadcastDeviceInterface.dbcc_devicetype = DBT_DEVTYP_DEVICEINTERFACE;
				devBroadcastDeviceInterface.dbcc_reserved = 0;
				devBroadcastDeviceInterface.dbcc_classguid = classGuid;

				// Get the pointer to the buffer containing all of devBroadcastDeviceInterface using C# interop
				devBroadcastDeviceInterfaceBuffer = Marshal.AllocHGlobal(size);
				// Refresh the memory with the contents of devBroadcastDeviceInterface
				Marshal.StructureToPtr(devBroadcastDeviceInterface, devBroadcastDeviceInterfaceBuffer, true);

				// Messages for interfaces of classGuid go to the window formHandle. The filter
				// buffer is needed only during this call, so the finally block frees it.
				deviceNotificationHandle = RegisterDeviceNotification(formHandle, devBroadcastDeviceInterfaceBuffer, DEVICE_NOTIFY_WINDOW_HANDLE);

				Marshal.PtrToStructure(devBroadcastDeviceInterfaceBuffer, devBroadcastDeviceInterface);

				// A zero handle means registration failed. Marshal.GetLastWin32Error then gives
				// the reason, since SetLastError is set on the import.
				if (deviceNotificationHandle == IntPtr.Zero)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
			catch (Exception)
			{

				throw;
			}
			finally
			{
				// Free memory now we're done with the pointer:
				if (devBroadcastDeviceInterfaceBuffer != IntPtr.Zero)
				{
					Marshal.FreeHGlobal(devBroadcastDeviceInterfaceBuffer);
				}
			}
		}

		// Stop receiving notifications - just one call, well wrapped!
		internal void StopReceivingDeviceNotifications(IntPtr deviceNotificationHandle)
		{
			try
			{
				// The handle must come from RegisterDeviceNotification and must not be used after
				// this call.
				UnregisterDeviceNotification(deviceNotificationHandle);
			}
			catch (Exception)
			{
				throw;
			}
		}
		#endregion

	} // end of DeviceManagement class
}
