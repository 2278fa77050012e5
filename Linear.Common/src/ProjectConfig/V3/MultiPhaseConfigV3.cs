using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;

namespace Linear.Common.ProjectConfig.V3
{
    /// <summary>
    /// Holds the multiphase section of a project file. Rail groups and chip configs are kept as
    /// arrays, and each is written under its own list element.
    /// </summary>
    [Serializable()]
    public class MultiPhaseConfigV3
    {
        private MultiphaseChipConfigV3[] _chipConfigsV3;
        private MultiphaseRailGroupV3Config[] _railGroupsV3Config;

        /// <summary>
        /// The multiphase chip configurations.
        /// </summary>
        public MultiphaseChipConfigV3[] ChipConfigsV3
        {
            get { return _chipConfigsV3; }
        }

        /// <summary>
        /// The phase group configurations.
        /// </summary>
        public MultiphaseRailGroupV3Config[] RailGroupsV3Config
        {
            get { return _railGroupsV3Config; }
        }

        /// <summary>
        /// Create a new <see cref="MultiPhaseConfigV3"/>
        /// </summary>
        /// <param name="railGroups">The list of phase groups.</param>
        /// <param name="chipConfigs">The list of detected chips.</param>
        /// <returns></returns>
        public static MultiPhaseConfigV3 Create(List<MultiphaseRailGroupV3Config> railGroups, List<MultiphaseChipConfigV3> chipConfigs)
        {
            var toReturn = new MultiPhaseConfigV3();
            // ToArray copies, so later changes to the caller's lists do not reach this object. A
            // null list throws here.
            toReturn._chipConfigsV3 = chipConfigs.ToArray();
            toReturn._railGroupsV3Config = railGroups.ToArray();
            return toReturn;
        }

        /// <summary>
        /// Creates a new <see cref="MultiPhaseConfigV3"/> from an <see cref="T:System.Xml.XPath.XPathNavigator"/>
        /// </summary>
        /// <param name="xnav">The <see cref="T:System.Xml.XPath.XPathNavigator"/> containing the see <see cref="MultiPhaseConfigV3"/> serialized XML data.</param>
        /// <returns></returns>
        public static MultiPhaseConfigV3 CreateFromXml(XPathNavigator xnav)
        {
            var toReturn = new MultiPhaseConfigV3();

            List<MultiphaseRailGroupV3Config> railGroups = new List<MultiphaseRailGroupV3Config>();
            List<MultiphaseChipConfigV3> chipConfigs = new List<MultiphaseChipConfigV3>();

            xnav.MoveToRoot();
            // The selections are absolute paths from the ProjectConfig root, so chip configs are
            // read even when no rail group exists.
            var selections = xnav.Select(Tags.MultiPhase.XPath.SelectRailGroups);

            while (selections.MoveNext())
            {
                var node = selections.Current;
                var railGroup = MultiphaseRailGroupV3Config.CreateFromXml(node);
                railGroups.Add(railGroup);
            }

            xnav.MoveToRoot();
            selections = xnav.Select(Tags.MultiPhase.XPath.SelectChipConfigs);

            while (selections.MoveNext())
            {
                var node = selections.Current;
                var chipConfig = MultiphaseChipConfigV3.CreateFromXml(node);
                chipConfigs.Add(chipConfig);
            }

            // A file with no rail group yields null, even if chip configs were found.
            // ProjectConfig treats null as "no multiphase config".
            if (railGroups.Count == 0) return null;

            toReturn._chipConfigsV3 = chipConfigs.ToArray();
            toReturn._railGroupsV3Config = railGroups.ToArray();

            return toReturn;
        }

        /// <summary>
        /// Serializes <see cref="MultiPhaseConfigV3"/> object to an <see cref="T:System.Xml.XmlWriter"/>
        /// </summary>
        /// <param name="writer">A class inherited from the <see cref="T:System.Xml.XmlWriter"/> class.</param>
        public void WriteToXml(XmlWriter writer)
        {
            // These element names must match Tags.MultiPhase.XPath, or CreateFromXml will not find
            // what was written. A null array throws in the loops below.
            writer.WriteStartElement("multiPhaseConfig");

            writer.WriteStartElement("railGroups");
            foreach (var rail in this._railGroupsV3Config)
            {
                rail.WriteXml(writer);
            }
            writer.WriteEndElement();

            writer.WriteStartElement("chipConfigs");
            foreach (var chip in this._chipConfigsV3)
            {
                chip.WriteXml(writer);
            }
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

    }
}
