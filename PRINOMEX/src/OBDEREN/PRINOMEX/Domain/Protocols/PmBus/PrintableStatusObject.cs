/*
 * Wraps a status object under a display name. Fault, warning, channel and byte-count queries pass
 * straight through to the wrapped object, while text output gets the name as a prefix. Calls that
 * take a parent hand this wrapper to the wrapped object instead of the parent they were given.
 * High-resolution checks look up a channel mask from the name.
 */
using System;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public class PrintableStatusObject : IPrintableStatusObject, IStatusObject
    {
        private IStatusObject _statusObject;
        private string _name;

        public PrintableStatusObject(string name, IStatusObject o)
        {
            _statusObject = o;
            _name = name;
        }

        public bool AnyFaults { get { return _statusObject.AnyFaults; } }
        public bool AnyWarns { get { return _statusObject.AnyWarns; } }

        public string Name { get { return _name; } }

        /// <summary>
        /// A non-channel object is never high-resolution. A channel is high-resolution when the
        /// mask for its name shares at least one bit with the given mask.
        /// </summary>
        public bool IsHiRes(e8ChannelBitMask mask)
        {
            if (!IsChannel) return false;
            return iAmInMask(mask);
        }

        private bool iAmInMask(e8ChannelBitMask mask)
        {
            var m = FaultLogReadLoopObderen2978.StatusNames.NameToChanMask(this._name);
            // For example, if the name maps to bit 2 and the given mask has bits 2 and 3, the AND
            // is nonzero and the result is true. Only the bits that survive the cast to UInt16 are
            // tested.
            return (((UInt16)(m & mask)) != 0);
        }

        public virtual bool IsChannel { get { return _statusObject.IsChannel; } }

        /// <summary>
        /// The parent argument is ignored and this wrapper is passed in its place.
        /// </summary>
        public string PositionLastName(IPrintableStatusObject parent)
        {
            return _statusObject.PositionLastName(this);
        }

        public int NumBytes
        {
            get { return _statusObject.NumBytes; }
        }

        public string ToStringValid(bool isHiRes, int itemStartValidIndex, int itemLastValidIndex)
        {
            return this.ToString(isHiRes, itemStartValidIndex, itemLastValidIndex);
        }

        public void PrintToTimeTable(IPrintableStatusObject parent, ITimeTableRow table, bool hiRes)
        {
            this._statusObject.PrintToTimeTable(this, table, hiRes);
        }

        public string ToString(bool isHiRes)
        {
            return string.Format("{0}: {1}", _name, _statusObject.ToString(isHiRes));
        }

        public string ToString(bool isHiRes, int itemStartValidIndex, int itemLastValidIndex)
        {
            var s = _statusObject.ToStringValid(isHiRes, itemStartValidIndex, itemLastValidIndex);
            // A null or empty inner string comes back as an empty string, so a bare name prefix is
            // never printed.
            if (string.IsNullOrEmpty(s))
            {
                return string.Empty;
            }
            else
            {
                return string.Format("{0}: {1}", _name, s);
            }
        }
    }
}
