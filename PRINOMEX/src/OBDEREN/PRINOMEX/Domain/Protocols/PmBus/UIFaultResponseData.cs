namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// The three fields of a fault response as a form edits them.
    /// </summary>
    public class UIFaultResponseData
    {
        public int DeglitchCount { get; set; }
        public eFaultRetryAction FaultRetryAction { get; set; }
        public eFaultShutdownAction FaultShutdownAction { get; set; }
    }
}
