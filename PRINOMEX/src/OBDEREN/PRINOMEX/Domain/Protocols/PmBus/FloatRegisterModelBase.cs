/*
 * Abstract base for registers shown as a float. Each gets a single field spanning all 16 bits:
 * start bit 15, width 16.
 */
using System;
using VisualHint.SmartPropertyGrid;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public abstract class FloatRegisterModelBase : RegisterModelBase
    {
        public abstract float FloatVal { get; set; }

        public FloatRegisterModelBase(String regName, FieldValuePair fvp)
            : base(regName, fvp, new FieldDef[] { FieldDef.Create16() })            
        { 
        }

        
        
    }
}
