/*
 * Holds the single custom command set for this chip type: an ordered list of PMBus commands and an
 * attribute dictionary, both built once. The list is filled in the private constructor. The one
 * instance is created by the static initializer and reached through Instance. Both properties
 * return the stored collections themselves, so a change made by any caller is seen by every other
 * user of the instance.
 */
using System;
using System.Collections.Generic;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using OBDEREN.PRINOMEX.PropertyStuff;

namespace PRINOMEX.Domain.Protocols.PmBus
{
    public class Obderen3885CyberShuttleCommands : CommandsBase
    {
        /// <summary>
        /// Nothing in this class adds entries, so callers get whatever the dictionary holds when
        /// they read it.
        /// </summary>
        private Dictionary<QuanelinPmbusCommand, Attribute[]> _attributes = new Dictionary<QuanelinPmbusCommand, Attribute[]>();
        /// <summary>
        /// Order is the order of the Add calls below, and callers see that order when they walk
        /// Commands.
        /// </summary>
        private List<QuanelinPmbusCommand> _commands = new List<QuanelinPmbusCommand>();

        /// <summary>
        /// Private, so the static field below is the only instance and the list is built once.
        /// </summary>
        private Obderen3885CyberShuttleCommands()
        {
            _commands.Add(QuanelinPmbusCommand.PHASE_CTRL_OBDEREN3885C);
            _commands.Add(QuanelinPmbusCommand.REFDAC0_TRGT_OBDEREN3885C);
            _commands.Add(QuanelinPmbusCommand.REFDAC1_TRGT_OBDEREN3885C);
            _commands.Add(QuanelinPmbusCommand.REFDAC0_RATE_OBDEREN3885C);
            _commands.Add(QuanelinPmbusCommand.REFDAC1_RATE_OBDEREN3885C);
            _commands.Add(QuanelinPmbusCommand.REFDAC_CTRL_OBDEREN3885C);
            _commands.Add(QuanelinPmbusCommand.IDAC0_DATA_OBDEREN3885C);
            _commands.Add(QuanelinPmbusCommand.VC0_CZ_OBDEREN3885C);
            _commands.Add(QuanelinPmbusCommand.VC0_AZ_OBDEREN3885C);
            _commands.Add(QuanelinPmbusCommand.VC0_ZP_OBDEREN3885C);
            _commands.Add(QuanelinPmbusCommand.REFDAC_CTRL_OBDEREN3885C);
            _commands.Add(QuanelinPmbusCommand.VC0_KZ_OBDEREN3885C);
            _commands.Add(QuanelinPmbusCommand.VC1_CZ_OBDEREN3885C);
            _commands.Add(QuanelinPmbusCommand.VC1_AZ_OBDEREN3885C);
            _commands.Add(QuanelinPmbusCommand.VC1_ZP_OBDEREN3885C);
            _commands.Add(QuanelinPmbusCommand.VC1_KZ_OBDEREN3885C);
            _commands.Add(QuanelinPmbusCommand.ICI1_AZ_OBDEREN3885C);
            _commands.Add(QuanelinPmbusCommand.ICI1_BZ_OBDEREN3885C);
            _commands.Add(QuanelinPmbusCommand.ICI1_ZP1_OBDEREN3885C);
            _commands.Add(QuanelinPmbusCommand.ICI1_ZP2_OBDEREN3885C);
            _commands.Add(QuanelinPmbusCommand.PLL_CTRL_OBDEREN3885C);
            _commands.Add(QuanelinPmbusCommand.PLL_DIV_OBDEREN3885C);
            _commands.Add(QuanelinPmbusCommand.VSNS_CTRL_OBDEREN3885C);
            _commands.Add(QuanelinPmbusCommand.ISNS_CTRL_OBDEREN3885C);
            _commands.Add(QuanelinPmbusCommand.ADC_CTRL_OBDEREN3885C);
            _commands.Add(QuanelinPmbusCommand.IDAC_CTRL_OBDEREN3885C);
            _commands.Add(QuanelinPmbusCommand.ICOMP_CTRL_OBDEREN3885C);
            _commands.Add(QuanelinPmbusCommand.PWM_CTRL_OBDEREN3885C);
            _commands.Add(QuanelinPmbusCommand.TEST_MODE_OBDEREN3885C);
            _commands.Add(QuanelinPmbusCommand.TESTA_PORT_OBDEREN3885C);
        }
     
        /// <summary>
        /// Returns the live dictionary, not a copy.
        /// </summary>
        public override Dictionary<QuanelinPmbusCommand, Attribute[]> CustomCommandAttributes
        {
            get
            {
                return _attributes;
            }
         }

        /// <summary>
        /// Returns the live list, not a copy.
        /// </summary>
        public override List<QuanelinPmbusCommand> Commands
        {
            get
            {
                return _commands;
            }
        }

        /// <summary>
        /// Gives null for every bag and command, as the base does.
        /// </summary>
        public override PmBusDataValue GetDefaultValue(PagePropertyBag bag, QuanelinPmbusCommand cmd)
        {
            return null;
        }

        public static Obderen3885CyberShuttleCommands Instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// Runs during type initialization, so the list is filled before Instance first returns.
        /// </summary>
        private static Obderen3885CyberShuttleCommands _instance = new Obderen3885CyberShuttleCommands();
    }
}
