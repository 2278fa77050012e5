/*
 * Holds a warning text set once by the constructor and readable only through Message.
 */
namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public class RegisterWarn : IRegisterWarn
    {
        string _message;
        public string Message
        {
            get { return _message; }
        }

        /// <summary>
        /// Stores the given text as is, null included.
        /// </summary>
        public RegisterWarn(string message)
        {
            _message = message;
        }
    }
}
