/*
 * Native-memory helpers behind the administration classes: growable arrays of string objects and
 * of 8-byte Directory.User records, a pooled linked list of domains, error-object accessors, LSA
 * string setup, and registry, critical-section and BSTR wrappers, plus the extern bindings they
 * call. Every array uses one 16-byte header read by raw 32-bit offsets: the data pointer at 0, the
 * element count at 4, the allocated capacity at 8 and the grow-by step at 12. The usual path is
 * InitStringArray, then AddString or SetStringCount, which grow the buffer through
 * GrowStringArrayBuffer before filling new slots, and finally DestroyStringArray. Error objects
 * keep a type at 4, a code at 8, a message array at 12 and, for system errors, a system code at
 * 28.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module
{
    /// <summary>
    /// These declarations bind straight to native entry points with PreserveSig, so HRESULT,
    /// NTSTATUS and Win32 codes come back as plain return values and callers must check them;
    /// SuppressUnmanagedCodeSecurity skips the runtime's security stack walk on each call.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* memmove(void* p0, void* p1, uint p2);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int InterlockedExchange(int* p0, int p1);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern uint GetACP();
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int GetLocaleInfoA(uint p0, uint p1, sbyte* p2, int p3);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern uint GetThreadLocale();
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int GetVersionExW(_OSVERSIONINFOW* p0);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint SizeofResource(HINSTANCE__* p0, HRSRC__* p1);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* LockResource(void* p0);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* LoadResource(HINSTANCE__* p0, HRSRC__* p1);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe HRSRC__* FindResourceW(HINSTANCE__* p0, ushort* p1, ushort* p2);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe HRSRC__* FindResourceExW(HINSTANCE__* p0, ushort* p1, ushort* p2, ushort p3);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe HINSTANCE__* GetHInstanceAt(ATL.CAtlBaseModule* p0, int p1);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int InterlockedIncrement(int* p0);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int InterlockedDecrement(int* p0);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int _vscwprintf(ushort* p0, sbyte* p1);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int vswprintf(ushort* p0, ushort* p1, sbyte* p2);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void delete(void* p0);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DeleteArray(void* p0);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint wcslen(ushort* p0);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void free(void* p0);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* malloc(uint p0);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern int __CxxQueryExceptionSize();
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __CxxDetectRethrow(void* p0);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ADsGetLastError(uint* p0, ushort* p1, uint p2, ushort* p3, uint p4);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern uint GetLastError();
    
    /// <summary>
    /// The @ prefix lets a C# identifier match the native allocation routine named new.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* @new(uint p0);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* NewArray(uint p0);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void SysFreeString(ushort* p0);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe ushort* wcsstr(ushort* p0, ushort* p1);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe ushort* SysAllocStringLen(ushort* p0, uint p1);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int MultiByteToWideChar(uint p0, uint p1, sbyte* p2, int p3, ushort* p4, int p5);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe ushort* wcscat(ushort* p0, ushort* p1);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe ushort* wcscpy(ushort* p0, ushort* p1);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int VariantClear(tagVARIANT* p0);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ADsOpenObject(ushort* p0, ushort* p1, ushort* p2, uint p3, _GUID* p4, void** p5);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void VariantInit(tagVARIANT* p0);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern void NativeHelper1();
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern void NativeHelper2();
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern void NativeHelper3();
    
    /// <summary>
    /// LSA functions declared below return NTSTATUS values; this converts one into a Win32 error
    /// code.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern uint LsaNtStatusToWinError(int p0);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int LsaOpenPolicy(_LSA_UNICODE_STRING* p0, _LSA_OBJECT_ATTRIBUTES* p1, uint p2, void** p3);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int LsaClose(void* p0);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe ushort* wcsncpy(ushort* p0, ushort* p1, uint p2);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int LsaFreeMemory(void* p0);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int LsaQueryInformationPolicy(void* p0, int p1, void** p2);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int wcscmp(ushort* p0, ushort* p1);
    
    /// <summary>
    /// Releases buffers that Net* calls such as NetServerGetInfo allocate on the caller's behalf;
    /// DestroyServer relies on it.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint NetApiBufferFree(void* p0);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint NetGetAnyDCName(ushort* p0, ushort* p1, byte** p2);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int GetComputerNameW(ushort* p0, uint* p1);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int LsaEnumerateTrustedDomains(void* p0, uint* p1, void** p2, uint p3, uint* p4);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint NetUserGetLocalGroups(ushort* p0, ushort* p1, uint p2, uint p3, byte** p4, uint p5, uint* p6, uint* p7);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint NetUserGetGroups(ushort* p0, ushort* p1, uint p2, byte** p3, uint p4, uint* p5, uint* p6);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint NetServerGetInfo(ushort* p0, uint p1, byte** p2);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int RegCloseKey(HKEY__* p0);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int RegOpenKeyExW(HKEY__* p0, ushort* p1, uint p2, uint p3, HKEY__** p4);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int RegQueryValueExW(HKEY__* p0, ushort* p1, uint* p2, uint* p3, byte* p4, uint* p5);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int FreeLibrary(HINSTANCE__* p0);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe HINSTANCE__* LoadLibraryW(ushort* p0);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void InitializeCriticalSection(_RTL_CRITICAL_SECTION* p0);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* LocalFree(void* p0);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint FormatMessageW(uint p0, void* p1, uint p2, uint p3, ushort* p4, uint p5, sbyte** p6);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int NativeHelper4(void* p0, uint p1, void* p2);

    /// <summary>
    /// Ensures capacity for nNewSize string slots of 4 bytes each without changing the element
    /// count; returns false only when malloc fails.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool GrowStringArrayBuffer(ATL.w* array, uint nNewSize)
    {
        uint growBy;
        ATL.t* newData;
        uint newAllocated, initialSize, grownSize;
        void* data;
        uint defaultGrowBy;
        // Capacity is read from offset 8; a request that already fits returns true untouched.
        uint allocated = (uint)(*((int*)((nint)array + 8)));
        if (nNewSize > allocated)
        {
            // A null data pointer means nothing was allocated yet, so the first block holds
            // max(grow-by, nNewSize) slots, e.g. grow-by 0 and nNewSize 1 gives one slot.
            if (*((int*)array) == 0)
            {
                defaultGrowBy = (uint)(*((int*)((nint)array + 12)));
                if (defaultGrowBy > nNewSize)
                    initialSize = defaultGrowBy;
                else
                    initialSize = nNewSize;
                // The pointer is stored before the null test, so on failure offset 0 stays null
                // and capacity stays unchanged.
                data = malloc(initialSize << 2);
                *((int*)array) = (int)data;
                if (data == null)
                {
                    return false;
                }
                *((int*)((nint)array + 8)) = (int)initialSize;
            }
            else
            {
                // A grow-by of 0 means automatic growth: one eighth of the current count, clamped
                // to 4..1024. Example: count 10, capacity 10 gives 10>>3 = 1, raised to 4, so
                // capacity becomes 14 for nNewSize 11.
                growBy = (uint)(*((int*)((nint)array + 12)));
                if (growBy == 0U)
                {
                    growBy = ((uint)(*((int*)((nint)array + 4)))) >> 3;
                    if (growBy < 4U)
                        growBy = 4U;
                    else if (growBy > 1024U)
                        growBy = 1024U;
                }
                grownSize = growBy + allocated;
                if (nNewSize < grownSize)
                    newAllocated = grownSize;
                else
                    newAllocated = nNewSize;
                // The new block is allocated before the old one is freed, so a failed malloc
                // returns false with the old data and capacity intact.
                newData = (ATL.t*)(malloc(newAllocated << 2));
                if (newData == null)
                {
                    return false;
                }
                // Only count elements are copied, as raw bytes; slots between count and capacity
                // are never constructed here.
                memmove(newData, (void*)(*((int*)array)), ((uint)(*((int*)((nint)array + 4)))) << 2);
                free((void*)(*((int*)array)));
                *((int*)array) = (int)newData;
                *((int*)((nint)array + 8)) = (int)newAllocated;
            }
        }
        return true;
    }
    /// <summary>
    /// Calls DestroyString on each of nElements consecutive 4-byte string slots starting at
    /// pElements; zero elements does nothing, and the memory itself is not freed.
    /// </summary>
    public static unsafe void DestroyStrings(ATL.t* pElements, uint nElements)
    {
        if (0U < nElements)
        {
            uint remaining;
            ATL.t* current = pElements;
            remaining = nElements;
            do
            {
                DestroyString(current);
                current = (ATL.t*)((nint)current + 4);
                remaining = remaining - 1U;
            }
            while (remaining > 0U);
        }
    }
    /// <summary>
    /// Runs DestroyString on the string and, only when bit 0 of flags is set, also releases its
    /// storage with delete; either way the same pointer is returned.
    /// </summary>
    public static unsafe void* DeleteString(ATL.t* str, uint flags)
    {
        DestroyString(str);
        if ((flags & 1U) != 0U)
        {
            delete(str);
        }
        return str;
    }
    /// <summary>
    /// Writes info into the first message of the error's message array, with character code 40
    /// added before it and 41 after it.
    /// </summary>
    public static unsafe void AppendErrorInfo(SystemError* error, ushort* info)
    {
        ATL.w* closingMessages;
        int length;
        ATL.w* infoMessages;
        ATL.w* openingMessages = (ATL.w*)((nint)error + 12);
        // Each access to element 0 first checks that the message array at offset 12 has a nonzero
        // count, passing the same code GetStringAt uses for a bad index to ThrowHResult; the check
        // repeats before each of the three writes.
        if (0U >= ((uint)(*((int*)((nint)openingMessages + 4)))))
        {
            ThrowHResult(-2147024809);
        }
        AppendChar((ATL.y*)(*((int*)openingMessages)), 40);
        infoMessages = (ATL.w*)((nint)error + 12);
        if (0U >= ((uint)(*((int*)((nint)infoMessages + 4)))))
        {
            ThrowHResult(-2147024809);
        }
        ATL.y* firstMessage = (ATL.y*)(*((int*)infoMessages));
        // A null info counts as length 0, so only the two surrounding characters are appended.
        if (info == null)
            length = 0;
        else
            length = (int)(wcslen(info));
        AppendChars(firstMessage, info, length);
        closingMessages = (ATL.w*)((nint)error + 12);
        if (0U >= ((uint)(*((int*)((nint)closingMessages + 4)))))
        {
            ThrowHResult(-2147024809);
        }
        AppendChar((ATL.y*)(*((int*)closingMessages)), 41);
    }
    /// <summary>
    /// Prepares str for writing nLength characters by reading the CStringData header that sits 16
    /// bytes before the character buffer: data length at 4, allocation length at 8, reference count
    /// at 12.
    /// </summary>
    public static unsafe void PrepareStringWrite(ATL.y* str, int nLength)
    {
        int newLength;
        ATL.CStringData* data = (ATL.CStringData*)(*((int*)str) - 16);
        int allocLength;
        int dataLength = (*((int*)((nint)data + 4)));
        // The requested length is never allowed below the current data length, so existing text
        // always fits.
        if (dataLength > nLength)
        {
            nLength = dataLength;
        }
        // A reference count above 1 means the buffer is shared, so UnshareString is called instead
        // of growing in place.
        if ((*((int*)((nint)data + 12))) > 1)
        {
            UnshareString(str, nLength);
        }
        else
        {
            allocLength = (*((int*)((nint)data + 8)));
            // Growth doubles small allocations and adds 1024 to larger ones, then takes the
            // request if that is still short. Examples: alloc 100, need 150 gives 200; alloc 2000,
            // need 2100 gives 3024; alloc 100, need 500 gives 500.
            if (allocLength < nLength)
            {
                newLength = allocLength;
                if (newLength > 1024)
                {
                    newLength = newLength + 1024;
                }
                else
                {
                    newLength = newLength << 1;
                }
                if (newLength < nLength)
                {
                    newLength = nLength;
                }
                ReallocateString(str, newLength);
            }
        }
    }
    public static void ThrowOutOfMemory()
    {
        ThrowHResult(EOutOfMemory);
    }
    /// <summary>
    /// Returns the address of string slot iElement, which is the data pointer plus iElement*4; an
    /// index at or past the count first passes an error code to ThrowHResult.
    /// </summary>
    public static unsafe ATL.t* GetStringAt(ATL.w* array, uint iElement)
    {
        if (iElement >= ((uint)(*((int*)((nint)array + 4)))))
        {
            ThrowHResult(-2147024809);
        }
        return (ATL.t*)((int)(iElement * 4U) + (*((int*)array)));
    }
    /// <summary>
    /// Offsets 4, 8, 12 and 28 below are the fixed error-object layout described in InitSystemError
    /// and AppendErrorInfo.
    /// </summary>
    public static unsafe int GetErrorCode(Error* error)
    {
        return (*((int*)((nint)error + 8)));
    }
    public static unsafe uint GetErrorType(Error* error)
    {
        return ((uint)(*((int*)((nint)error + 4))));
    }
    public static unsafe int GetSystemErrorCode(SystemError* error)
    {
        return (*((int*)((nint)error + 28)));
    }
    public static unsafe ATL.w* GetErrorMessages(Error* error)
    {
        return ((ATL.w*)((nint)error + 12));
    }
    /// <summary>
    /// Hands both string objects to CopyString and returns the destination so calls can be chained.
    /// </summary>
    public static unsafe ATL.t* AssignString(ATL.t* str, ATL.t* strSrc)
    {
        CopyString((ATL.y*)str, (ATL.y*)strSrc);
        return str;
    }
    /// <summary>
    /// A null pszSrc is passed to AppendChars with length 0 rather than measured with wcslen.
    /// </summary>
    public static unsafe ATL.t* AppendString(ATL.t* str, ushort* pszSrc)
    {
        int length;
        if (pszSrc == null)
            length = 0;
        else
            length = (int)(wcslen(pszSrc));
        AppendChars((ATL.y*)str, pszSrc, length);
        return str;
    }
    public static uint GetConversionCodePage()
    {
        return 3U;
    }
    /// <summary>
    /// Same null handling as AppendString, but the text goes to AssignChars with the measured
    /// length.
    /// </summary>
    public static unsafe ATL.t* AssignString(ATL.t* str, ushort* pszSrc)
    {
        int length;
        if (pszSrc == null)
            length = 0;
        else
            length = (int)(wcslen(pszSrc));
        AssignChars((ATL.y*)str, pszSrc, length);
        return str;
    }
    /// <summary>
    /// Resizes the string array to exactly nNewSize elements; nGrowBy of -1 keeps the stored
    /// grow-by, any other value replaces it before resizing.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool SetStringCount(ATL.w* array, uint nNewSize, int nGrowBy)
    {
        if (nGrowBy != -1)
        {
            *((int*)((nint)array + 12)) = nGrowBy;
        }
        uint count;
        // Size 0 runs DestroyString on every element, frees the buffer and zeroes the data pointer,
        // count and capacity, leaving the array as InitStringArray leaves it.
        if (nNewSize == 0U)
        {
            uint remaining;
            ATL.t* current;
            uint existing;
            uint data = (uint)(*((int*)array));
            if (data != 0U)
            {
                existing = ((uint)(*((int*)((nint)array + 4))));
                if (0U < existing)
                {
                    current = (ATL.t*)data;
                    remaining = existing;
                    do
                    {
                        DestroyString(current);
                        current = (ATL.t*)((nint)current + 4);
                        remaining = remaining - 1U;
                    }
                    while (remaining > 0U);
                }
                free((void*)(*((int*)array)));
                *((int*)array) = 0;
            }
            *((int*)((nint)array + 4)) = 0;
            *((int*)((nint)array + 8)) = 0;
        }
        else if (nNewSize <= ((uint)(*((int*)((nint)array + 8)))))
        {
            count = ((uint)(*((int*)((nint)array + 4))));
            if (nNewSize > count)
            {
                ConstructStrings((ATL.t*)((int)(count * 4U) + (*((int*)array))), nNewSize - count);
            }
            else if (count > nNewSize)
            {
                DestroyStrings((ATL.t*)((int)(nNewSize * 4U) + (*((int*)array))), count - nNewSize);
            }
            *((int*)((nint)array + 4)) = (int)nNewSize;
        }
        else
        {
            // Beyond capacity the buffer grows first; on failure false is returned with count and
            // contents unchanged.
            if (!(GrowStringArrayBuffer(array, nNewSize)))
            {
                return false;
            }
            // The count is reread after growth because only the slots from count up to nNewSize
            // still need ConstructStrings.
            count = ((uint)(*((int*)((nint)array + 4))));
            ConstructStrings((ATL.t*)((int)(count * 4U) + (*((int*)array))), nNewSize - count);
            *((int*)((nint)array + 4)) = (int)nNewSize;
        }
        return true;
    }
    /// <summary>
    /// Destroys every element and frees the buffer but leaves the header fields as they are, so the
    /// array must be reinitialized with InitStringArray before any reuse.
    /// </summary>
    public static unsafe void DestroyStringArray(ATL.w* array)
    {
        uint remaining;
        ATL.t* current;
        uint count;
        uint data = (uint)(*((int*)array));
        if (data != 0U)
        {
            count = ((uint)(*((int*)((nint)array + 4))));
            if (0U < count)
            {
                current = (ATL.t*)data;
                remaining = count;
                do
                {
                    DestroyString(current);
                    current = (ATL.t*)((nint)current + 4);
                    remaining = remaining - 1U;
                }
                while (remaining > 0U);
            }
            free((void*)(*((int*)array)));
        }
    }
    /// <summary>
    /// Ignores its argument and always returns -1.
    /// </summary>
    public static unsafe int GetDefaultSystemErrorCode(Error* error)
    {
        return -1;
    }
    /// <summary>
    /// Zeroes all four header words; a zero grow-by selects the automatic growth rule in
    /// GrowStringArrayBuffer.
    /// </summary>
    public static unsafe ATL.w* InitStringArray(ATL.w* array)
    {
        *((int*)array) = 0;
        *((int*)((nint)array + 4)) = 0;
        *((int*)((nint)array + 8)) = 0;
        *((int*)((nint)array + 12)) = 0;
        return array;
    }
    public static unsafe void DestroyAuthorizationMgr(AuthorizationMgr* manager)
    {
    }
    public static unsafe ushort* GetStringBuffer(ATL.y* str)
    {
        return (ushort*)(*((int*)str));
    }
    /// <summary>
    /// Appends a copy of element and returns its index, which is the count before the call; an
    /// empty array returns 0.
    /// </summary>
    public static unsafe uint AddString(ATL.w* array, ushort* element)
    {
        uint index;
        ATL.t* slot;
        int* count = (int*)((nint)array + 4);
        index = (uint)(*count);
        // A full buffer is grown to at least count+1 slots; if growth fails, the same code
        // ThrowOutOfMemory uses is passed to ThrowHResult.
        if (index >= ((uint)(*((int*)((nint)array + 8)))))
        {
            if (!GrowStringArrayBuffer(array, index + 1U))
            {
                ThrowHResult(EOutOfMemory);
            }
        }
        slot = (ATL.t*)((int)(index * 4U) + (*((int*)array)));
        // The flag tells the finally block whether ConstructString completed; if ConstructString
        // throws, the exception leaves before the count increment, so the slot stays outside the
        // array.
        bool constructed = false;
        try
        {
            if (slot != null)
            {
                ConstructString(slot, element);
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                // This two-argument delete is the empty overload defined further down, so the
                // unwind path releases nothing.
                delete(slot, (void*)((*((int*)array)) + (int)(index * 4U)));
            }
        }
        *count = *count + 1;
        return index;
    }
    /// <summary>
    /// Same bounds check and 4-byte slot arithmetic as GetStringAt.
    /// </summary>
    public static unsafe ATL.t* StringAt(ATL.w* array, uint iElement)
    {
        if (iElement >= ((uint)(*((int*)((nint)array + 4)))))
        {
            ThrowHResult(-2147024809);
        }
        return (ATL.t*)((int)(iElement * 4U) + (*((int*)array)));
    }
    /// <summary>
    /// Same append scheme as AddString, but for 8-byte Directory.User slots filled through
    /// ConstructUser and grown by GrowUserArrayBuffer.
    /// </summary>
    public static unsafe uint AddUser(ATL.aq* array, Directory.User* element)
    {
        uint index;
        Directory.User* slot;
        int* count = (int*)((nint)array + 4);
        index = (uint)(*count);
        if (index >= ((uint)(*((int*)((nint)array + 8)))))
        {
            if (!GrowUserArrayBuffer(array, index + 1U))
            {
                ThrowHResult(EOutOfMemory);
            }
        }
        // The slot address uses index*8 because each user element takes 8 bytes.
        slot = (Directory.User*)((int)(index * 8U) + (*((int*)array)));
        bool constructed = false;
        try
        {
            if (slot != null)
            {
                ConstructUser(slot, element);
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(slot, (void*)((*((int*)array)) + (int)(index * 8U)));
            }
        }
        *count = *count + 1;
        return index;
    }
    /// <summary>
    /// Same capacity algorithm as GrowStringArrayBuffer, with every byte count shifted by 3 for
    /// 8-byte elements. Example: capacity 16, count 16, grow-by 0 gives 16&gt;&gt;3 = 2, raised to
    /// 4, so capacity becomes 20 and 160 bytes are allocated.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool GrowUserArrayBuffer(ATL.aq* array, uint nNewSize)
    {
        uint growBy;
        Directory.User* newData;
        uint newAllocated, initialSize, grownSize;
        void* data;
        uint defaultGrowBy;
        uint allocated = (uint)(*((int*)((nint)array + 8)));
        if (nNewSize > allocated)
        {
            if (*((int*)array) == 0)
            {
                defaultGrowBy = (uint)(*((int*)((nint)array + 12)));
                if (defaultGrowBy > nNewSize) 
                    initialSize = defaultGrowBy;
                else
                    initialSize = nNewSize;
                data = malloc(initialSize << 3);
                *((int*)array) = (int)data;
                if (data == null)
                {
                    return false;
                }
                *((int*)((nint)array + 8)) = (int)initialSize;
            }
            else
            {
                growBy = (uint)(*((int*)((nint)array + 12)));
                if (growBy == 0U)
                {
                    growBy = ((uint)(*((int*)((nint)array + 4)))) >> 3;
                    if (growBy < 4U)
                        growBy = 4U;
                    else if (growBy > 1024U)
                        growBy = 1024U;
                }
                grownSize = growBy + allocated;
                if (nNewSize < grownSize)
                    newAllocated = grownSize;
                else
                    newAllocated = nNewSize;
                newData = (Directory.User*)(malloc(newAllocated << 3));
                if (newData == null)
                {
                    return false;
                }
                // Only count users are moved, 8 bytes each; the old block is freed only after the
                // new one exists.
                memmove(newData, (void*)(*((int*)array)), ((uint)(*((int*)((nint)array + 4)))) << 3);
                free((void*)(*((int*)array)));
                *((int*)array) = (int)newData;
                *((int*)((nint)array + 8)) = (int)newAllocated;
            }
        }
        return true;
    }
    public static unsafe void delete(void* __unnamed000, void* __unnamed001)
    {
    }
    /// <summary>
    /// Frees the BSTR held in the first word of bstr without clearing that word, so calling it
    /// twice on the same object frees the same pointer twice.
    /// </summary>
    public static unsafe void FreeBstr(ATL.CComBSTR* bstr)
    {
        SysFreeString((ushort*)(*((int*)bstr)));
    }
    /// <summary>
    /// A null pSrc stores a null BSTR and returns. Otherwise A2WBSTR is called with length -1; if
    /// it yields null, an error code goes to ThrowHResult and the field is left null.
    /// </summary>
    public static unsafe ATL.CComBSTR* InitBstrFromAnsi(ATL.CComBSTR* bstr, sbyte* pSrc)
    {
        if (pSrc != null)
        {
            ushort* converted = (A2WBSTR(pSrc, -1));
            *((int*)bstr) = (int)converted;
            if (converted != null)
            {
                return bstr;
            }
            ThrowHResult(EOutOfMemory);
        }
        *((int*)bstr) = 0;
        return bstr;
    }
    public static unsafe void DestroyLsaError(LSAError* error)
    {
        DestroySystemError((SystemError*)error);
    }
    /// <summary>
    /// Fills an LSA_UNICODE_STRING in place without copying: Length is the byte count without the
    /// terminator and MaximumLength adds 2 for it. Example: a 3-character string gives Length 6 and
    /// MaximumLength 8. A null source zeroes all three fields.
    /// </summary>
    public static unsafe void InitLsaString(ushort* asString, _LSA_UNICODE_STRING* LsaString)
    {
        if (asString == null)
        {
            *((int*)((nint)LsaString + 4)) = 0;
            *((short*)LsaString) = 0;
            *((short*)((nint)LsaString + 2)) = 0;
        }
        else
        {
            ushort length = (ushort)(wcslen(asString));
            *((int*)((nint)LsaString + 4)) = (int)asString;
            *((short*)LsaString) = (short)(length << 1);
            *((short*)((nint)LsaString + 2)) = (short)((length << 1) + 2);
        }
    }
    /// <summary>
    /// Calls OpenPolicy on the policy, then reports whether the byte at offset 4 is nonzero.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool EnsurePolicyOpen(LSAPolicy* policy)
    {
        OpenPolicy(policy);
        return (*((sbyte*)((nint)policy + 4))) != 0;
    }
    /// <summary>
    /// The domain name pointer is the first word of the NTDomain object.
    /// </summary>
    public static unsafe ushort* GetDomainName(NTDomain* domain)
    {
        return (ushort*)(*((int*)domain));
    }
    /// <summary>
    /// Same pattern as DeleteString: DestroyNTDomain runs always, and delete runs only when bit 0
    /// of flags is set.
    /// </summary>
    public static unsafe void* DeleteDomain(NTDomain* domain, uint flags)
    {
        DestroyNTDomain(domain);
        if ((flags & 1U) != 0U)
        {
            delete(domain);
        }
        return domain;
    }
    /// <summary>
    /// In the domain list header, offset 0 holds the head node, 8 the count, 12 the chain of
    /// allocated blocks, 16 the free-node list and 20 the nodes per block.
    /// </summary>
    public static unsafe uint GetDomainCount(ATL.bg* list)
    {
        return ((uint)(*((int*)((nint)list + 8))));
    }
    public static unsafe __POSITION* GetDomainHeadPosition(ATL.bg* list)
    {
        return (__POSITION*)(*((int*)list));
    }
    /// <summary>
    /// Iteration runs from GetDomainHeadPosition until the position becomes null. Each call moves
    /// pos to the node's next link at offset 0 and returns the address of the domain pointer stored
    /// at offset 8.
    /// </summary>
    public static unsafe NTDomain** GetNextDomain(ATL.bg* list, __POSITION** pos)
    {
        ATL.bg.CNode* node = (ATL.bg.CNode*)(*((int*)pos));
        *((int*)pos) = (*((int*)node));
        return ((NTDomain**)((nint)node + 8));
    }
    public static unsafe void DestroyDomainList(ATL.bg* list)
    {
        RemoveAllDomains(list);
    }
    /// <summary>
    /// Calls DestroyUser on every 8-byte user element, then frees the buffer. Like
    /// DestroyStringArray, it leaves the header fields unchanged.
    /// </summary>
    public static unsafe void DestroyUserArray(ATL.aq* array)
    {
        uint remaining;
        Directory.User* current;
        uint count;
        uint data = (uint)(*((int*)array));
        if (data != 0U)
        {
            count = ((uint)(*((int*)((nint)array + 4))));
            if (0U < count)
            {
                current = (Directory.User*)data;
                remaining = count;
                do
                {
                    DestroyUser(current);
                    current = (Directory.User*)((nint)current + 8);
                    remaining = remaining - 1U;
                }
                while (remaining > 0U);
            }
            free((void*)(*((int*)array)));
        }
    }
    /// <summary>
    /// Pushes the node onto the free list at offset 16 and decrements the count. When the count
    /// reaches 0, RemoveAllDomains is called on the whole list, the same call DestroyDomainList
    /// makes.
    /// </summary>
    public static unsafe void FreeDomainNode(ATL.bg* list, ATL.bg.CNode* pNode)
    {
        *((int*)pNode) = (*((int*)((nint)list + 16)));
        *((int*)((nint)list + 16)) = (int)pNode;
        *((int*)((nint)list + 8)) = (*((int*)((nint)list + 8))) - 1;
        if (0 == (*((int*)((nint)list + 8))))
        {
            RemoveAllDomains(list);
        }
    }
    /// <summary>
    /// Passes a single character to AppendChar, the same call AppendErrorInfo uses for its
    /// surrounding characters.
    /// </summary>
    public static unsafe ATL.t* AppendString(ATL.t* str, ushort ch)
    {
        AppendChar((ATL.y*)str, ch);
        return str;
    }
    public static unsafe void DestroyPrintMgr(PrintMgr* manager)
    {
    }
    /// <summary>
    /// Does nothing while free nodes remain. Otherwise it allocates one block of (nodes per
    /// block)*12 + 4 bytes, whose first word links it into the block chain at offset 12.
    /// </summary>
    public static unsafe void AllocateDomainNodes(ATL.bg* list)
    {
        if (0 == (*((int*)((nint)list + 16))))
        {
            ATL.bg.CNode* node;
            ATL.CAtlPlex* plex = (ATL.CAtlPlex*)(malloc(((uint)(*((int*)((nint)list + 20)))) * 12 + 4));
            if (plex != null)
            {
                *((int*)plex) = (*((int*)((nint)list + 12)));
                *((int*)((nint)list + 12)) = (int)plex;
            }
            else
            {
                ThrowHResult(EOutOfMemory);
            }
            uint remaining;
            int lastIndex;
            uint blockSize = (uint)(*((int*)((nint)list + 20)));
            // Nodes are 12 bytes and start after the 4-byte link, so the last node sits at block +
            // blockSize*12 - 8. Example: 10 nodes per block gives 124 bytes, with nodes at offsets
            // 4 through 112.
            node = (ATL.bg.CNode*)((nint)plex + (int)(blockSize * 12U) - 8);
            lastIndex = (int)blockSize - 1;
            if (lastIndex >= 0)
            {
                remaining = (uint)(lastIndex + 1);
                // Walking backward and pushing each node leaves the lowest-addressed node at the
                // head of the free list.
                do
                {
                    *((int*)node) = (*((int*)((nint)list + 16)));
                    *((int*)((nint)list + 16)) = (int)node;
                    node = (ATL.bg.CNode*)((nint)node - 12);
                    remaining = remaining - 1U;
                }
                while (remaining > 0U);
            }
        }
    }
    /// <summary>
    /// Frees the NetAPI buffer held at offset 4 when it is non-null; the field itself is not
    /// cleared.
    /// </summary>
    public static unsafe void DestroyServer(NTServer* server)
    {
        uint buffer = ((uint)(*((int*)((nint)server + 4))));
        if (buffer != 0U)
        {
            NetApiBufferFree((void*)buffer);
        }
    }
    /// <summary>
    /// Zeroes the stored handle after closing it, so a second call finds 0 and does nothing.
    /// </summary>
    public static unsafe void CloseRegKey(ATL.CRegKey* regKey)
    {
        uint key = ((uint)(*((int*)regKey)));
        if (key != 0U)
        {
            RegCloseKey((HKEY__*)key);
            *((int*)regKey) = 0;
        }
    }
    /// <summary>
    /// Returns 0 on success. A structured exception from InitializeCriticalSection is caught: the
    /// code StatusNoMemory maps to EOutOfMemory, the value ThrowOutOfMemory uses, and any other
    /// code maps to EFail.
    /// </summary>
    public static unsafe int InitCriticalSection(ATL.CComCriticalSection* section)
    {
        int result = 0;
        try
        {
            InitializeCriticalSection((_RTL_CRITICAL_SECTION*)section);
        }
        catch
        {
            if (StatusNoMemory != Marshal.GetExceptionCode())
                result = EFail;
            else
                result = EOutOfMemory;
        }
        return result;
    }
    /// <summary>
    /// The system error code is stored at offset 28 before rg and oa run on the object, so it is
    /// already set when they do; Method and Caller go only to oa.
    /// </summary>
    public static unsafe void InitSystemError(SystemError* error, ushort* Method, ushort* Caller, uint code)
    {
        *((int*)((nint)error + 28)) = (int)code;
        rg(error);
        oa(error, Method, Caller);
    }

}
