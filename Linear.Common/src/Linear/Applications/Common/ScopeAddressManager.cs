/*
 * Reads and writes the scope's IP address as a string in the current user's registry, and falls
 * back to a fixed default when none is saved.
 */
using Microsoft.Win32;
using System.Net;

namespace Linear.Applications.Common
{
    public class ScopeAddressManager
    {
        readonly string defaultAddress = "10.185.10.48";

        public ScopeAddressManager()
        {
        }
        public IPAddress ScopeAddress
        {
            get
            {
                // CreateSubKey opens the key, or creates it if it is missing, so the getter also
                // works on first use.
                var swKey = Registry.CurrentUser.CreateSubKey("PMBUS GUI");

                var address = (string)swKey.GetValue("ScopeIPAddress", defaultAddress);
                // Parse throws if the stored string is not a valid address.
                return IPAddress.Parse(address);
            }

            set
            {
                var swKey = Registry.CurrentUser.CreateSubKey("PMBUS GUI");
                swKey.SetValue("ScopeIPAddress", value.ToString());
            }
        }
    }
}
