/*
 * Stand-in for the Windows device libraries that Linear.Common calls through P/Invoke:
 * FTDI's FTD2XX.dll, hid.dll, setupapi.dll, and the user32/kernel32 functions used.
 * Mono maps those names to this library (Linear.Common.dll.config). Every call answers
 * "no device attached" (and "key not down"), so the program's own not-found paths run.
 * No device is emulated.
 */
#include <string.h>

typedef unsigned int DWORD;
typedef unsigned int FT_STATUS;
enum { FT_OK = 0, FT_INVALID_HANDLE = 1, FT_DEVICE_NOT_FOUND = 2, FT_DEVICE_NOT_OPENED = 3 };

/* FTD2XX.dll: nothing can be opened or listed. */
FT_STATUS FT_OpenEx(void *arg, DWORD flags, DWORD *handle) { *handle = 0; return FT_DEVICE_NOT_FOUND; }
FT_STATUS FT_CreateDeviceInfoList(DWORD *numDevs) { *numDevs = 0; return FT_OK; }
FT_STATUS FT_GetDeviceInfoDetail() { return FT_DEVICE_NOT_FOUND; }
FT_STATUS FT_Close() { return FT_INVALID_HANDLE; }
FT_STATUS FT_SetLatencyTimer() { return FT_INVALID_HANDLE; }
FT_STATUS FT_Read() { return FT_INVALID_HANDLE; }
FT_STATUS FT_Write() { return FT_INVALID_HANDLE; }
FT_STATUS FT_GetStatus() { return FT_INVALID_HANDLE; }
FT_STATUS FT_SetTimeouts() { return FT_INVALID_HANDLE; }
FT_STATUS FT_ResetDevice() { return FT_INVALID_HANDLE; }
FT_STATUS FT_Purge() { return FT_INVALID_HANDLE; }
FT_STATUS FT_CyclePort() { return FT_INVALID_HANDLE; }
FT_STATUS FT_SetUSBParameters() { return FT_INVALID_HANDLE; }
FT_STATUS FT_SetChars() { return FT_INVALID_HANDLE; }
FT_STATUS FT_EE_Read() { return FT_DEVICE_NOT_OPENED; }
FT_STATUS FT_EE_Program() { return FT_DEVICE_NOT_OPENED; }

/* hid.dll: the HID class GUID is known, no HID can be opened. */
void HidD_GetHidGuid(unsigned char *guid)
{
    static const unsigned char hid[16] = { 0xB2, 0x55, 0x1E, 0x4D, 0x6F, 0xF1, 0xCF, 0x11, 0x88, 0xCB, 0x00, 0x11, 0x11, 0x00, 0x00, 0x30 };
    memcpy(guid, hid, 16);
}
int HidD_GetAttributes() { return 0; }

/* setupapi.dll: the device list is empty. */
void *SetupDiGetClassDevs() { return (void *)-1; }
void *SetupDiGetClassDevsW() { return (void *)-1; }
int SetupDiEnumDeviceInterfaces() { return 0; }
int SetupDiGetDeviceInterfaceDetail() { return 0; }
int SetupDiGetDeviceInterfaceDetailW() { return 0; }
int SetupDiDestroyDeviceInfoList() { return 1; }

/* user32: no notifications, no key down. */
void *RegisterDeviceNotification() { return 0; }
void *RegisterDeviceNotificationW() { return 0; }
int UnregisterDeviceNotification() { return 1; }
int GetKeyState() { return 0; }
int GetKeyboardState(unsigned char *state) { memset(state, 0, 256); return 1; }

/* kernel32: no system message text. */
int FormatMessage() { return 0; }
int FormatMessageW() { return 0; }
