/*
 * Declares a read-only float value for types that can supply one.
 */
namespace Linear.Common.Interfaces {
    public interface ICanConvertToFloat {
        float FloatVal { get; }
    }
}
