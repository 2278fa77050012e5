/*
 * Declares read and write access to a raw unsigned 16-bit value.
 */
namespace Linear.Common.Interfaces {
    public interface IRawUshortAccess {
        ushort RawUShortVal { get; set; }
    }
}
