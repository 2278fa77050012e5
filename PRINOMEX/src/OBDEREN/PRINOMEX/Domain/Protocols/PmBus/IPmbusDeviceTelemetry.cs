namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// Provides telemetry information on a PMBUS device's ADC outputs
    /// </summary>
    public interface IPmbusDeviceTelemetry
    {
        /// <summary>
        /// Gets the VOUT telemetry for a PMBus device
        /// </summary>
        float TelemetryVOut { get; }

        /// <summary>
        /// Gets the DUTY_CYCLE telemetry for a PMBus device
        /// </summary>
        float TelemetryDutyCycle { get; }

        /// <summary>
        /// Gets the FREQUENCY telemetry for a PMBus device
        /// </summary>
        float TelemetryFrequency { get; }

        /// <summary>
        /// Gets the VIN telemetry for a PMBus device
        /// </summary>
        float TelemetryVIn { get; }

        /// <summary>
        /// Gets the IOUT telemetry for a PMBus device
        /// </summary>
        float TelemetryIOut { get; }
    }
}
