/*
 * Provides native interop helpers: a static Module class that sets up LSA strings, closes registry
 * keys and initializes critical sections, mapping failures to HRESULT codes, plus managed wrappers
 * that turn .NET strings into unmanaged wide strings. The MgdNTDomain constructor converts its
 * name, allocates an 8-byte native block, builds the domain in it, and then frees the unmanaged
 * name.
 */
using System;
using System.Runtime.InteropServices;
partial class Module {
    const int StatusNoMemory = -1073741801;
    const int EOutOfMemory = -2147024882;
    const int EFail = -2147467259;
    public static unsafe void DestroyAuthorizationMgr(AuthorizationMgr* manager) {
    }
    public static void ThrowOutOfMemory() {
        ThrowHResult(EOutOfMemory);
    }
    // Fills an LSA string so that it points at the given wide string.
    public static unsafe void StringToLsaString(ushort* asString, _LSA_UNICODE_STRING* LsaString) {
        if (asString == null) {
            LsaString->Buffer = null;
            LsaString->Length = 0;
            LsaString->MaximumLength = 0;
        } else {
            // Length is stored in bytes, and MaximumLength adds 2 for the terminating null; for
            // example, "abc" gives length 3, so Length is 6 and MaximumLength is 8.
            ushort length = (ushort)wcslen(asString);
            LsaString->Buffer = asString;
            LsaString->Length = (ushort)(length * 2);
            LsaString->MaximumLength = (ushort)(length * 2 + 2);
        }
    }
    public static unsafe void DestroyPrintMgr(PrintMgr* manager) {
    }
    public static unsafe void delete(void* __unnamed000, void* __unnamed001) {
    }
    public static uint GetRequiredSize() {
        return 3;
    }
    public static unsafe void CloseRegKey(ATL.CRegKey* key) {
        // Setting the handle to null after closing it makes a second call do nothing.
        if (key->m_hKey != null) {
            RegCloseKey(key->m_hKey);
            key->m_hKey = null;
        }
    }
    public static unsafe int InitCriticalSection(ATL.CComCriticalSection* section) {
        int result = 0;
        try {
            InitializeCriticalSection(&section->m_sec);
        } catch {
            // Only the no-memory status maps to the out-of-memory HRESULT, any other exception
            // code becomes EFail, and success returns 0.
            if (StatusNoMemory != Marshal.GetExceptionCode()) {
                result = EFail;
            } else {
                result = EOutOfMemory;
            }
        }
        return result;
    }
}
namespace Nordanix.NetworkServices {
    public class MgdNTGroup {
        protected unsafe ushort* GetUnmanagedString(String s) {
            ushort* pStr = null;
            try {
                // Memory from StringToHGlobalAuto must be released with FreeHGlobal, which is why
                // each result is paired with FreeString; conversion failures return null rather
                // than throwing.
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
    }
    public class MgdNTDomain {
        protected String sName;
        unsafe protected NTDomain* ntDomain;
        public String GetName() {
            return sName;
        }
        public unsafe MgdNTDomain(String asName) {
            sName = asName;
            ushort* name = GetUnmanagedString(sName);
            var pNTDomain = (NTDomain*)Module.@new(8);
            NTDomain* domain;
            bool constructed = false;
            try {
                // If the allocation fails, domain is left null and the constructor still completes
                // without throwing.
                if (pNTDomain != null) {
                    domain = Module.ConstructNTDomain(pNTDomain, name);
                } else {
                    domain = null;
                }
                constructed = true;
            } finally {
                // If ConstructNTDomain throws, the raw allocation and name are released here.
                if (!constructed) {
                    Module.delete(pNTDomain);
                    FreeString(name);
                }
            }
            ntDomain = domain;
            FreeString(name);
        }
    }
}
