/*
 * Declares string write and read calls, with Open and Close, for a USB driver.
 */
namespace Linear.Common.Hardware.Ftd
{
    /// <summary>
    /// Interface to FTD2xx.
    /// </summary>
    public interface IFtd245UsbDriver
    {
        void WriteString(string stringData);
        string ReadMaxString(int numToRead);
        string ReadString();
        void Open();
        void Close();
    }
}
