/*
 * Declares an empty generic class whose type argument must derive from TypeConverter.
 */
using System.ComponentModel;

using VisualHint.SmartPropertyGrid;
namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public class GenericTypeConverterWrapper<T>
    where T:TypeConverter
    {
        

    }
}
