/*
 * Saves a project by binary-serializing its whole object graph to the file at the project's
 * location, and loads one back from such a file. Loading does not return the deserialized object.
 * It reads the chips, definition, description and saved field values from that snapshot. It then
 * builds a fresh project through the supplied factory and copies the matching values into it. A
 * nested binder checks every type named in the file during deserialization and refuses those
 * outside a fixed set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using OBDEREN.PRINOMEX.Domain;


namespace OBDEREN.PRINOMEX.Persistance
{
    public class FileProjectPersister:IProjectPersist
    {
        #region IProjectPersist Members

        /// <summary>
        /// FileMode.Create truncates any existing file at the URL, so the saved graph replaces the
        /// old contents entirely.
        /// </summary>
        public void SaveProject(OBDEREN.PRINOMEX.Domain.IPmbusProject proj)
        {
            using (FileStream fs = new FileStream(proj.Location.URL, FileMode.Create))
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(fs, proj);
            } //file exits here
        }

        /// <summary>
        /// The caller gets the factory-built project. Its config state comes from the factory, and
        /// the file only supplies values for pages and fields that the new state already has.
        /// </summary>
        public OBDEREN.PRINOMEX.Domain.IPmbusProject LoadProject(IProjectLocation location, IProjectFactory factory)
        { 
            using (FileStream fs = new FileStream(location.URL, FileMode.Open, FileAccess.Read))
            {
                BinaryFormatter formatter = new BinaryFormatter();
                // The binder has to be set before Deserialize runs so that each type name in the
                // stream passes through it.
                formatter.Binder = new ProjectTypesBinder();

                IPmbusProject proj = formatter.Deserialize(fs) as IPmbusProject;
                // Make copy of target to smarten up cross-refs:
                Dictionary<global::PRINOMEX.PropertyStuff.IPageRef, Dictionary<string, Domain.Protocols.PmBus.FieldValuePair>> fvAllChips = proj.ConfigState.AllFieldValues;

                List<Domain.Protocols.PmBus.IChip> chips = new List<Domain.Protocols.PmBus.IChip>();
                chips.AddRange(proj.PhysicalChips.Chips);
                // The factory's config state holds the page keys and fields the restore loop below
                // matches against.
                IPmbusProject newproj = factory.CreateNew(chips);
                newproj.Location = location;
                newproj.Definition = proj.Definition;
                newproj.Description = proj.Description;

                // Transfer saved values into new project:   
                // For all chips with the same constructon...
                foreach (global::PRINOMEX.PropertyStuff.IPageRef pageRef in fvAllChips.Keys)
                {
                    // Pages stored in the file but unknown to the new project are skipped.
                    if (newproj.ConfigState.AllFieldValues.ContainsKey(pageRef))
                    {
                        Dictionary<string, Domain.Protocols.PmBus.FieldValuePair> newDict = newproj.ConfigState.AllFieldValues[pageRef];
                        foreach (Domain.Protocols.PmBus.FieldValuePair fvpLoaded in fvAllChips[pageRef].Values)
                        {
                            Domain.Protocols.PmBus.FieldValuePair fvpNew;
                            // Fields are matched by name. A name that is missing from the new
                            // page, or maps to null, is passed over.
                            if (newDict.TryGetValue(fvpLoaded.FieldInformation.Name, out fvpNew) && fvpNew != null)
                            {
                                // Momentary fields keep the value the factory gave them.
                                if (fvpNew.IsMomentary == false)  // restore only replaces existing values, does not add new ones
                                    fvpNew.CurrentValue.CopyFrom(fvpLoaded.CurrentValue);
                            }
                        }
                    }
                }

                return newproj;
            } //file exits here
        }

        #endregion

        /// <summary>
        /// Admits only the types a saved project is made of: this program's own, plain values, and
        /// the generic lists and dictionaries holding them. A file naming any other type is refused
        /// before that type is built.
        /// </summary>
        class ProjectTypesBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Type.GetType returns null when the assembly-qualified name cannot be resolved,
                // and that case is refused the same way as a disallowed type.
                Type type = Type.GetType(typeName + ", " + assemblyName);
                if (type == null || !isProjectType(type))
                    throw new SerializationException("A project file may not hold the type " + typeName);
                return type;
            }

            static bool isProjectType(Type type)
            {
                // An array is judged by its element type, so int[] passes because int is
                // primitive.
                if (type.IsArray)
                    return isProjectType(type.GetElementType());
                // A closed generic passes only if its definition and every argument pass.
                // List<string> passes, since List<> is admitted from the core library and string
                // is a plain value.
                if (type.IsGenericType && !type.IsGenericTypeDefinition)
                    return isProjectType(type.GetGenericTypeDefinition()) && type.GetGenericArguments().All(isProjectType);
                if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(Guid) || type == typeof(DateTime))
                    return true;
                // From the core library only these generic definitions and the equality comparers,
                // matched by name, are allowed.
                if (type.Assembly == typeof(object).Assembly)
                    return type == typeof(List<>) || type == typeof(Dictionary<,>) || type == typeof(KeyValuePair<,>) || type.Name.EndsWith("EqualityComparer`1");
                string assembly = type.Assembly.GetName().Name;
                // Any other type is accepted or refused by the simple name of its assembly.
                return assembly == "PRINOMEX" || assembly.StartsWith("Linear.Common");
            }
        }
    }
}
