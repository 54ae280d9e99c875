/*
 * Holds a nested User type that pairs a login with a display name.
 */
namespace Nordanix.NetworkServices
{
    public class MgdDirectory
    {
        public MgdDirectory()
        { }

		public class User {
			public User(string login, string name) {
				this.login = login;
				this.name = name;
			}
			public string login;
			public string name;
		}
    }
}
