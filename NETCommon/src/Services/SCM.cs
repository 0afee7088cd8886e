using System;
using System.IO;
using System.ServiceProcess;
using System.Runtime.InteropServices;


namespace NETCommon.Services
{
    /// <summary>
    ///   This class wraps a subset of the win32 API's specifically used to query computers
    ///   running Windows NT for the status of services running on the system.
    /// </summary>
    public class SCM : IDisposable
    {
        // Explicit Import Declarations
        #region Imports

        /// <summary>
        ///   The OpenSCManager function establishes a connection to the service control manager
        ///   on the specified computer and opens the specified service control manager database.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "OpenSCManager")]
        private extern static IntPtr OpenSCManager(string machineName,
                                                   string databaseName, uint desiredAccess);

        /// <summary>
        ///   The CloseServiceHandle function closes a handle to a service control manager or
        ///   service object.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "CloseServiceHandle")]
        private extern static int CloseServiceHandle(IntPtr serviceHandle);

        /// <summary>
        ///   The DeleteService function marks the specified service for deletion from the
        ///   service control manager database.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "DeleteService")]
        private extern static int DeleteService(IntPtr serviceHandle);

        /// <summary>
        ///   The ChangeServiceConfig function changes the configuration parameters of a service.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "ChangeServiceConfig")]
        private static extern int ChangeServiceConfig(IntPtr serviceHandle, // handle to service
            uint serviceType,           // type of service
            uint startType,             // when to start service
            uint errorControl,          // severity of error
            string binaryPath,          // pointer to service binary file name
            string loadGroupOrder,      // pointer to load ordering group name
            out uint tagId,             // pointer to variable to get tag identifier
            string dependencies,        // pointer to array of dependency names
            string serviceStartName,    // pointer to account name of service
            string password,            // pointer to password for service account
            string displayName          // pointer to display name
        );

        /// <summary>
        ///   The OpenService function opens an existing service.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "OpenService")]
        private extern static IntPtr OpenService(IntPtr scmHandle,
                                                 string serviceName, uint desiredAccess);

        /// <summary>
        ///   The QueryServiceConfig function retrieves the configuration parameters of a service.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "QueryServiceConfig")]
        private extern static int QueryServiceConfig(IntPtr serviceHandle, IntPtr serviceConfig,
                                                     uint bufSize, out uint bytesNeeded);

        // QUERY_SERVICE_CONFIG, the block QueryServiceConfig fills.
        [StructLayout(LayoutKind.Sequential)]
        private class QueryServiceConfigInfo
        {
            public uint serviceType;
            public uint startType;
            public uint errorControl;
            public string binaryPathName;
            public string loadOrderGroup;
            public uint tagId;
            public string dependencies;
            public string serviceStartName;
            public string displayName;
        }

        #endregion Imports

        // Hex Constants
        #region Constants

        // -------------------------- Service Control Manager (SCM) Access Rights

        /// <summary>
        ///   All possible access rights for the SCM.
        /// </summary>
        public const uint SC_MANAGER_ALL_ACCESS = 0xF003F;

        // -------------------------------------------- Service Access/Info Flags

        /// <summary>
        ///   All possible access rights for a service.
        /// </summary>
        public const uint SERVICE_ALL_ACCESS = 0xF01FF;

        /// <summary>
        ///   Don't change the service's severity for startup failure.
        /// </summary>
        public const uint SERVICE_NO_CHANGE = 0xffffffff;

        #endregion Constants

        // Local Variables
        #region Locals

        // IO handle to the service manager.
        IntPtr scmHandle = IntPtr.Zero;

        #endregion Locals

        // Public Members
        #region Public

        /// <summary>
        ///   Creates a new SCM object.
        /// </summary>
        public SCM()
        {

        }

        /// <summary>
        ///   Whether or not the SCM OpenSCManager has been successfully called.
        /// </summary>
        public bool IsSCManagerOpen
        {
            get
            {
                return (scmHandle != IntPtr.Zero);
            }
        }

        /// <summary>
        ///   Connects to the Service Control Manager (SCM) of the specified computer and
        ///   opens the specified database.  All services are opened with all access.
        /// </summary>
        /// <returns>Whether the scm was opened.</returns>
        public bool OpenSCManager()
        {
            // don't need to create a new one if it's already open
            if (IsSCManagerOpen == true)
            {
                return true;
            }

            // open the scm
            scmHandle = OpenSCManager(null, null, SC_MANAGER_ALL_ACCESS);

            return (scmHandle != IntPtr.Zero);
        }



