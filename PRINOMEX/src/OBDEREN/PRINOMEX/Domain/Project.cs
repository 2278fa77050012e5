/*
 * Holds one PMBus project's physical chips, description, location, definition and configuration
 * state, along with a lock object for code that synchronizes on the project. The configuration
 * state is always assigned through its property, including in the constructor, and that setter
 * links the state back to this project. The project re-raises the physical chips' responded-status
 * event as its own SystemRespondedStateChanged. Neither the lock nor the event's subscribers are
 * serialized, and the lock is recreated after deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace OBDEREN.PRINOMEX.Domain
{
    /// <summary>
    /// A PMBus project: the chips present, their description, file location, definition and
    /// register configuration. The configuration state is told which project it belongs to.
    /// </summary>
    [Serializable]
    public class Project : IPmbusProject
    {
        [NonSerialized]
        private object mProjectLock = new object();
        private IPmbusPhysicalChips mPhysicalChips;
        private IProjectDescription mDescription;
        private IProjectLocation mLocation;
        private IProjectDefinition mDefinition;
        private IProjectConfigState mConfigState;

        public Project(IPmbusPhysicalChips chips, IProjectDescription description, IProjectLocation location, IProjectDefinition definition, IProjectConfigState configState)
        {
            mPhysicalChips = chips;
            mDescription = description;
            mLocation = location;
            mDefinition = definition;
            // This goes through the property, not the field, so the state's PmbusProject is set to
            // this project.
            ConfigState = configState;
            // Subscribing here dereferences chips, so a null chips argument throws
            // NullReferenceException.
            mPhysicalChips.SystemRespondedStatusChange += physicalChips_SystemRespondedStatusChange;
        }

        [OnDeserialized]
        private void onDeserialized(StreamingContext context)
        {
            // Field initializers do not run during deserialization, so without this line
            // ProjectLock would return null.
            mProjectLock = new object();
        }

        void physicalChips_SystemRespondedStatusChange(object sender, EventArgs e)
        {
            // The sender is passed on, so subscribers see which chip changed.
            if (SystemRespondedStateChanged != null)
                SystemRespondedStateChanged(sender, e);
        }

        public object ProjectLock { get { return mProjectLock; } }

        public IProjectDescription Description { get { return mDescription; } set { mDescription = value; } }

        public IProjectLocation Location { get { return mLocation; } set { mLocation = value; } }

        public IProjectDefinition Definition { get { return mDefinition; } set { mDefinition = value; } }

        public IProjectConfigState ConfigState
        {
            get { return mConfigState; }
            set
            {
                mConfigState = value;
                // A null state is stored without any back-link.
                if (mConfigState != null)
                    mConfigState.PmbusProject = this;
            }
        }

        public IPmbusPhysicalChips PhysicalChips { get { return mPhysicalChips; } }

        /// <summary>
        /// The field: target puts NonSerialized on the event's backing delegate, so handlers are
        /// not serialized and the event has no subscribers after deserialization.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler SystemRespondedStateChanged;
    }
}
