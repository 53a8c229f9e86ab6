/*
 * Wraps a System.Threading.Timer that raises EventTimerExpired on a pool thread every lPeriod
 * milliseconds after Start. The timer is created on the first Start and is reused by later Start
 * and Stop calls. ExitAndDispose marks the instance disposed and schedules one last callback 10 ms
 * later, and in that callback SetTimerEvent disposes the timer instead of raising the event.
 */
using System;
using System.Threading;
using Binder.Exceptions;
using Binder.LogFile;

namespace Binder.ThreadTimer
{
	public class BThreadTimer
	{
		public delegate void TimerExpiredEventDelegate();
		public event TimerExpiredEventDelegate EventTimerExpired;
		private System.Threading.Timer tTimer = null;
		private System.Threading.TimerCallback timerDelegate = null;
		private bool blDispose = false, blRunning = false;
		private long lPeriod = 1000;
		private AutoResetEvent autoEvent = null;
		public BThreadTimer() {}
		~BThreadTimer() { ExitAndDispose(); }
		/// <summary>
		/// A new period takes effect only at the next Start.
		/// </summary>
		public long SetPeriode { set { lPeriod = value; } }
		public long GetPeriode { get { return lPeriod; } }
		public bool GetRunning { get { return blRunning; } }
		private void TimerEvent(Object stateInfo)
		{
			if (autoEvent == null) { return; }
			autoEvent.Set();
			SetTimerEvent(new EventArgs());
		}
		private void SetTimerEvent(EventArgs e)
		{
			if (!blDispose) { if (EventTimerExpired != null) { EventTimerExpired(); } }
			else { if (tTimer != null) { tTimer.Dispose(); } }
		}
		public void Stop()
		{
			blRunning = false;
			if (!blDispose && tTimer != null) { tTimer.Change(Timeout.Infinite, Timeout.Infinite); }
		}
		public void ExitAndDispose()
		{
			blRunning = false;
			if (!blDispose)
			{
				blDispose = true;
				try { if (tTimer != null) { tTimer.Change(10, Timeout.Infinite); } }
				catch { }
			}
		}
		public void Start()
		{
			if (!blDispose)
			{
				if (tTimer != null)
				{
					tTimer.Change(lPeriod, lPeriod);
				}
				else
				{
					autoEvent = new AutoResetEvent(false);
					timerDelegate = new TimerCallback(TimerEvent);
					// Due time 0 makes the first callback fire at once; later ones follow every
					// lPeriod ms.
					tTimer = new Timer(timerDelegate, autoEvent, 0, lPeriod);
					blRunning = true;
				}
				blRunning = true;
			}
		}
	}
}
