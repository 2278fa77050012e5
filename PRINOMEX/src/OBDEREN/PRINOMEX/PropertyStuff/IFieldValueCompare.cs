/*
 * Read-only record of a comparison between an expected and an actual register value. It is
 * identified by chip, page and register name, gives each value as both hex and display text, and
 * carries the reference field pair and the compared value.
 */
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace OBDEREN.PRINOMEX.PropertyStuff
{
    public interface IFieldValueCompare
    {
        string RegisterName { get; }
        string ChipName { get; }
        string Page { get; }
        string ExpectedHexValue { get; }
        string ExpectedValue { get; }
        string ActualHexValue { get; }
        string ActualValue { get; }
        FieldValuePair Reference { get; }
        PmBusDataValue OtherValue { get; }

    }
}
