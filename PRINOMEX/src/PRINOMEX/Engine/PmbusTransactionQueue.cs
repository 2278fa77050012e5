/*
 * Declares data types for PMBus transactions: an error kind, an error record, and an item holding
 * an address, a command, its own Guid and a list of errors. An item counts as successful exactly
 * when its error list is empty.
 */
using System;
using System.Collections.Generic;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace PRINOMEX.Engine
{
	public class PmbusTransactionQueue
	{
		public enum eTransactionError
		{
			UnexpectedNack,
			PecError
		}

		public class TransactionError
		{
			private TransactionItem _transactionItem;
			private eTransactionError _errorType;
			private string _errorMessage;
		}

		public class TransactionItem
		{
			protected PmBusAddress _address;
			protected QuanelinPmbusCommand _command;

			/// <summary>
			/// A new Guid is generated for each item as it is constructed.
			/// </summary>
			protected System.Guid _transactionId = System.Guid.NewGuid();

			/// <summary>
			/// Starts empty, so a newly created item reports Successful as true.
			/// </summary>
			protected List<TransactionError> _errors = new List<TransactionError>();

			public bool Successful
			{
				get
				{
					return _errors.Count == 0;
				}
			}

			public TransactionItem(PmBusAddress addr, QuanelinPmbusCommand cmd)
			{
				_address = addr;
				_command = cmd;
			}
		}

	}
}
