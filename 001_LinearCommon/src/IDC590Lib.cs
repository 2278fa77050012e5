namespace Linear.Common
{
    /// <summary>
    /// Defines methods and properties exposed by either DC590 or DC1428
    /// </summary>
    public interface IDC590Lib
    {
        /// <summary>
        /// Sends a raw command string to the board.
        /// </summary>
        void SendString(string p);
        string ReceiveString(int numToRead);
        void Purge();
        void FlushReceiveBuffer();
    }
}
