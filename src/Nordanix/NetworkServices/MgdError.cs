/*
 * Empty class with only a default constructor and no state.
 */
namespace Nordanix.NetworkServices
{
    class MgdError
    {
        public MgdError()
        {
        }
    }
}
