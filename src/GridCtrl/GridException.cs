/*
 * Exception type for grid errors, carrying a message and optionally the underlying inner
 * exception.
 */
using System;

namespace GridCtrl
{
	/// <summary>
	/// Сlass GridException
	/// </summary>
	public class GridException : Exception
	{
		public GridException( string message ) : base( message )
		{
		}

		public GridException( string message, Exception inner ) : base( message, inner )
		{
		}
	}
}
