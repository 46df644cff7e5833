/*
 * Exception carrying a ResultCode alongside its message text.
 */
using System;

namespace MelsaRia.X9SQL
{
	public class X9Exception : Exception
	{
		public ResultCode Result;
		public X9Exception(ResultCode r, string message) : base(message)
		{
			Result = r;
		}
	}
}
