namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// One register of a register holder.
    /// </summary>
    public interface IRegister
    {
    }
}
