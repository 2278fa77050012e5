/*
 * Adapts the shared Quanelin PMBus device base to the 7510 part by overriding the members it
 * lacks. Both reading and writing the input and output current limit properties throw
 * FeatureNotSupportedException, TOFF_FALL throws DeviceNonStandardFeatureException, and Simulated
 * reports false. Construction and reinitialization pass straight to the base class, which handles
 * the address, transport and chip.
 */
using System;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    [Serializable]
	class Quanelin7510Device : QuanelinPmbusDeviceBase
	{

		/// <summary>
		/// Passes all three dependencies unchanged to the base constructor and keeps no state of
		/// its own.
		/// </summary>
		public Quanelin7510Device(
			PmBusAddress address, IPmbusTransport transport, IChip chip)
			: base(address, transport, chip)
        {
		}

        //==============================================================================================
        #region Not Supported Functions
        //==============================================================================================
        public override float IIN_OC_FAULT_LIMIT
        {
            // Reading or writing any of these current limits raises an exception instead of
            // returning a value, so callers that walk through all limits need to handle
            // FeatureNotSupportedException.
            get
            {
                throw new FeatureNotSupportedException();
            }
            set
            {
                throw new FeatureNotSupportedException();
            }
        }

        public override float IIN_OC_WARN_LIMIT
        {
            get
            {
                throw new FeatureNotSupportedException();
            }
            set
            {
                throw new FeatureNotSupportedException();
            }
        }

        public override float IOUT_OC_LV_FAULT_LIMIT
        {
            get
            {
                throw new FeatureNotSupportedException();
            }
            set
            {
                throw new FeatureNotSupportedException();
            }
        }

        public override float IOUT_OC_WARN_LIMIT
        {
            get
            {
                throw new FeatureNotSupportedException();
            }
            set
            {
                throw new FeatureNotSupportedException();
            }
        }

        public override float IOUT_UC_FAULT_LIMIT
        {
            get
            {
                throw new FeatureNotSupportedException();
            }
            set
            {
                throw new FeatureNotSupportedException();
            }
        }

        /// <summary>
        /// Delegates to the base reinitialization without adding any 7510-specific step.
        /// </summary>
        public override void ReInitialize()
        {
            base.ReInitialize();
            try
            {
            }
            catch
            {
            }
        }

        /// <summary>
        /// Throws DeviceNonStandardFeatureException rather than FeatureNotSupportedException, so
        /// callers can tell this case apart from the current limits above.
        /// </summary>
        public override float TOFF_FALL
		{
			get
			{
				throw new DeviceNonStandardFeatureException();
			}
			set
			{
				throw new DeviceNonStandardFeatureException();
			}
		}

        /// <summary>
        /// Overrides only the getter, which reports the device as not simulated.
        /// </summary>
        public override bool Simulated
        {
            get
            {
                return false;
            }
        }

        #endregion
    }
}