        /// <summary>
        /// Tries to stop the named service and waits up to five seconds for it to reach Stopped.
        /// Returns false if the stop request or the wait fails, including when the service is
        /// already stopped or does not exist.
        /// </summary>
        public bool StopService(string serviceName)
        {
            try
            {
                using (ServiceController serviceController = new ServiceController(serviceName))
                {
                    bool success = true;
                    try
                    {
                        serviceController.Stop();
                    }
                    catch
                    {
                        success = false;
                    }
                    try
                    {
                        // The wait is skipped if Stop threw, so a service that could not be asked
                        // to stop is not polled for five seconds.
                        if (success)
                        {
                            // Five seconds is a fixed limit. A service still stopping after that
                            // makes this return false, but the caller goes on to delete it anyway.
                            serviceController.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 0, 5));
                            success = true;
                        }
                    }
                    catch
                    {
                        success = false;
                    }
                    return success;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        ///   Deletes the specified service from the service control manager database.
        /// </summary>
        /// <param name="serviceName">The name of the service to delete.</param>
        /// <returns>Whether or not the service was successfully deleted.</returns>
        public bool DeleteService(string serviceName)
        {
            // Only a connection opened by this call is closed on exit. A connection the caller
            // opened beforehand stays open for reuse.
            bool closeOnExit = !IsSCManagerOpen;

            try
            {

                // The manager is opened with all access, so this fails without administrator
                // rights and the method returns false.
                if (OpenSCManager() == true)
                {
                    IntPtr serviceHandle = OpenService(scmHandle, serviceName, SERVICE_ALL_ACCESS);

                    try
                    {
                        // A zero handle means the service could not be opened, for example because
                        // the name is unknown or access was refused.
                        if (serviceHandle != IntPtr.Zero)
                        {
                            // DeleteService only marks the service for deletion. It is removed
                            // once every open handle to it is closed, including the one closed
                            // below.
                            return (DeleteService(serviceHandle) != 0);
                        }
                    }
                    finally
                    {
                        // This finally runs even after the return above, so the service handle is
                        // always released.
                        CloseServiceHandle(serviceHandle);
                    }
                }
            }
            finally
            {
                // This runs after the service handle has been closed, so the service handle is
                // always released before its manager connection.
                if (closeOnExit)
                {
                    CloseSCManager();
                }
            }

            return false;
        }

        /// <summary>
        ///   Returns the account the service logs on as ("LocalSystem", "DOMAIN\user" or
        ///   "user@domain"), or null if the service can't be opened or read.
        /// </summary>
        public string GetServiceAccount(string serviceName)
        {
            string account = null;
            UseService(serviceName, delegate(IntPtr serviceHandle)
            {
                uint needed;
                QueryServiceConfig(serviceHandle, IntPtr.Zero, 0, out needed);
                if (needed == 0)
                {
                    return false;
                }
                IntPtr buffer = Marshal.AllocHGlobal((int)needed);
                try
                {
                    if (QueryServiceConfig(serviceHandle, buffer, needed, out needed) == 0)
                    {
                        return false;
                    }
                    QueryServiceConfigInfo info = new QueryServiceConfigInfo();
                    Marshal.PtrToStructure(buffer, info);
                    account = info.serviceStartName;
                    return true;
                }
                finally
                {
                    Marshal.FreeHGlobal(buffer);
                }
            });
            return account;
        }

        /// <summary>
        ///   Changes the account the service logs on as. A null password keeps the current one.
        /// </summary>
        /// <returns>Whether the change was made.</returns>
        public bool ChangeServiceAccount(string serviceName, string account, string password)
        {
            return UseService(serviceName, delegate(IntPtr serviceHandle)
            {
                uint tagId;
                return ChangeServiceConfig(serviceHandle, SERVICE_NO_CHANGE, SERVICE_NO_CHANGE,
                    SERVICE_NO_CHANGE, null, null, out tagId, null, account, password, null) != 0;
            });
        }

        // Opens the service with all access, runs the action on its handle and closes what it
        // opened, as DeleteService does; false if the service can't be opened.
        private bool UseService(string serviceName, Func<IntPtr, bool> action)
        {
            bool closeOnExit = !IsSCManagerOpen;
            try
            {
                if (OpenSCManager() == false)
                {
                    return false;
                }
                IntPtr serviceHandle = OpenService(scmHandle, serviceName, SERVICE_ALL_ACCESS);
                if (serviceHandle == IntPtr.Zero)
                {
                    return false;
                }
                try
                {
                    return action(serviceHandle);
                }
                finally
                {
                    CloseServiceHandle(serviceHandle);
                }
            }
            finally
            {
                if (closeOnExit)
                {
                    CloseSCManager();
                }
            }
        }

        /// <summary>
        ///   The profile folder of the LocalSystem account the service runs as by default. Where
        ///   Windows has no system folder (Mono on Linux), the service runs as the user starting
        ///   it, so that user's profile stands for it.
        /// </summary>
        public static string GetSystemProfilePath()
        {
            string system = Environment.GetFolderPath(Environment.SpecialFolder.System);
            if (string.IsNullOrEmpty(system))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            }
            return Path.Combine(system, "config", "systemprofile");
        }

        // Office automation run from a service needs a Desktop folder in the account's profile.
        static string SystemProfileDesktop
        {
            get { return Path.Combine(GetSystemProfilePath(), "Desktop"); }
        }

        /// <summary>
        ///   Whether the service account's profile holds the folders Office needs.
        /// </summary>
        public static bool CheckSystemProfile()
        {
            return Directory.Exists(SystemProfileDesktop);
        }

        /// <summary>
        ///   Creates the folders of the service account's profile that Office needs.
        /// </summary>
        /// <returns>Whether they exist now.</returns>
        public static bool CreateSystemProfile()
        {
            try
            {
                Directory.CreateDirectory(SystemProfileDesktop);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        ///   Closes our reference to the open service control manager.
        /// </summary>
        public void CloseSCManager()
        {
            try
            {
                if (scmHandle != IntPtr.Zero)
                {
                    CloseServiceHandle(scmHandle);
                }
            }
            finally
            {
                // The field is reset even if closing throws, so IsSCManagerOpen reports false and
                // a later OpenSCManager call gets a fresh handle instead of reusing a stale one.
                scmHandle = IntPtr.Zero;
            }
        }

        /// <summary>
        ///   The object is being disposed, so close our reference to the SCM.
        /// </summary>
        public void Dispose()
        {
            // Closing is safe to repeat because CloseSCManager skips a zero handle.
            CloseSCManager();
        }

        #endregion Public
    }
}
