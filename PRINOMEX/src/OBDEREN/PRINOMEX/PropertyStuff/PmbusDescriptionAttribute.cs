/*
 * Attributes that decorate PMBus properties and enum values with display metadata: an enum display
 * name, a release status, text for true and false, and status colors for a boolean bit.
 * BooleanColorsAttribute either stores two explicit colors or holds a key into
 * PmbusConstants.ColorDefs.Lookup. In the second case it resolves the colors from the table on
 * every property read. The parameterless subclasses fix that key so they can be applied as plain
 * markers.
 */
using System;

namespace OBDEREN.PRINOMEX.PropertyStuff{
    public class EnumNameAttribute:System.Attribute{

        private string _EnumName;
        public string EnumName { get { return _EnumName; } }

        public EnumNameAttribute(string name){
            _EnumName = name;
        }
    }

    public class ReleaseStatusAttribute : System.Attribute{

        public eReleaseStatus ReleaseStatus { get { return _releaseStatus; } }
        private eReleaseStatus _releaseStatus = eReleaseStatus.Lab;

        public ReleaseStatusAttribute(eReleaseStatus status){
            _releaseStatus = status;
        }
    }
    
    /// <summary>
    /// Holds the two texts for a boolean value; choosing which one to show is left to whatever
    /// reads the attribute.
    /// </summary>
    public class BooleanDescriptionsAttribute:System.Attribute{

        private string mTrueDescription;
        private string mFalseDescription;

        public BooleanDescriptionsAttribute(string trueDescription,string falseDescription){
            mTrueDescription = trueDescription;
            mFalseDescription = falseDescription;
        }

        public string TrueDescription { get { return mTrueDescription; } }
        
        public string FalseDescription { get { return mFalseDescription; } }
    }


    
    /// <summary>
    /// A pair of colors for a boolean. Its constructor takes the false color first, the opposite
    /// order of BooleanColorsAttribute's explicit-colors constructor.
    /// </summary>
    public class BoolColorDef {
        PmbusConstants.ColorDefs.eStatusColor _falseColor;
        PmbusConstants.ColorDefs.eStatusColor _trueColor;
        
        public PmbusConstants.ColorDefs.eStatusColor FalseColor { get {return _falseColor; }}
        public PmbusConstants.ColorDefs.eStatusColor TrueColor { get { return _trueColor; } }


        public BoolColorDef(PmbusConstants.ColorDefs.eStatusColor falseColor, PmbusConstants.ColorDefs.eStatusColor trueColor) {
            _falseColor = falseColor;
            _trueColor = trueColor;
        }

    }


    
    public class BooleanColorsAttribute : System.Attribute{

        /// <summary>
        /// Key into ColorDefs.Lookup, meaningful only when _isEnumLookup is set; the
        /// explicit-colors constructor leaves it at its default value.
        /// </summary>
        PmbusConstants.ColorDefs.eColorDef _lookupEnum;

        private PmbusConstants.ColorDefs.eStatusColor _trueColor;
        public PmbusConstants.ColorDefs.eStatusColor TrueColor {
            get {
                // In lookup mode _trueColor is never assigned, so the color is fetched from the
                // table entry on each read, and every attribute sharing that key sees the same
                // entry.
                if( _isEnumLookup ) {
                    return PmbusConstants.ColorDefs.Lookup[_lookupEnum].TrueColor;
                }
                return _trueColor;
            }
        }

        private PmbusConstants.ColorDefs.eStatusColor _falseColor;
        public PmbusConstants.ColorDefs.eStatusColor FalseColor {
            get {
                if( _isEnumLookup ) {
                    return PmbusConstants.ColorDefs.Lookup[_lookupEnum].FalseColor;
                }
                return _falseColor;
            }

        }

        /// <summary>
        /// Selects the mode: false after the explicit-colors constructor and true after the key
        /// constructor. Nothing changes it afterwards.
        /// </summary>
        bool _isEnumLookup = false;

        /// <summary>
        /// Arguments are taken true color first, then false color.
        /// </summary>
        public BooleanColorsAttribute(PmbusConstants.ColorDefs.eStatusColor trueColor, PmbusConstants.ColorDefs.eStatusColor falseColor){
            _trueColor = trueColor;
            _falseColor = falseColor;

        }

        public BooleanColorsAttribute(PmbusConstants.ColorDefs.eColorDef colorEnum) {
            _lookupEnum = colorEnum;
            _isEnumLookup = true;
        }

    }

    /// <summary>
    /// Each subclass below only picks a ColorDefs key; for example, BooleanColorsBadWhenHi resolves
    /// both colors from the BitBadWhenHiColors entry.
    /// </summary>
    public class BooleanColorsSignalPadBit : BooleanColorsAttribute {
        public BooleanColorsSignalPadBit() :
            base(PmbusConstants.ColorDefs.eColorDef.BitSignalPadColors) { }
    }

    public class BooleanColorsBadWhenLo : BooleanColorsAttribute {
        public BooleanColorsBadWhenLo() : 
            base(PmbusConstants.ColorDefs.eColorDef.BitBadWhenLoColors) { }
    }

    public class BooleanColorsWarnWhenLo : BooleanColorsAttribute {
        public BooleanColorsWarnWhenLo() : 
            base(PmbusConstants.ColorDefs.eColorDef.BitWarnWhenLoColors) { }
    }

    public class BooleanColorsWarnWhenHi : BooleanColorsAttribute {
        public BooleanColorsWarnWhenHi() : 
            base(PmbusConstants.ColorDefs.eColorDef.BitWarnWhenHiColors) { }
    }

    public class BooleanColorsBadWhenHi : BooleanColorsAttribute {
        public BooleanColorsBadWhenHi() : 
            base(PmbusConstants.ColorDefs.eColorDef.BitBadWhenHiColors) { }
    }
    

	public class BooleanColorsNiceWhenHi : BooleanColorsAttribute {
        public BooleanColorsNiceWhenHi() : 
            base(PmbusConstants.ColorDefs.eColorDef.BitNiceWhenHiColors) { }
    }

    public class BooleanColorsInertBit : BooleanColorsAttribute {
        public BooleanColorsInertBit() :
            base(PmbusConstants.ColorDefs.eColorDef.BooleanColorsInertBit) { }
    }

}//end namespace
