using System;
using System.Threading;

namespace NETCommon
{
	/// <summary>
	/// Runs work on the thread pool as soon as it is made, then completed with the exception the
	/// work threw, or null. completed is posted to the creating thread when it has a Windows Forms
	/// synchronization context.
	/// </summary>
	public class AsyncOp
	{
		public AsyncOp(Action<object> work, Action<object, Exception> completed)
		{
			SynchronizationContext context = SynchronizationContext.Current as System.Windows.Forms.WindowsFormsSynchronizationContext;
			ThreadPool.QueueUserWorkItem(delegate(object data)
			{
				Exception error = null;
				try
				{
					work(data);
				}
				catch (Exception ex)
				{
					error = ex;
				}
				if (completed == null)
					return;
				if (context != null)
					context.Post(delegate(object d) { completed(d, error); }, data);
				else
					completed(data, error);
			});
		}
	}
}
