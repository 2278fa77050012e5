/*
 * Shared 0x1/0x0 display text for a bit that chooses between shutdown and ignore.
 */
namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public class SharedFaultStrings
    {
        #region Descriptions of Values

        public const string strRespondTrue = "0x1 (Shutdown)";
        public const string strRespondFalse = "0x0 (Ignore)";

        #endregion
    }
}
