/*
 * Stops and then deletes each Windows service named on the command line, swallowing any failure so
 * the remaining names are still processed.
 */
using System;
using System.ServiceProcess;
using NETCommon.Services;

namespace DeleteService
{
    static class Program
    {

        [STAThread]
        static void Main(string[] args)
        {

            for (int i = 0; i < args.Length; ++i)
            {
                string arg = args[i].Trim();
                // Strips surrounding double quotes and then any spaces that were inside them.
                string serviceName = arg.Trim("\"".ToCharArray()).Trim();
                try
                {
                    using (SCM scm = new SCM())
                    {
                        // Deletion runs even if stopping fails.
                        scm.StopService(serviceName);
                        scm.DeleteService(serviceName);
                    }
                }
                catch
                {
                }
            }
        }
    }

}
