/*
 * Stops a thread by calling Abort repeatedly until its state stops showing it as running. It then
 * clears the caller's reference and reports progress through EventMessage. Kill allows up to 10000
 * aborts 50 ms apart, so it can block its caller for about 500 seconds. KillLowLevel always
 * returns false, whatever the outcome.
 */
using System;
using System.Threading;
using Binder.Exceptions;
using Binder.LogFile;

namespace Binder.Threadings
{
	internal static class BThreadings
	{
		public delegate void MessageEventDelegate(string strMessage);
		public static event MessageEventDelegate EventMessage;
		private static void ThrowEventMessage(string strMessage) { if (EventMessage != null) { EventMessage(strMessage); } }

		public static bool Kill(ref Thread thread) { return KillLowLevel(ref thread, 10000, 50, 10, 10); }
		private static bool KillLowLevel(ref Thread thread, int iAbortRetries, int iAbortSleepMSBetweenRetries,
																 int iSet2NullRetries, int iSet2NullSleepMSBetweenRetries)
		{
			if (thread == null) { return false; }
			if (!string.IsNullOrEmpty(thread.Name)) { ThrowEventMessage("Thread " + thread.Name + " stopping ..."); }
			if (!KillThreadAbort(ref thread, iAbortRetries, iAbortSleepMSBetweenRetries)) { ThrowEventMessage("Thread stopped");}
			KillThreadSet2Null(ref thread, iSet2NullRetries, iSet2NullSleepMSBetweenRetries);
			ThrowEventMessage("Thread ended");
			return false;
		}
		private static bool KillThreadSet2Null(ref Thread th, int i32Retries, int i32ThreadSleepMSBetweenRetries)
		{
			if (th == null) { return false; }
			if (i32Retries <= 0) { i32Retries = 0; }
			if (i32ThreadSleepMSBetweenRetries <= 0) { i32ThreadSleepMSBetweenRetries = 1; }
			try
			{
				for (int i = 0; i < i32Retries; i++)
				{
					// Assigning the ref parameter sets the caller's variable to null, and the
					// method returns false on the first pass whenever retries are above zero.
					th = null;
					if (th == null) { return false; }					
					Thread.Sleep(i32ThreadSleepMSBetweenRetries);
				}
			}
			catch (Exception exception)
			{
				string strError = BExceptions.Exeption2StringLine(exception);
				new BLogFile().LogEvents(strError);
				ThrowEventMessage(strError);
				return true;
			}
			return true;
		}
		private static bool KillThreadAbort(ref Thread th , int i32Retries, int i32ThreadSleepMSBetweenRetries)
		{
			if (th == null) { return false; }						
			try
			{
				// A thread that is unstarted, stopped, suspended or aborted is left alone and
				// false is returned.
				if (!IsThreadRunning(th)) { return false; }
				for (int i = 0; i < i32Retries; i++)
				{
					// Returns false as soon as the thread no longer counts as running. It returns
					// true when the retries run out or an exception is caught.
					th.Abort();
					if (!IsThreadRunning(th)) { return false; }
					ThrowEventMessage("Stopping thread ... " + i.ToString());					
					Thread.Sleep(i32ThreadSleepMSBetweenRetries);
				}
			}
			catch (Exception exception)
			{
				string strError = BExceptions.Exeption2StringLine(exception);
				new BLogFile().LogEvents(strError);
				ThrowEventMessage(strError);
			}
			return true;
		}
		private static bool IsThreadRunning(Thread th)
		{
			// The state is a set of flags: Background or AbortRequested may stand beside the ones listed.
			if ((th.ThreadState & (ThreadState.Stopped | ThreadState.Unstarted | ThreadState.Suspended | ThreadState.Aborted)) != 0)
			{
				return false;
			}
			return true;
		}
	}
}
