/*
 * Shows a Float5_11RegisterModelBase register's FloatVal as the readable text after its hex word.
 */
namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public class RegModelFloat5_11Converter : HexRegisterConverter
    {

        protected override string regValToHumanString(RegisterModelBase reg)
        {
            Float5_11RegisterModelBase fpreg = reg as Float5_11RegisterModelBase;

            return fpreg.FloatVal.ToString();
        }
    }

}
