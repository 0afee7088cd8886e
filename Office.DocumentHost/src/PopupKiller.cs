/*
 * Watches for an enabled popup owned by a given window and confirms any that looks like a yes/no
 * dialog, polling every 10 ms on a thread-pool thread. started is the flag shared between caller
 * and loop. Start sets it and queues the loop, while Stop or Dispose clears it so the loop ends
 * after its current pass. A positive timeout makes the loop stop itself.
 */
using System;
using System.Threading;

namespace Office.DocumentHost
{
    class PopupKiller : IDisposable
    {
        bool started = false;
        int timeout = 0;
        /// <summary>
        /// Set only for a positive timeout; zero or negative means the loop runs until stopped.
        /// </summary>
        bool hasTimeout = false;

        void PopupKillerHandler(object data)
        {
            while( started )
            {
                IntPtr hwnd = Win32WindowHelper.GetCurrentPopup(ownerHandle);

                // With no popup open the owner window itself comes back, and is left alone.
                if (hwnd != IntPtr.Zero && hwnd != ownerHandle)
                {
                    try
                    {
                        // Errors are swallowed so one unreadable window does not end the polling.
                        if (Win32WindowHelper.IsYesNo(hwnd))
                        {
                            Win32WindowHelper.ConfirmDialog(hwnd);
                        }
                    }
                    catch
                    {
                    }
                }

                Thread.Sleep(10);

                if (hasTimeout)
                {
                    // Counts down one sleep interval per pass; with timeout 25 it goes 15, 5, then
                    // -5, stopping after the third pass.
                    timeout -= 10;

                    if (timeout < 0)
                    {
                        // Clears started, so the while condition fails and the thread returns.
                        Dispose();
                    }
                }
            }

        }

        IntPtr ownerHandle = IntPtr.Zero;

        public PopupKiller(IntPtr ownerHandle, int timeout)
        {
            this.ownerHandle = ownerHandle;

            if (timeout > 0)
            {
                hasTimeout = true;
                this.timeout = timeout;
            }
        }

        public PopupKiller(IntPtr ownerHandle)
            : this(ownerHandle, 0)
        {
        }

        public void Start(int timeout)
        {
            // A second Start while running does nothing, so each instance runs at most one loop.
            if (started)
            {
                return;
            }

            // Overrides the constructor's timeout only when positive.
            if (timeout > 0)
            {
                this.timeout = timeout;
                hasTimeout = true;
            }

            started = true;

            ThreadPool.QueueUserWorkItem(new WaitCallback(PopupKillerHandler));
        }

        public void Start()
        {
            Start(0);
        }

        public void Stop()
        {
            started = false;
        }

        #region IDisposable Members

        public void Dispose()
        {
            Stop();
        }

        #endregion
    }
}
