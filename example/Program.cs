/*
 * Example: each argument is a domain name, or login=Display Name for a directory user. Wraps each
 * one in an MgdNTDomain or an MgdDirectory.User and prints what comes back.
 */
using System;
using Nordanix.NetworkServices;

namespace Nordanix.NetworkServices.Example
{
    class Program
    {
        static void Main(string[] args)
        {
            foreach (string arg in args)
            {
                int eq = arg.IndexOf('=');
                if (eq < 0)
                {
                    MgdNTDomain domain = new MgdNTDomain(arg);
                    Console.WriteLine("domain: " + domain.GetName());
                }
                else
                {
                    MgdDirectory.User user = new MgdDirectory.User(arg.Substring(0, eq), arg.Substring(eq + 1));
                    Console.WriteLine("user: " + user.login + " (" + user.name + ")");
                }
            }
        }
    }
}
