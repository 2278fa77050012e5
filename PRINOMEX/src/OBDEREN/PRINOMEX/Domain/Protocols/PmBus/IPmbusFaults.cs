namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// Interface for PMBUS device faults
    /// </summary>
    public interface IPmbusFaults
    {
        /// <summary>
        /// Gets the FaultResponseInfo object that holds action and retry settings for Vout OV
        /// faults.
        /// </summary>
        IPmbusFaultResponse VOutOVFaultResponse { get; }

        /// <summary>
        /// Gets the FaultResponseInfo object that holds action and retry settings for Vout UV faults
        /// </summary>
        IPmbusFaultResponse VOutUVFaultResponse { get; }

        /// <summary>
        /// Gets the FaultResponseInfo object that holds action and retry settings for Vin OV faults
        /// </summary>
        IPmbusFaultResponse VInOVFaultResponse { get; }

        /// <summary>
        /// Gets the FaultResponseInfo object that holds action and retry settings for Vin UV faults
        /// </summary>
        IPmbusFaultResponse VInUVFaultResponse { get; }

        /// <summary>
        /// Gets the FaultResponseInfo object that holds action and retry settings for OT faults
        /// </summary>
        IPmbusFaultResponse OTFaultResponse { get; }

        /// <summary>
        /// Gets the FaultResponseInfo object that holds action and retry settings for UT faults
        /// </summary>
        IPmbusFaultResponse UTFaultResponse { get; }

        /// <summary>
        /// Gets the FaultResponseInfo object that holds action and retry settings for turn-on time
        /// faults.
        /// </summary>
        IPmbusFaultResponse TOnMaxFaultResponse { get; }
    }
}
