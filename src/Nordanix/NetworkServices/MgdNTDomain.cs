/*
 * Wraps a native domain object built from a domain name. The constructor copies the name into
 * unmanaged memory, allocates native storage and initializes the object from that name. It then
 * frees the temporary name copy.
 */
using System;
using System.Runtime.InteropServices;

namespace Nordanix.NetworkServices {
    public class MgdNTDomain {
        unsafe protected NTDomain* ntDomain;
        // copy of domain's name
        protected string sName;
        protected unsafe ushort* GetUnmanagedString(String s) {
            ushort* pStr = null;
            try {
                pStr = (ushort*)Marshal.StringToHGlobalAuto(s).ToPointer();
            } catch (ArgumentException) {
                return null;
            } catch (OutOfMemoryException) {
                return null;
            }
            return pStr;
        }
        protected unsafe void FreeString(ushort* s) {
            Marshal.FreeHGlobal(new IntPtr(s));
        }
        public string GetName()
        {
            return sName;
        }
        unsafe public MgdNTDomain(string asName)
        {
            sName = asName;
            NTDomain* pNTDomain;
            ushort* pus = StringNew.get(sName);
            pNTDomain = (NTDomain*)Marshal.AllocHGlobal(8).ToPointer();
            try {
                if (pNTDomain != null) {
                    ntDomain = pNTDomain->Initialize(pus);
                } else {
                    ntDomain = null;
                }
            } catch {
                // On failure the native block and the name copy are released before the exception is
                // rethrown.
                Marshal.FreeHGlobal(new IntPtr(pNTDomain));
                StringNew.free(pus);
                throw;
            }
            StringNew.free(pus);
        }
    }
}
