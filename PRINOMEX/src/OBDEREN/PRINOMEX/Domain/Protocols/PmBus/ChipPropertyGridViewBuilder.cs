/*
 * Each read of Properties builds a new object array that holds the chip model's registers, one
 * entry per register in enumeration order; the constructor sets the model once.
 */
using System;
using System.Collections.Generic;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public class ChipPropertyGridViewBuilder
    {
        private ChipModel _model = null;

        public ChipPropertyGridViewBuilder(ChipModel model)
        {
            _model = model;
        }

        public object[] Properties
        {
            get
            {
                List<Object> pages = new List<object>();

                foreach (RegisterModelBase pb in _model.Registers)
                {
                    pages.Add(pb);
                }
				
				return pages.ToArray();
            }
        }
    }
}
