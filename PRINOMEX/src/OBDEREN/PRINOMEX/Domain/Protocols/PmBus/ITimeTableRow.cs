/*
 * One row of a time table: columns are set by parent, name and value, and RowString returns the
 * row text.
 */
namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public interface ITimeTableRow
    {
        void SetColumn(string parent, string name, string value);

        string RowString { get; }
    }
}
