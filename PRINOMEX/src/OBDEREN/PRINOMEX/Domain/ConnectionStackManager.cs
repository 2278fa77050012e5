using System.Collections.Generic;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace OBDEREN.PRINOMEX.Domain
{
    /// <summary>
    /// Visitor that collects the distinct transports of the leaves it visits, so that a
    /// TemporaryConnection can open each of them once.
    /// </summary>
    public class ConnectionStackManager : IVisitor
    {
        private readonly List<IPmbusTransport> _transports = new List<IPmbusTransport>();

        public IEnumerable<IPmbusTransport> Transports
        {
            get { return _transports; }
        }

        public void ProcessHierarchy(IProjectHierarchy hierarchy)
        {
            foreach (IChip chip in hierarchy.AllChips)
                ProcessChip(chip);
        }

        public void ProcessChip(IChip chip)
        {
            add(chip.Transport);
        }

        public void ProcessDevicePage(IDevicePage devicePage)
        {
            add(devicePage.Transport);
        }

        private void add(IPmbusTransport transport)
        {
            if (transport != null && !_transports.Contains(transport))
                _transports.Add(transport);
        }
    }
}
