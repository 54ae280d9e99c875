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
            ushort* pStr = null;
            try{
                pStr = (ushort *) Marshal.StringToHGlobalAuto(s).ToPointer();
            } catch( System.ArgumentException){
                return null;
            } catch( System.OutOfMemoryException){
                return null;
            }
            return pStr;
        }
        unsafe protected void FreeString(ushort* s)
        {
            Marshal.FreeHGlobal(new IntPtr(s));
        }
    }
}
