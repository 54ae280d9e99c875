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
            ushort* q = null;
            try {
                q = (ushort*)Marshal.StringToHGlobalAuto(s).ToPointer();
            } catch (ArgumentException) {
                return null;
            } catch (OutOfMemoryException) {
                return null;
            }
            return q;
        }
        protected unsafe void FreeString(ushort* s) {
            IntPtr val;
            val = default(IntPtr);
            val = new IntPtr(s);
            Marshal.FreeHGlobal(val);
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
                if (((void*)pNTDomain) != null) {
                    ntDomain = pNTDomain->Initialize(pus);
                } else {
                    ntDomain = (NTDomain*)null;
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
