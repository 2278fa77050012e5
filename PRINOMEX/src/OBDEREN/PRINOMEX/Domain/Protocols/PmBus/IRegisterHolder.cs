namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// Marks an object (chip or page) that holds registers. Nothing asks it for them.
    /// </summary>
    public interface IRegisterHolder
    {
    }
}
