/*
 * Stores a display name passed at construction and exposes it read-only through DisplayName.
 */
using System;

namespace OBDEREN.PRINOMEX.PropertyStuff
{
    /// <summary>
    /// No AttributeUsage is declared, so the defaults apply and only one may be applied per target.
    /// </summary>
    public class MfrDisplayNameAttribute : Attribute
    {
        private string _displayName;
        public MfrDisplayNameAttribute(string displayName)
        {
            _displayName = displayName;
        }
        public string DisplayName
        {
            get
            {
                return _displayName;
            }
        }
    }
}
