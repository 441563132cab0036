/*
 * Exception type with the three standard constructors, passing message and inner exception to the
 * base Exception.
 */
using System;

public class IgnorableException : Exception
{
	public IgnorableException() { }
	public IgnorableException(string message) : base(message) { }
	public IgnorableException(string message, Exception inner) : base(message, inner) { }
}
