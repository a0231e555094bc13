/*
 * Lets a coroutine subscribe success and failure handlers, then fire whichever outcome the
 * asynchronous call reports.
 */
using System;

public struct CoroutineEventWrapper<T>
{
	public event Action<T> OnSuccess;
	public event Action<string> OnFailure;

	public void Succeed( T obj )
	{
		if( OnSuccess != null )
		{
			OnSuccess( obj );
		}
	}

	public void Fail( string failureReason )
	{
		if( OnFailure != null )
		{
			OnFailure( failureReason );
		}
	}
}
