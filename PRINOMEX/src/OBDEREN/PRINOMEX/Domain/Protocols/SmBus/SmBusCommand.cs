using System;
using System.Runtime.Serialization;

namespace OBDEREN.PRINOMEX.Domain.Protocols.SmBus
{
	/// <summary>
	/// Small class to help GetDeviceMethod with SMBus commands
	/// </summary>
	[Serializable]
	public class SmBusCommand : ISerializable
	{
        /// <summary>
        /// Bool indicating single vs dual byte command
        /// </summary>
        private const bool mSingleByteCommand = true;

		/// <summary>
		/// PMBus Command that we are to use
		/// </summary>
		private byte mCommand;

		/// <summary>
		/// Returned by ToString when the single-argument constructor is used.
		/// </summary>
		private string mName = "Unknown Command";

		#region ISerializable Members
		/// <summary>
		/// Restores only the name; the command byte is not part of the serialized data.
		/// </summary>
		protected SmBusCommand(SerializationInfo info, StreamingContext context)
		{
			mName = info.GetString("mName");
		}

		/// <summary>
		/// The key "mName" must match the one read in the deserializing constructor.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("mName", mName);
		}
		#endregion

		/// <summary>
		/// Accessor for the PMBus command
		/// </summary>
		public byte Command
		{
			get { return mCommand; }
		}

		/// <summary>
		/// Basic default constructor
		/// </summary>
		/// <param name="command"></param>
		public SmBusCommand(byte command)
		{
			mCommand = command;
		}

		public SmBusCommand(byte command, string name)
		{
			mCommand = command;
			mName = name;
		}

		/// <summary>
		/// Gives the display name, not the command byte.
		/// </summary>
		public override string ToString()
		{
			return mName;
		}
	}
}
