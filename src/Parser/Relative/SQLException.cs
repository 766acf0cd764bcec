namespace Parser.Relative
{
	using System;

	using Parser.Util;

	/// <summary>
	/// A query that can't be answered: its message says why.
	/// </summary>
	public class SQLException : Exception
	{
		private int error;

		/// <summary>
		/// Message "SQL_999: Unknown Error", code 999.
		/// </summary>
		public SQLException() : this(ErrorMap.SQL_999.getMessage(), ErrorMap.SQL_999.getError())
		{
		}

		/// <summary>
		/// The error code stays 0 with this constructor.
		/// </summary>
		public SQLException(string message) : base(message)
		{
		}

		public SQLException(string message, int error) : base(message)
		{
			this.error = error;
		}

		public int getError()
		{
			return error;
		}
	}
}
