using System;
using System.Threading;

namespace NETCommon
{
	/// <summary>
	/// Runs a function on a background thread. started runs on the thread that calls Run before
	/// the work starts; status and completed are posted to that thread when it has a Windows
	/// Forms synchronization context, else they run on the worker thread.
	/// </summary>
	public class AsyncFunction : IDisposable
	{
		readonly Action<object> started;
		readonly Action<object> status;
		readonly Action<object> completed;
		SynchronizationContext context;
		Thread thread;
		volatile bool cancel;

		public AsyncFunction(Action<object> started, Action<object> status, Action<object> completed)
		{
			this.started = started;
			this.status = status;
			this.completed = completed;
		}

		public bool CancellationPending
		{
			get { return cancel; }
		}

		public void Run(Action<object> work)
		{
			if (thread != null)
				throw new InvalidOperationException("The function is already running.");
			cancel = false;
			context = SynchronizationContext.Current as System.Windows.Forms.WindowsFormsSynchronizationContext;
			if (started != null)
				started(null);
			thread = new Thread(delegate()
			{
				// As with a BackgroundWorker, an exception of the work ends it without ending the
				// process, and completed still runs.
				try
				{
					work(null);
				}
				catch
				{
				}
				Raise(completed, null);
			});
			thread.IsBackground = true;
			thread.Start();
		}

		public void RaiseStatus(object data)
		{
			Raise(status, data);
		}

		void Raise(Action<object> callback, object data)
		{
			if (callback == null)
				return;
			if (context != null)
				context.Post(delegate(object d) { callback(d); }, data);
			else
				callback(data);
		}

		/// <summary>
		/// Asks the work to stop, then waits up to wait milliseconds for it to end (0 = do not wait).
		/// </summary>
		public void Cancel(int wait)
		{
			cancel = true;
			Thread t = thread;
			if (wait > 0 && t != null && t != Thread.CurrentThread)
				t.Join(wait);
		}

		/// <summary>
		/// Safe to call from the completed callback: it asks for cancellation and never waits.
		/// </summary>
		public void Dispose()
		{
			cancel = true;
		}
	}
}
