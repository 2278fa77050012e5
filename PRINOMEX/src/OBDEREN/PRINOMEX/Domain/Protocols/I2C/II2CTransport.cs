using OBDEREN.PRINOMEX.Domain.Protocols.SmBus;

namespace OBDEREN.PRINOMEX.Domain.Protocols.I2C
{
	/// <summary>
    /// Interface defining the standard functions for commincating logically 
    /// with an I2C device.
	/// </summary>
	public interface II2CTransport
	{
		#region Connect methods

		void Connect();
        /// <summary>
        /// Bounds the connection attempt in milliseconds.
        /// </summary>
        void Connect(int timeoutMs);
        void Disconnect();

		#endregion Connect methods
        #region Send methods 
		 
        /// <summary>
        /// Bytes and conditions are queued after StartTransaction and go out only when
        /// ExecuteTransaction runs.
        /// </summary>
        void StartTransaction ();
        bool ExecuteTransaction(bool checkWriteSuccess);
        bool ExecuteTransaction(bool traceOutput, bool purge);
        bool ExecuteTransaction(bool traceOutput, bool purge, bool sendZ);
		void ExecuteTransaction ();
		void SendStartCondition ();
		void SendStopCondition ();
		void SendByte (byte b);
		void PingPause ();
		void ReceiveByteAndAck ();
		/// <summary>
		/// The number of bytes to read back, so the response can be parsed.
		/// </summary>
		void SetExpectedNumReadBytes(int numExpected);

        void SetTransactionString( string str );
		    

		#endregion Send methods
		#region Receive methods 

        /// <summary>
        /// The NACK status reports on the last executed transaction.
        /// </summary>
        int NumNacks { get; }
		  
        byte ReceivedByte { get; }
        SmBusWord ReceivedWord { get; }
	
		void ReceiveByteAndNack ();
		byte [] ReceivedBytes { get; }
		bool AnyNack { get; }
		bool TransactionSuccess { get; }
		bool TransactionNacked { get; }

        /// <summary>
        /// The object to call on any DC590 Hardware communication termination
        /// </summary>
        Linear.Common.IDC590Lib Dc590Lib { get; }	

		#endregion Receive methods
        #region properties

        /// <summary>
        /// specifies whether nack should be treated as error
        /// </summary>
        bool FailOnNack { get; set; }

        /// <summary>
        /// specifies whether nack should be retried
        /// </summary>
        bool RetryOnNack { get; set; }

        /// <summary>
        /// the total number of bytes returned from the devices
        /// </summary>
        int NumReceivedBytes { get; }

        #endregion properties


        void Purge();

        /// <summary>
        /// Injects a response string as if it had come from the hardware.
        /// </summary>
        void SimReceivedString(string result);

        string GetTransactionString();
        string GetResponseString();
    }


    public interface ITransactionOutput
    {
        string StringToSend { get; }

    }

    public interface ITransactionResponse
    {
        string StringResponse { get; }

    }

}
