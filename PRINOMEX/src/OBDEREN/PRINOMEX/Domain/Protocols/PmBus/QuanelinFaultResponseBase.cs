/*
 * Wraps a single PMBus fault-response byte and exposes its three bit fields (shutdown action,
 * retry action, deglitch delay count) as typed properties for a property-grid editor. The byte is
 * held in one lazily created data value that every property reads and writes through. Read and
 * Write move that byte to or from the device page for the command, except when the page is
 * simulated, where only the in-memory fields are touched. Static factories build instances from a
 * raw byte, an existing data value or UI data.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

using OBDEREN.PRINOMEX.PropertyStuff;
using Linear.Common.PmbusNumLib;

using VisualHint.SmartPropertyGrid;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
  [Serializable]
  public class QuanelinFaultResponseBase : PmbusDataValueWrapperBase, IPmbusFaultResponse
  {
    /// <summary>
    /// Command code passed to the device page on every Read and Write.
    /// </summary>
    private QuanelinPmbusCommand mCmd;
    /// <summary>
    /// Excluded from serialization, so the page is set only by a constructor or factory.
    /// </summary>
    [NonSerialized]
    private IDevicePage mDevicePage;
    /// <summary>
    /// Left null by the private constructor; the DataValue getter fills it on first use.
    /// </summary>
    private PmBusDataValue mDataValue = null;

    protected QuanelinFaultResponseBase(SerializationInfo info, StreamingContext context)
    { }
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    { }

    private QuanelinFaultResponseBase()
    {
    }
    public QuanelinFaultResponseBase(QuanelinPmbusCommand cmd, IDevicePage devicePage, PmBusDataValue dataValue)
    {
      mDevicePage = devicePage;
      Cmd = cmd;
      mDataValue = dataValue;
    }
    /// <summary>
    /// Wraps the raw byte so the bit-field properties decode it directly.
    /// </summary>
    public QuanelinFaultResponseBase(QuanelinPmbusCommand cmd, IDevicePage devicePage, byte faultResp)
    {
      mDevicePage = devicePage;
      Cmd = cmd;
      mDataValue = PmBusDataValue.CreateByte(faultResp);
    }
    public override int GetHashCode()
    {
      return base.GetHashCode();
    }
    /// <summary>
    /// Two fault responses are equal when their stored bytes match, whatever their command or
    /// device page.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (obj is QuanelinFaultResponseBase)
      {
        var oth = obj as QuanelinFaultResponseBase;
        return oth.DataValue.ByteValue == DataValue.ByteValue;
      }
      return base.Equals(obj);
    }

    [SortedProperty(3)]
    [PropertyLookAttribute(typeof(PropertyRadioButtonLook))]
    [PropertyFeelAttribute("radiobutton")]
    public eFaultRetryAction retry
    {
      // Retry occupies bits 5..3, matching the shift by 3 used when encoding.
      get { return (eFaultRetryAction)DataValue.GetBitField(5, 3); }
      set { DataValue.SetBitField(5, 3, (byte)value); }
    }
    [SortedProperty(1)]
    [PropertyLookAttribute(typeof(PropertyRadioButtonLook))]
    [PropertyFeelAttribute("radiobutton")]
    public eFaultShutdownAction action
    {
      // Shutdown action is the top two bits, 7..6, matching the shift by 6 used when encoding.
      get { return (eFaultShutdownAction)DataValue.GetBitField(7, 2); }
      set { DataValue.SetBitField(7, 2, (byte)value); }
    }
    [SortedProperty(2)]
    [PropertyValidator(typeof(PropertyValidatorMinMax), 0, 7)]
    [PropertyFeelAttribute("trackbaredit")]
    [TrackBarSettings(1f, 1f, 1f)]
    public int delay_count
    {
      // Delay count is bits 2..0, which is why the validator limits it to 0..7.
      get { return DataValue.GetBitField(2, 3); }
      set { DataValue.SetBitField(2, 3, (byte)value); }
    }

    [Browsable(false)]
    public PmBusDataValue DataValue
    {
      get
      {
        // Created as zero so instances from the private constructor, such as CreateFromUI, can set
        // bit fields safely.
        if (mDataValue == null)
        {
          mDataValue = PmBusDataValue.CreateByte(0);
        }
        return mDataValue;
      }
    }

    [Browsable(false)]
    public QuanelinPmbusCommand Cmd
    {
      get { return mCmd; }
      set { mCmd = value; }
    }

    /// <summary>
    /// On a real device this instance's own fields are encoded and written; the resp argument is
    /// used only in simulation, where its three fields are copied in.
    /// </summary>
    public void Write(IPmbusFaultResponse resp)
    {
      if (!mDevicePage.Simulated)
      {
        mDevicePage.WriteCommandValue(this.Cmd, PmBusDataValue.CreateByte(mEncodeFaultResponse(this)));
      }
      else
      {
        this.delay_count = resp.delay_count;
        this.retry = resp.retry;
        this.action = resp.action;
      }
    }
    /// <summary>
    /// Decodes the device byte into a temporary instance and copies the three fields back, so this
    /// object's byte ends up equal to the device value.
    /// </summary>
    public virtual IPmbusFaultResponse Read()
    {
      if (mDevicePage.Simulated)
        return this;
      var other = CreateFaultResponse(mDevicePage.ReadCommandValue(this.Cmd).ByteValue, mDevicePage);

      this.retry = other.retry;
      this.action = other.action;
      this.delay_count = other.delay_count;
      return this;
    }
    /// <summary>
    /// Moves the retry value into bits 5..3.
    /// </summary>
    private ushort mDecodeFaultRetryAction(IPmbusFaultResponse faultResponse)
    {
      return (UInt16)(((ushort)faultResponse.retry) << 3);
    }
    private ushort mDecodeFaultShutdownAction(IPmbusFaultResponse faultResponse)
    {
      return (UInt16)(((ushort)faultResponse.action) << 6);
    }
    public override string ToString()
    {
      var sb = new System.Text.StringBuilder();
      var resp = this;
      string name = System.Enum.GetName(typeof(eFaultShutdownAction), resp.action);
      string name2 = System.Enum.GetName(typeof(eFaultRetryAction), resp.retry);
      // Output looks like "(0x8B) Name,delay,Retry": the delay count appears only for
      // Deglitched_Off, and the retry name is omitted for Ignore.
      sb.AppendFormat("(0x{0:X2}) ", resp.DataValue.ByteValue);
      if (resp.action == eFaultShutdownAction.Ignore)
      {
        sb.Append(name);
      }
      else
      {
        if (resp.action == eFaultShutdownAction.Deglitched_Off)
        {
          sb.AppendFormat("{0},{1}", name, resp.delay_count);
        }
        else
        {
          sb.AppendFormat("{0}", name);
        }
        sb.AppendFormat(",{0}", name2);
      }
      return sb.ToString();
    }

    /// <summary>
    /// Example: delay 3, retry 1, action 2 give 0x03 | 0x08 | 0x80 = 0x8B.
    /// </summary>
    private byte mEncodeFaultResponse(IPmbusFaultResponse faultResponse)
    {
      byte ret = 0;
      ret = (byte)(faultResponse.delay_count | mDecodeFaultRetryAction(faultResponse) | mDecodeFaultShutdownAction(faultResponse));
      return ret;
    }


    public static IPmbusFaultResponse CreateFaultResponse(byte faultResp, IDevicePage devicePage)
    {
      // Each field is set through its property, so the lazily created zero byte is built up bit
      // field by bit field.
      var ret = new QuanelinFaultResponseBase();
      ret.mDevicePage = devicePage;
      var temp = (UInt16)faultResp;
      ret.delay_count = QuanelinNumberTransforms.GetBitField(temp, 2, 3);
      ret.retry = (eFaultRetryAction)QuanelinNumberTransforms.GetBitField(temp, 5, 3);
      ret.action = (eFaultShutdownAction)QuanelinNumberTransforms.GetBitField(temp, 7, 2);
      return ret;
    }
    public static QuanelinFaultResponseBase CreateSimulated(IDevicePage device3)
    {
      // Holds a zero byte until a property is set.
      QuanelinFaultResponseBase ret = new QuanelinFaultResponseBase()
      {
        mDevicePage = device3
      };
      return ret;
    }
    public static IPmbusFaultResponse CreateSimulated(IDevicePage devicePage, PmBusDataValue value)
    {
      return CreateFaultResponse(value.ByteValue, devicePage);
    }
    public static QuanelinFaultResponseBase CreateFromUI(UIFaultResponseData data)
    {
      // No device page or command is assigned here; only the three fields come from the UI data.
      QuanelinFaultResponseBase ret = new QuanelinFaultResponseBase()
      {
        delay_count = data.DeglitchCount,
        retry = data.FaultRetryAction,
        action = data.FaultShutdownAction
      };
      return ret;
    }

    protected override PmBusDataValue mGetPmbusDataValue()
    {
      // Returns the raw field, which is still null if DataValue was never accessed.
      return mDataValue;
    }
  }
}
