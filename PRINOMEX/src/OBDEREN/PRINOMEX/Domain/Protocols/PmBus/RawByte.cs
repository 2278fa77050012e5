/*
 * Single-byte struct; sequential layout with Pack=1 makes its marshaled size one byte.
 */
using System.Runtime.InteropServices;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
  [StructLayout(LayoutKind.Sequential, Pack=1)]
  public struct RawByte
  {
    public byte _byteValue; 
  }
}
