/*
 * Supplies an attribute that can be placed on classes to flag them as simulated devices and to
 * carry a Type chosen where the attribute is applied. The constructor is the only place state is
 * set, so every instance reports Simulated as true and keeps the Type it was given; nothing in the
 * class changes either value afterwards.
 */
using System;
using System.ComponentModel;

namespace Linear.Common.Attributes
{
    class Attributes
    {
    }

    /// <summary>
    /// Restricted to class declarations; with AllowMultiple left at its default of false, a class
    /// can carry this attribute at most once.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class SimulatedDeviceAtribute : Attribute, ICustomTypeDescriptor
    {
        bool mSimulated;
        /// <summary>
        /// Holds the constructor argument as given; no null check is made, so null is stored as is.
        /// </summary>
        System.Type mTargetType;

        public SimulatedDeviceAtribute(System.Type t)
        {
            mSimulated = true;
            mTargetType = t;
            mUpdateChildren();
        }

        private void mUpdateChildren()
        {
        }

        /// <summary>
        /// Virtual, so a subclass may override it; the base getter returns the field that the
        /// constructor always sets to true.
        /// </summary>
        public virtual bool Simulated
        {
            get { return mSimulated; }
        }

        #region ICustomTypeDescriptor Members

        public AttributeCollection GetAttributes()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public string GetClassName()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public string GetComponentName()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public TypeConverter GetConverter()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public EventDescriptor GetDefaultEvent()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public object GetEditor(Type editorBaseType)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public EventDescriptorCollection GetEvents()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public PropertyDescriptorCollection GetProperties()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion
    }
}
