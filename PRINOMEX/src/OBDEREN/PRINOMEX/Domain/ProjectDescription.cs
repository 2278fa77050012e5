/*
 * Holds a project's name and user description as a mutable pair behind IProjectDescription, marked
 * serializable so both fields travel with the object.
 */
using System;

namespace OBDEREN.PRINOMEX.Domain
{
    [Serializable]
    public class ProjectDescription : IProjectDescription
    {
        private string mName;
        private string mUserDescription;

        /// <summary>
        /// Chains to the two-argument constructor, giving a fixed default name and an empty
        /// description rather than null.
        /// </summary>
        public ProjectDescription()
            : this("My PmbusProject", String.Empty)
        { }

        public ProjectDescription(string name, string userDescription)
        {
            mName = name;
            mUserDescription = userDescription;
        }

        public string Name
        {
            get
            {
                return mName;

            }
            set
            {
                mName = value;
            }
        }

        public string UserDescription
        {
            get
            {
                return mUserDescription;
            }
            set
            {
                mUserDescription = value;
            }
        }
    }
}
