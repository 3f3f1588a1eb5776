using System;


namespace RenriLin
{
	public static class Log
	{
		/// <summary>
		/// Writes a message of high importance to the console.
		/// </summary>
		public static void logHigh( string message )
		{
			Console.WriteLine( message );
		}
	}
}
