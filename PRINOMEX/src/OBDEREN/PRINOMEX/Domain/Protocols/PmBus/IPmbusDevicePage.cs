using System.Linq;
using Linear.Common;
using OBDEREN.PRINOMEX.PropertyStuff;
using static OBDEREN.PRINOMEX.PropertyStuff.PagePropertyBag;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
  /// <summary>
  /// Provides configuration and data access capabilities for a PMBUS device
  /// </summary>
  public interface IPmbusDevicePage : IPmbusDeviceCommands, IPmbusDeviceTelemetry, IPmbusDeviceStaticData, IPmbusChannelStaticData,
                                      IPmbusDeviceInventory, IPmbusStatus, IPmbusFaults, IPmbusMfrObderen2978
  {
    /// <summary>
    /// When set, the page works without device traffic.
    /// </summary>
    bool OfflineMode { get; set; }

    IPmbusDeviceCommands Commands { get; }

    IPmbusDeviceTelemetry Telemetry { get; }

    /// <summary>
    /// Exponent used for Linear16 voltage values on this page.
    /// </summary>
    int Linear16Exponent { get; }

    float OT_FAULT_LIMIT { get; set; }
    float OT_WARN_LIMIT { get; set; }
    float UT_FAULT_LIMIT { get; set; }
    float UT_WARN_LIMIT { get; set; }

    float VIN_ON_LEVEL { get; set; }

    float VIN_OFF_LEVEL { get; set; }

    float POWER_GOOD_ON { get; set; }

    float POWER_GOOD_OFF { get; set; }

    float TON_MAX_FAULT_LIMIT { get; set; }

    bool Simulated { get; }

    void SimulateTime(double simTime);

    /// <summary>
    /// Reads and decodes a command; the Raw variants skip decoding.
    /// </summary>
    PmBusDataValue ReadCommandValue(QuanelinPmbusCommand cmd);

    void WriteCommandValue(QuanelinPmbusCommand cmd, PmBusDataValue value);


    /// <summary>
    /// Writes a value without the usual conversion.
    /// </summary>
    void WriteCommandValueRaw(QuanelinPmbusCommand cmd, PmBusDataValue value);

    /// <summary>
    /// Builds a queued read whose result arrives through doneHandler.
    /// </summary>
    CommandOperation GetReadCommandValueOperation(IDevicePage page, QuanelinPmbusCommand cmd, object tag, FieldValuePair fvp, StreamingCommandProcessor.CommandProcessedHandler doneHandler);

    /// <summary>
    /// Mode and exponent go together; changing one alone would misread VOUT values.
    /// </summary>
    void SetVOutModeAndExponent(eVoutMode mode, int exponent);

    void ReadVOutModeAndExponent(ref eVoutMode mode, ref int exponent);

    eWriteProtect WRITE_PROTECT { get; set; }

    /// <summary>
    /// Clears write protection so later register writes can take effect.
    /// </summary>
    void EnableRegisterWrites();


    /// <summary>
    /// Takes two responses; both are needed to apply the setting.
    /// </summary>
    void SetFaultResponse(IPmbusFaultResponse response, IPmbusFaultResponse faultResponse);

    /// <summary>
    /// Sends pending writes; FlushIfNotEmpty does so only when any are queued.
    /// </summary>
    void FlushWrites();


    void FlushIfNotEmpty();


    void ReInitialize();

    bool IsOutputEnabled();

    /// <summary>
    /// Reads a raw word; see the following overloads for the 8-bit reads.
    /// </summary>
    ushort PeekReg_7_word(byte cmd); /// <summary>
    /// Reads the value in the specified register directly from the device, ignoring the akTransport's
    /// DifferentFromLastWritten and LastWritten cache values.
    /// </summary>
    /// <param name="cmd">The command to be read</param>
    ushort PeekReg_8( QuanelinPmbusCommand cmd );

    /// <summary>
    /// Reads the value in the specified register directly from the device, ignoring the akTransport's
    /// DifferentFromLastWritten and LastWritten cache values.
    /// </summary>
    /// <param name="cmd">The command to be read</param>
    /// <param name="EnableDisableAddr8">Enable or disable 8-bit reads?</param>
    ushort PeekReg_8( QuanelinPmbusCommand cmd, bool EnableDisableAddr8 );

    /// <summary>
    /// Reads the value in the specified register directly from the device, ignoring the akTransport's
    /// DifferentFromLastWritten and LastWritten cache values.
    /// </summary>
    /// <param name="cmd">The command to be read</param>
    ushort PeekReg_8( byte cmd );

    /// <summary>
    /// Reads the value in the specified register directly from the device, ignoring the akTransport's
    /// DifferentFromLastWritten and LastWritten cache values.
    /// </summary>
    /// <param name="cmd">The command to be read</param>
    /// <param name="EnableDisableAddr8">Enable or disable 8-bit reads?</param>
    ushort PeekReg_8( byte cmd, bool EnableDisableAddr8 );

    /// <summary>
    /// Writes 8-bit register value (bypasses HW coding scheme)
    /// </summary>
    /// <param name="cmd">The command to be transmitted</param>
    /// <param name="value">The raw value to use for the command</param>
    void PokeReg_8( byte cmd, ushort value );

    /// <summary>
    /// Writes 8-bit register value (bypasses HW coding scheme)
    /// </summary>
    /// <param name="cmd">The command to be transmitted</param>
    /// <param name="value">The raw value to use for the command</param>
    void PokeReg_8( QuanelinPmbusCommand cmd, ushort value );

    /// <summary>
    /// Writes 8-bit register value (bypasses HW coding scheme)
    /// </summary>
    /// <param name="cmd">The command to be transmitted</param>
    /// <param name="value">The raw value to use for the command</param>
    /// <param name="EnableDisableAddr8">Enable or disable 8-bit writes?</param>
    void PokeReg_8( QuanelinPmbusCommand cmd, ushort value, bool EnableDisableAddr8 );

    /// <summary>
    /// Gets/sets the VOUT_MAX command
    /// </summary>
    float VOUT_MAX { get; set; }

    /// <summary>
    /// Gets/sets the PAGE command
    /// </summary>
    byte PAGE { get; set; }

    /// <summary>
    /// When set, writes of the PAGE command are held back.
    /// </summary>
    bool SuspendPageWrites { get; set; }

    QuanelinOnOffConfigDataValue ON_OFF_CONFIG { get; set; }

    bool CheckStatusAfterEachCommand { get; set; }

    /// <summary>
    /// When set, values equal to the last written one are not sent.
    /// </summary>
    bool SendDataOnChangeOnly { get; set; }

    StatusVOut STATUS_VOUT { get; }

    StatusCml STATUS_CML { get; }

    StatusTemperature STATUS_TEMP { get; }

    StatusInput STATUS_INPUT { get; }

    bool PowerGoodIsOn { get; }

    double LastVout { get; }

    StatusWord STATUS_WORD { get; }

    QuanelinObderen2978MfrConfigDataValue OBDEREN2978_MFR_CONFIG { get; }

    /// <summary>
    /// Gets/sets whether transmitted packets should have a flawed PEC
    /// </summary>
    bool TransmitBadPEC { get; set; }

    /// <summary>
    /// Turns packet error checking on for this page's traffic.
    /// </summary>
    bool UsePec { get; set; }

    /// <summary>
    /// Calculates the estimated output current (IOUT) by multiplying the rail's 2978 devices TelemetryVOut by 0.098.
    /// </summary>
    float TelemetryIOutViaVOut { get; }

    /// <summary>
    /// Gets value of OBDEREN2978_MFR_CONFIG_ALL register
    /// </summary>
    QuanelinObderen2978MfrConfigAllDataValue OBDEREN2978_MFR_CONFIG_ALL { get; }

    /// <summary>
    /// Limit for the turn-off time warning.
    /// </summary>
    float TOFF_MAX_WARN_LIMIT { get; set; }

    /// <summary>
    /// Returns true if any part of the StausWord() has been read
    /// from the device or if the StatusWord property above has been set.
    /// </summary>
    bool StatusKnown { get; }

    IDC590Lib GetDc590();

    void SendPage();

    StatusVOut ReadStatusVOut();

    StatusMfrSpecificObderen2978 ReadStatusMfr();

    StatusTemperature ReadStatusTemp();

    StatusCml ReadStatusCml();

    StatusInput ReadStatusInput();

    /// <summary>
    /// Reads a register directly and returns it as a float.
    /// </summary>
    float PeekReg_8f(QuanelinPmbusCommand cmd);

    float PeekReg_8f(QuanelinPmbusCommand cmd, bool EnableDisableAddr8);

    void MFR_STORE_USER_ALL();

    void MFR_RESTORE_USER_ALL();

    PmBusDataValue ReadCommandValueRaw(QuanelinPmbusCommand cmd);

    /// <summary>
    /// Turns 8-bit addressing on or off for later accesses.
    /// </summary>
    void mEnableAddr8(bool b);

    void SetFPGADebugBits(eFpgaDebugBit fpga, bool val);

    void mEnablePCore(bool enable);

    StatusWord ReadStatusWord();
  }
}
