/*
 * Keeps a 16-bit SMBus word whose high and low bytes or whole value can be read and set, with
 * optional callbacks around each change. SmBusWord stores the value in an inner CBytePair and
 * forwards every write to it. Each write builds the new 16-bit value and passes it to the changing
 * callback, which may alter it by reference or reject it. Only an accepted value is stored, and
 * the changed callback runs after it is stored. Serialization stores only the 16-bit value, so
 * callbacks must be set again after deserializing.
 */
#region

using System;
using System.Runtime.Serialization;
using System.Runtime.InteropServices;

#endregion

namespace OBDEREN.PRINOMEX.Domain.Protocols.SmBus
{
  [Serializable]
  public class SmBusWord : ISerializable
  {
    /// <summary>
    /// Builds a new zero-valued instance on every read, so callers never share or change one common
    /// empty word.
    /// </summary>
    public static SmBusWord Empty
    {
      get { return new SmBusWord(0); }
    }

    [field: NonSerialized]
    public event EventHandler Changed;

    [Serializable]
    [StructLayout(LayoutKind.Explicit)]
    private struct BytePair
    {
      [FieldOffset(0)] public ushort Value16;
      [FieldOffset(0)] public byte Low8;
      [FieldOffset(1)] public byte High8;
    }

    [Serializable]
    public class CBytePair : ISerializable
    {
      public delegate bool ChangingHandler(ref ushort newValue);

      #region stuff

      private ushort mVal;

      #endregion

      #region properties

      /// <summary>
      /// The setter keeps the high byte and swaps in the low byte, e.g. 0x1234 with 0xAB gives
      /// 0x12AB. It calls changeValue even when the byte is unchanged, unlike High8.
      /// </summary>
      public byte Low8
      {
        get { return (byte) (mVal & 0x00ff); }
        set
        {
          ushort val = mVal;
          val &= 0xff00;
          val = (ushort) (val | value & 0x00ff);
          changeValue(val);
        }
      }

      public byte High8
      {
        get { return (byte) ((mVal & 0xff00) >> 8); }
        // Keeps the low byte and shifts the new byte into the top half, e.g. 0x1234 with 0xCD
        // gives 0xCD34. It skips the callbacks if the word would stay the same.
        set
        {
          ushort val = mVal;
          val &= 0x00ff;
          val = (ushort) (val | ((0x00ff & value) << 8));
          if (mVal != val)
          {
            changeValue(val);
          }
        }
      }

      /// <summary>
      /// With no changing callback this returns true, so every write is accepted as given.
      /// </summary>
      private bool fireChanging(ref ushort refVal)
      {
        if (_changing != null)
        {
          return _changing(ref refVal);
        }
        return true;
      }

      public ushort Value16
      {
        get { return mVal; }
        set { if (mVal != value) { changeValue(value); } }
      }

      /// <summary>
      /// The callback receives val by reference, so a value it adjusts is the one stored. Returning
      /// false leaves mVal as it was and skips the changed notification.
      /// </summary>
      private void changeValue(ushort val)
      {
        if (fireChanging(ref val))
        {
          mVal = val;
          fireChanged();
        }
      }

      [field: NonSerialized]
      public event EventHandler Changed;

      #endregion

      #region Serialization

      public CBytePair()
      {
      }

      protected CBytePair(SerializationInfo info, StreamingContext context)
      {
        mVal = info.GetUInt16("mVal");
      }

      public void GetObjectData(SerializationInfo info, StreamingContext context)
      {
        info.AddValue("mVal", mVal);
      }

      #endregion

      #region delegate handlers

      [NonSerialized] private Linear.Common.VoidHandler _changed = null;
      [NonSerialized] private ChangingHandler _changing = null;

      public void SetChangedHandler(Linear.Common.VoidHandler handler)
      {
        _changed = handler;
      }

      public void SetChangingHandler(ChangingHandler handler)
      {
        _changing = handler;
      }

      private void fireChanged()
      {
        if (_changed != null)
        {
          _changed();
        }
      }

      #endregion
    }

    [NonSerialized] private Linear.Common.VoidHandler _changed = null;
    [NonSerialized] private CBytePair.ChangingHandler _changing = null;

    private CBytePair mWord = new CBytePair();

    public byte HighByte
    {
      get { return mWord.High8; }
      set { mWord.High8 = value; }
    }

    public byte LowByte
    {
      get { return mWord.Low8; }
      set { mWord.Low8 = value; }
    }

    public ushort EntireWord
    {
      get { return mWord.Value16; }
      set
      {
        if (value != mWord.Value16)
        {
          mWord.Value16 = value;
        }
      }
    }

    public SmBusWord()
    {
    }

    /// <summary>
    /// Registers this object's fireChanged with the inner pair, so inner changes reach the outer
    /// callback.
    /// </summary>
    public void SetChangedHandler(Linear.Common.VoidHandler handler)
    {
      _changed = handler;
      mWord.SetChangedHandler(fireChanged);
    }

    /// <summary>
    /// Routes the inner pair's veto through this object's fireChanging, so the outer callback
    /// decides each write.
    /// </summary>
    public void SetChangingHandler(CBytePair.ChangingHandler handler)
    {
      _changing = handler;
      mWord.SetChangingHandler(fireChanging);
    }

    ~SmBusWord()
    {
    }

    #region Serialization

    /// <summary>
    /// Callbacks are not serialized, so a restored word has none until they are set again.
    /// </summary>
    protected SmBusWord(SerializationInfo info, StreamingContext context)
    {
      mWord = (CBytePair) info.GetValue("mWord", typeof (CBytePair));
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      info.AddValue("mWord", mWord, typeof (CBytePair));
    }

    #endregion Serialization

    private void mWord_Changed(object sender, EventArgs e)
    {
      fireChanged();
    }

    private void fireChanged()
    {
      if (_changed != null)
        _changed();
    }

    private bool fireChanging(ref ushort val)
    {
      if (_changing != null)
      {
        return _changing(ref val);
      }
      return true;
    }

    public SmBusWord(ushort word): this()
    {
      mWord.Value16 = word;
    }

    /// <summary>
    /// No callbacks are set yet, so the two separate byte writes raise no notifications.
    /// </summary>
    public SmBusWord(byte lowByte, byte highByte): this()
    {
      mWord.Low8 = lowByte;
      mWord.High8 = highByte;
    }
  }
}
