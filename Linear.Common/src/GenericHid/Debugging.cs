using System.Runtime.InteropServices;

namespace Linear.Common.GenericHid
{
    // ABSTRACT
    // 
    // Implements private functions that make API function calls.  Methods return the results
    // as text. For use while debugging an application.

    internal sealed class Debugging
    {
        internal const short FORMAT_MESSAGE_FROM_SYSTEM = 4096;

        // ***************************************************************************************
        // Prototypes for API functions
        // ***************************************************************************************
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern int FormatMessage(int dwFlags, ref long lpSource, int dwMessageId,
	    int dwLanguageZId, string lpBuffer, int nSize, int Arguments);

        /// <summary>
        /// Call this right after the API call being checked, since any later call that sets the
        /// last error would replace the value read here.
        /// </summary>
        internal string ResultOfAPICall(string functionName)
        {
            int nBytes = 0;
            int lastError = 0;
            string msgBuffer;

            // ***********************************************
            // Get the result value of the API call.
            // ***********************************************

            // Save the result value.
            lastError = Marshal.GetLastWin32Error();

            // Build a buffer for the message.
            msgBuffer = new string(System.Convert.ToChar(0), 129);

            // Get the message that corresponds to the result value.
            long nullVar = 0;
            // nSize of 128 caps the message in characters, leaving the 129th buffer character
            // spare; the return is the count written, zero on failure.
            nBytes = FormatMessage(FORMAT_MESSAGE_FROM_SYSTEM, ref nullVar, lastError, 0, msgBuffer, 128, 0);

            // Remove the two trailing characters from the buffer (Chr(13) and Chr(10)).
            if (nBytes > 2)
            {
                msgBuffer = msgBuffer.Remove(nBytes - 2, 2);
            }

            // Append the result to the return value.
            msgBuffer = "\r\n" + functionName + "\r\nResult = " + msgBuffer + "\r\n";
            return msgBuffer;
        }

    }
}
