/*
 * The native domain object that MgdNTDomain allocates in an 8-byte block. Its first word holds the
 * domain's own unmanaged copy of the name, so the caller may free the name it passed in.
 */
using System;
using System.Runtime.InteropServices;

public unsafe struct NTDomain
{
    public ushort* name;

    public NTDomain* Initialize(ushort* name)
    {
        this.name = (ushort*)Marshal.StringToHGlobalAuto(Marshal.PtrToStringAuto(new IntPtr(name))).ToPointer();
        fixed (NTDomain* self = &this)
        {
            return self;
        }
    }
}
