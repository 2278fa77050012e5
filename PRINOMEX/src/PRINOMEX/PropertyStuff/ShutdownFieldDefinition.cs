using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace PRINOMEX.PropertyStuff
{
    /// <summary>
    /// One shutdown choice of a fault response: the action bits (7..6) and the name and text
    /// shown for them.
    /// </summary>
    public class ShutdownFieldDefinition
    {
        public ShutdownFieldDefinition(eFaultShutdownAction value, string name, string description)
        {
            Value = value;
            Name = name;
            Description = description;
        }

        public eFaultShutdownAction Value { get; private set; }
        public string Name { get; private set; }
        public string Description { get; private set; }
    }
}
