/*
 * Tests of the domain wrapper and of the unmanaged string helpers, through subclasses that reach
 * the protected members.
 */
using System;
using System.Runtime.InteropServices;
using Nordanix.NetworkServices;
using Xunit;

namespace Nordanix.NetworkServices.Tests
{
    /// <summary>
    /// Checks that the domain wrapper keeps its managed name, that the native object still holds a
    /// readable name after the constructor frees the string it passed in, and that text survives a
    /// trip through unmanaged memory. Nested subclasses reach the protected pointer and helpers.
    /// </summary>
    public class NetworkServicesTests
    {
        class Domain : MgdNTDomain
        {
            public Domain(string name) : base(name)
            { }

            public unsafe string NativeName()
            {
                // Reads the native object's first word as its name pointer, so ntDomain must be
                // non-null here.
                return Marshal.PtrToStringAuto(new IntPtr(*(ushort**)ntDomain));
            }
        }

        class Group : MgdNTGroup
        {
            public unsafe string RoundTrip(string s)
            {
                ushort* p = GetUnmanagedString(s);
                string back = Marshal.PtrToStringAuto(new IntPtr(p));
                // Freeing is only allowed here because PtrToStringAuto has already copied the text
                // into a managed string.
                FreeString(p);
                return back;
            }
        }

        [Fact]
        public void DomainKeepsItsNameAndItsOwnNativeCopy()
        {
            Domain domain = new Domain("CORP");
            Assert.Equal("CORP", domain.GetName());
            Assert.Equal("CORP", domain.NativeName());
        }

        [Fact]
        public void GroupCopiesStringToUnmanagedMemory()
        {
            Assert.Equal("Domain Admins", new Group().RoundTrip("Domain Admins"));
        }
    }
}
