using System.Runtime.InteropServices;
using System.Text;

namespace WelleTia.Common
{
    /// <summary>
    /// The vendor's native HID library (HidDrive.dll on Windows, libHidDrive.so on Linux).
    /// </summary>
    public static class HidDrive
    {
        private const string dll = "HidDrive";

        /// <summary>
        /// A text naming the device that came or went, such as "Adding 369B_0043".
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void HotplugCallback(StringBuilder data);

        /// <summary>
        /// The 3-byte key report: 06, action &lt;&lt; 4 | slot, 00.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void callback_msg([MarshalAs(UnmanagedType.LPArray, SizeConst = 3)] byte[] data);

        /// <summary>
        /// The 64-byte status report that gettlv asks for.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void callback_status([MarshalAs(UnmanagedType.LPArray, SizeConst = 64)] byte[] data);

        [DllImport(dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetCallBack(HotplugCallback callback, callback_msg msg);

        [DllImport(dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetStatusCallBack(callback_status status);

        [DllImport(dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool OpenMouse(bool typeMax);

        [DllImport(dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool OpenDongle(bool typeMax);

        [DllImport(dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern void gettlv();

        [DllImport(dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool settlv(byte[] data, int len);

        [DllImport(dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool DongleExists(bool typeMax, StringBuilder ver, int len);

        /// <summary>
        /// ver is the dongle's version text, or "" when there is no dongle.
        /// </summary>
        public static bool DongleExists(bool typeMax, out string ver)
        {
            StringBuilder text = new StringBuilder(64);
            bool exists = DongleExists(typeMax, text, text.Capacity);
            ver = exists ? text.ToString() : "";
            return exists;
        }
    }
}
