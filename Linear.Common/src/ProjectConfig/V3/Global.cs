/*
 * Maps project-configuration XML to objects and back. GlobalConfig and PageConfig each gather the
 * Reg elements under the reader's current element into a RegValue array, and write them out again
 * inside a Global or Page element. RegValue holds one register entry: a command byte, a 16-bit
 * value and a data length. RegValue reads only attributes and leaves the reader where it is, so
 * the containers' sibling walk moves through the Reg list. PageConfig also records whether its
 * page number came from the XML.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace Linear.Common.ProjectConfig.V3
{
    /// <summary>
    /// One register entry. CmdId and Value are stored as hex text, and DataLen as decimal text.
    /// </summary>
    [Serializable()]
    public class RegValue : IXmlSerializable
    {
        private byte _cmdId;
        private ushort _value;
        private byte _dataLen;

        public byte CmdId
        {
            get { return _cmdId; }
            set { _cmdId = value; }
        }

        public ushort Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public byte DataLen
        {
            get { return _dataLen; }
            set { _dataLen = value; }
        }

        /// <summary>
        /// Returns null, the usual IXmlSerializable result when no schema is supplied.
        /// </summary>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // Convert.ToByte with base 16 accepts a leading "0x" and throws on null, so a Reg
            // element needs both attributes. A missing len gives DataLen 0.
            _cmdId = System.Convert.ToByte(reader.GetAttribute("cmd"), 16);
            _value = System.Convert.ToUInt16(reader.GetAttribute("hex"), 16);
            // len is parsed as decimal, which matches how WriteXml writes it.
            _dataLen = System.Convert.ToByte(reader.GetAttribute("len"));
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Reg");
            writer.WriteAttributeString("cmd", String.Format(@"0x{0:X2}", _cmdId));
            // The hex width follows DataLen. Value 0x5 is written as 0x05 when DataLen is 1, and
            // as 0x0005 for any other length, including 0. X2 is only a minimum width, so a larger
            // value still prints all its digits.
            if (_dataLen == 1)
            {
                writer.WriteAttributeString("hex", String.Format(@"0x{0:X2}", _value));
            }
            else
            {
                writer.WriteAttributeString("hex", String.Format(@"0x{0:X4}", _value));
            }
            writer.WriteAttributeString("len", string.Format("{0}", _dataLen));
            writer.WriteEndElement();
        }
    }


    public class PageConfig
    {
        private string _pageName;
        private int _pageNum;

        /// <summary>
        /// Set by ReadXml, and true only when the num attribute was present and not empty.
        /// </summary>
        public bool _pageNumDefinedInXml = false;
        public bool PageNumDefined
        {
            get { return _pageNumDefinedInXml; }
        }
        private RegValue[] _regValues;

        public RegValue[] RegValues
        {
            get { return _regValues; }
            set { _regValues = value; }
        }

        public string PageName
        {
            get { return _pageName; }
            set { _pageName = value; }
        }

        public int PageNum
        {
            get { return _pageNum; }
            set { _pageNum = value; }
        }

        public void ReadXml(XmlReader reader)
        {
            _pageName = reader.GetAttribute("name");
            string pageNumStr = reader.GetAttribute("num");
            // When num is absent, _pageNum keeps its previous value (0 on a new object), and
            // PageNumDefined tells callers the number did not come from the file.
            _pageNumDefinedInXml = !(String.IsNullOrEmpty(pageNumStr));
            if (_pageNumDefinedInXml)
            {
                // int.Parse throws when num is present but not a decimal integer.
                _pageNum = int.Parse(pageNumStr);
            }


            var regValues = new List<RegValue>();

            // ReadToDescendant finds the first Reg anywhere below the Page element.
            // ReadToNextSibling then visits only Reg elements at that same depth. With no Reg
            // child the array is empty.
            if (reader.ReadToDescendant("Reg"))
            {
                do
                {
                    var newTag = new RegValue();
                    newTag.ReadXml(reader);
                    regValues.Add(newTag);
                } while (reader.ReadToNextSibling("Reg"));              
            }
            _regValues = regValues.ToArray();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Page");
            writer.WriteAttributeString("name", _pageName);
            // num is always written, even when PageNumDefined is false, so a page read without a
            // number gets one on write.
            writer.WriteAttributeString("num", _pageNum.ToString());

            // RegValues must have been set, by ReadXml or the setter, before this runs.
            foreach (var val in _regValues)
            {
                val.WriteXml(writer);
            }


            writer.WriteEndElement();

        }
    }

    public class GlobalConfig
    {
        /// <summary>
        /// Starts empty, so WriteXml can emit an empty Global element before any read.
        /// </summary>
        private RegValue[] _regValues = new RegValue[0];

        public RegValue[] RegValues
        {
            get { return _regValues; }
            set { _regValues = value; }
        }

        /// <summary>
        /// Walks the Reg elements the same way as PageConfig.ReadXml. The previous array is
        /// replaced, not appended to.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            var regValues = new List<RegValue>();

            if (reader.ReadToDescendant("Reg"))
            {
                do
                {
                    var newTag = new RegValue();
                    newTag.ReadXml(reader);
                    regValues.Add(newTag);
                } while (reader.ReadToNextSibling("Reg"));
            }
            _regValues = regValues.ToArray();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Global");

            foreach (var val in _regValues)
            {
                val.WriteXml(writer);
            }

            writer.WriteEndElement();
        }
    }
}
