using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security.Permissions;

namespace Hyper.ComponentModel
{
    /// <summary>
    /// Provides a cached <see cref="HyperTypeDescriptor"/> for each type it is asked to describe.
    /// </summary>
    public sealed class HyperTypeDescriptionProvider : TypeDescriptionProvider
    {
        /// <summary>
        /// Shared by every provider instance and every type; all access is under a lock on this
        /// dictionary.
        /// </summary>
        static readonly Dictionary<Type, ICustomTypeDescriptor> descriptors = new Dictionary<Type, ICustomTypeDescriptor>();
        /// <summary>
        /// Register a type so that its descriptor is supplied by this provider
        /// </summary>
        public static void Add(Type type)
        {
            // The current provider becomes the parent, so anything BuildDescriptor cannot handle
            // falls back to it.
            TypeDescriptionProvider prevProvider = TypeDescriptor.GetProvider(type);
            TypeDescriptor.AddProvider(new HyperTypeDescriptionProvider(prevProvider), type);
        }
        /// <summary>
        /// Create a new HyperTypeDescriptorProvider for <see cref="object"/>
        /// </summary>
        public HyperTypeDescriptionProvider() : this(typeof(object)) { }
        /// <summary>
        /// Create a new HyperTypeDescriptorProvider for a <paramref name="type"/>
        /// </summary>
        public HyperTypeDescriptionProvider(Type type) : this(TypeDescriptor.GetProvider(type)) { }
        /// <summary>
        /// Create a new HyperTypeDescriptorProvider
        /// </summary>
        public HyperTypeDescriptionProvider(TypeDescriptionProvider parent) : base(parent) { }

        /// <summary>
        /// Remove the cached HyperDescriptor for a type
        /// </summary>
        /// <param name="type"></param>
        public static void Clear(Type type)
        {
            lock (descriptors) descriptors.Remove(type);
        }
        /// <summary>
        /// Remove all cached HyperDescriptors.
        /// </summary>
        public static void Clear()
        {
            lock (descriptors) descriptors.Clear();
        }
        /// <summary>
        /// Gets an implementation of <see cref="ICustomTypeDescriptor"/> to provide
        /// metadata for a specified type.
        /// </summary>
        /// <param name="objectType">
        /// The type of object for which to retrieve the type descriptor.
        /// </param>
        /// <param name="instance">
        /// An instance of the type. Can be null if no instance was passed to the 
        /// <see cref="TypeDescriptor"/>.
        /// </param>
        /// <returns>
        /// An <see cref="ICustomTypeDescriptor"/> that can provide metadata for the type.
        /// </returns>
        public sealed override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
        {
            ICustomTypeDescriptor descriptor;
            lock (descriptors)
            {
                // Lookup and build both happen inside the lock, so each type is built at most once
                // unless its entry is cleared.
                if (!descriptors.TryGetValue(objectType, out descriptor))
                {
                    try
                    {
                        descriptor = BuildDescriptor(objectType);
                    }
                    catch // anything attempting to be clever must have a fall-back...
                    {
                        // A failed build is not cached, so the next request for this type tries to
                        // build it again.
                        return base.GetTypeDescriptor(objectType, instance);
                    }
                }
                return descriptor;
            }
        }
        [ReflectionPermission(SecurityAction.Assert, Flags = ReflectionPermissionFlag.AllFlags)]
        private ICustomTypeDescriptor BuildDescriptor(Type objectType)
        {
            ICustomTypeDescriptor descriptor = base.GetTypeDescriptor(objectType, null);
            // The plain descriptor is cached before wrapping, so a nested request for the same
            // type during construction gets it instead of recursing.
            descriptors.Add(objectType, descriptor); // tell it I'm working on it...

            try
            {   // replace with the hyper descriptor
                descriptor = new HyperTypeDescriptor(descriptor);
                // The wrapped descriptor replaces the placeholder only once construction succeeds.
                descriptors[objectType] = descriptor;
                return descriptor;
            }
            catch // remove it if it fails
            {
                // The placeholder is dropped on failure so the type is not left half-registered.
                descriptors.Remove(objectType);
                throw;
            }
        }
    }
}
