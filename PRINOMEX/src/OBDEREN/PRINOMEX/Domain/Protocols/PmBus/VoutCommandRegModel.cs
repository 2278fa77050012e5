/*
 * A Float16 register model named "VOUT_COMMAND", scaled by the exponent from the working modes it
 * is given.
 */
using VisualHint.SmartPropertyGrid;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public class VoutCommandRegModel : Float16RegisterModelBase
    {
        public VoutCommandRegModel(FieldValuePair fvp, FieldValuePair.IWorkingModes modes)
            : base("VOUT_COMMAND", fvp, modes)
        {            
        }


        
    }
}
