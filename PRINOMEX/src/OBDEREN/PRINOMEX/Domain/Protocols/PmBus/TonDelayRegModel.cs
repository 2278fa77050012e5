/*
 * Names a Float5_11RegisterModelBase register "TON_DELAY" and adds no behavior.
 */
namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public class TonDelayRegModel : Float5_11RegisterModelBase
    {
        public TonDelayRegModel(FieldValuePair fvp)
            : base("TON_DELAY", fvp)
        {

        }

    }
}
