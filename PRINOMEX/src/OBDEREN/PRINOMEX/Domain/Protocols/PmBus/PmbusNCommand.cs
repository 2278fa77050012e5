/*
 * Declares attributes that tag PMBus command definitions: a power-on default word, marker
 * attributes for kinds of command, the first revision of a part on which a command exists, and
 * per-manufacturer descriptions. MfrAndRev is a value key that pairs a manufacturer type with
 * optional revision data. Its equality and hashing are built from both parts so it can key hash
 * tables.
 */
using System;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// This attribute is used to describe the common, expected default value of a command
    /// and is stored in a command bag -- these defaults MUST MATCH the Power-On-Reset
    /// device default, otherwise the GUI might not work correctly without doing an 
    /// "Initialize from Part" first.
    /// </summary>
    [Serializable]
    public class PmbusDefaultValueAttribute:System.Attribute{
        /// <summary>
        /// A raw 16-bit word, so a default ranges from 0 to 65535 whatever the command's data
        /// format.
        /// </summary>
        private UInt16 _defaultValue;

        public UInt16 DefaultValue { get { return _defaultValue; } }

        public PmbusDefaultValueAttribute(UInt16 defaultValue) {
            _defaultValue = defaultValue;
        }
    }
    
    /// <summary>
    /// Common base for the marker and revision attributes below, so a reflection lookup for
    /// PmbusAttribute also matches every one of its subclasses.
    /// </summary>
    [System.Serializable]
    public class PmbusAttribute : System.Attribute
    {
        
        public PmbusAttribute():base(){}
    }

    [System.Serializable]
    public class PmBusMomentaryAttribute : PmbusAttribute
    {
        public PmBusMomentaryAttribute():base(){}
    }

    [System.Serializable]
    public class PmBusUserCommandAttribute : PmbusAttribute
    {
        public PmBusUserCommandAttribute():base(){}
    }    

    [System.Serializable]
    public class PmBusNoRealCommandAttribute : PmbusAttribute
    {
        public PmBusNoRealCommandAttribute():base() { }
    }

    [System.Serializable]
    public class PmBusHiddenStatusAttribute : PmbusAttribute
    {
        public PmBusHiddenStatusAttribute() : base() { }

    }

    public class MfrAndRev {
        
        private eMfrType _mfrType;
        public eMfrType MfrType { get { return _mfrType; } }

        private object _revData;
        public object RevData { get { return _revData; } }

        public MfrAndRev(eMfrType mfrType, object revData) {
            _mfrType = mfrType;
            _revData = revData;
        }

        /// <summary>
        /// With no revision data the hash is the manufacturer type's alone; otherwise the two
        /// hashes are XORed. This stays consistent with Equals, which requires both parts to match.
        /// </summary>
        public override int GetHashCode() {
            if( _revData == null)
                return _mfrType.GetHashCode();

            return _mfrType.GetHashCode() ^ _revData.GetHashCode();
        }

        public override bool Equals(object obj) {
            if( !(obj is MfrAndRev) )
                return false;

            MfrAndRev o = obj as MfrAndRev;
            // Two null revisions compare equal, while a null on only one side is unequal. Because
            // the type test uses is, a subclass instance can also compare equal.
            return o._mfrType.Equals(_mfrType) && ((_revData == null) ? o._revData == null : _revData.Equals(o.RevData));
        }
    }

    
    [System.Serializable]
    public class PmbusMfrObderen2978AvailableAtRevAttribute : PmbusAttribute {
        private eObderen2978Rev _availableOnOrAfterRev;

        public eObderen2978Rev AvailableOnOrAfterRev { get { return _availableOnOrAfterRev; } }

        /// <summary>
        /// Only stores the revision; comparing it against a chip's actual revision is left to
        /// whatever reads the attribute.
        /// </summary>
        public PmbusMfrObderen2978AvailableAtRevAttribute(eObderen2978Rev availableOnOrAfterRev):base() {
            _availableOnOrAfterRev =  availableOnOrAfterRev;
        }
    }
    
    [System.Serializable]
    public class PmbusMfrObderen3880AvailableAtRevAttribute : PmbusAttribute
    {
        private readonly eObderen3880Rev _availableOnOrAfterRev;

        public eObderen3880Rev AvailableOnOrAfterRev { get { return _availableOnOrAfterRev; } }

        public PmbusMfrObderen3880AvailableAtRevAttribute(eObderen3880Rev availableOnOrAfterRev
            )
            : base()
        {
            _availableOnOrAfterRev = availableOnOrAfterRev;
        }
    }

    /// <summary>
    /// AllowMultiple lets one field carry one description per manufacturer type. The other
    /// attributes here set no AttributeUsage, so they take the defaults of any target and one
    /// instance per element.
    /// </summary>
    [System.Serializable]
    [System.AttributeUsage(System.AttributeTargets.Field, AllowMultiple = true)]
    public class MfrDescriptionAttribute : System.Attribute {
        private eMfrType _mfrType;
        private string _description;

        public eMfrType MfrType { get { return _mfrType; } }

        public string Description { get { return _description; } }

        public MfrDescriptionAttribute(eMfrType mfrType, string description)
            : base() {
            _mfrType = mfrType;
            _description = description;
        }
    }
}
