/*
 * Gives subclasses a way to copy a string into HGlobal memory and to release it again.
 */
using System;
using System.Runtime.InteropServices;

namespace Nordanix.NetworkServices
{
    public class MgdNTGroup
    {
        unsafe protected ushort* GetUnmanagedString(string s)
        {
            ushort* pStr = (ushort *) 0;
            try{
                IntPtr ip = Marshal.StringToHGlobalAuto(s);
                pStr = (ushort *) ip.ToPointer();
            } catch( System.ArgumentException){
                return (ushort *)0;
            } catch( System.OutOfMemoryException){
                return (ushort *)0;
            }
            return pStr;
        }
        unsafe protected void FreeString(ushort* s)
        {
            IntPtr ip;
            ip = new IntPtr( (void*) s);
            Marshal.FreeHGlobal(ip);
        }
    }
}
