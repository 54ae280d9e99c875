/*
 * Static helpers that copy a managed string into HGlobal memory as a native character pointer,
 * read one back, and release it.
 */
using System;
using System.Runtime.InteropServices;

namespace Nordanix.NetworkServices
{
    class StringNew
    {
        public unsafe static string getMgd(ushort* s)
        {
            return Marshal.PtrToStringUni(new IntPtr(s));
        }
        public unsafe static ushort* get(string s)
        {
            System.IntPtr ip = Marshal.StringToHGlobalAuto(s);
            // Each pointer returned here must later be passed to free.
            return (ushort *) ip.ToPointer();
        }
        public unsafe static void free(ushort* s)
        {
            Marshal.FreeHGlobal(new IntPtr(s));
        }
    }
}
