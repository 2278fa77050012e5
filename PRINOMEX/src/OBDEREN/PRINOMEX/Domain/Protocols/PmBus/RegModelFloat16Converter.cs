/*
 * Shows a Float16RegisterModelBase register's FloatVal as the readable text after its hex word.
 */
namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public class RegModelFloat16Converter : HexRegisterConverter
    {
        protected override string regValToHumanString(RegisterModelBase reg)
        {
            Float16RegisterModelBase fpreg = reg as Float16RegisterModelBase;

            return fpreg.FloatVal.ToString();
        }
        
    }
}
