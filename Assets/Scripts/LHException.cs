/*
 * Exception from the communication library that carries an LHExceptionType code next to the
 * message and inner exception.
 */
using System;

/// <summary>
/// 通信ライブラリが投げる例外
/// </summary>
public class LHException : Exception
{
	public enum LHExceptionType
	{
		CAN_NOT_WRITE,		// 要求を書き込めなかった(書き込み中に接続が切れた)
	}

	public LHExceptionType type;

	public LHException(LHExceptionType type, string message, Exception inner) : base(message, inner)
	{
		this.type = type;
	}
}
