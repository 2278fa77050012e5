/*
 * Custom attribute carrying a single description string, exposed read-only through Description.
 */
using System;
using OBDEREN.PRINOMEX.Domain;

namespace OBDEREN.PRINOMEX.PropertyStuff
{
    public class FalseDescriptionAttribute : Attribute
    {
        private string mDescription;

        #region Constructors

        /// <summary>
        /// Private, so only code inside this class can create an instance; the text is stored
        /// unchanged.
        /// </summary>
        private FalseDescriptionAttribute(string description)
        {
            mDescription = description;
        }
        #endregion Constructors
        
        #region Public Properties
        public string Description
        {
            get { return mDescription; }
        }
        #endregion Public Properties

    }
}
