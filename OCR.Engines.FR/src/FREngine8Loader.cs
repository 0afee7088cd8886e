/*
 * Finds an OCR engine DLL once per process and hands out an engine object from it on demand. The
 * static constructor looks first in the common program files folder and then in an install folder
 * read from the registry. It keeps the path only when the file exists and its major file version
 * is 8. The first read of Engine calls InitEngine, which loads the library for the calling thread
 * or reuses that thread's handle. It then resolves the exported GetEngineObject function, calls it
 * with the serial number, and checks the return code, the engine object and its licenses.
 * InitEngine does not check the path itself, so callers test IsFREngine8DllAvailable first.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Threading;

using Microsoft.Win32;
using OCR.Engines.FR.Properties;

using FREngine;

namespace OCR.Engines.FR
{
    internal class FREngine8Loader : IDisposable
    {
        #region Interop DLL loader code

        /// <summary>
        /// When given an absolute path, this flag makes LoadLibraryEx search for the DLL's own
        /// dependencies in that DLL's folder rather than in the application folder.
        /// </summary>
        private const int LOAD_WITH_ALTERED_SEARCH_PATH = 0x00000008;

        [DllImportAttribute("Kernel32.dll", EntryPoint = "FreeLibrary")]
        private static extern int FreeLibrary(IntPtr hModule);
        [DllImportAttribute("Kernel32.dll", EntryPoint = "LoadLibrary")]
        private static extern IntPtr LoadLibrary(string dllName);
        [DllImportAttribute("Kernel32.dll", EntryPoint = "LoadLibraryEx")]
        private static extern IntPtr LoadLibraryEx(string dllName, IntPtr hFile, int flags);
        /// <summary>
        /// Both imports bind the same kernel function, and each marshals the returned function
        /// pointer straight into a different delegate type.
        /// </summary>
        [DllImportAttribute("Kernel32.dll", EntryPoint = "GetProcAddress")]
        private static extern GetEngineObject1 GetProcAddress1(IntPtr hModule,
            [InAttribute()][MarshalAs(UnmanagedType.LPStr)] string funcName);
        [DllImportAttribute("Kernel32.dll", EntryPoint = "GetProcAddress")]
        private static extern DeinitializeEngine1 GetProcAddress2(IntPtr hModule,
            [InAttribute()][MarshalAs(UnmanagedType.LPStr)] string funcName);
        [DllImportAttribute("FREngine.dll", EntryPoint = "GetEngineObject", CharSet = CharSet.Unicode)]
        static extern uint GetEngineObject([MarshalAs(UnmanagedType.LPStr)] String devSN, [MarshalAs(UnmanagedType.LPStr)] String reserved1,
            [MarshalAs(UnmanagedType.LPStr)] String reserved2, ref IEngine engine);

        private delegate uint DeinitializeEngine1();
        /// <summary>
        /// The serial number is taken as raw bytes so the caller picks the encoding; InitEngine
        /// passes UTF-16 bytes.
        /// </summary>
        private delegate uint GetEngineObject1([MarshalAs(UnmanagedType.LPArray)] byte[] devSN, [MarshalAs(UnmanagedType.LPStr)] String reserved1,
            [MarshalAs(UnmanagedType.LPStr)] String reserved2, ref IEngine engine);

        private static string SN = "YOUR-ENGINE-SERIAL-NUMBER";

        private static string FREngine8DllPath;

        /// <summary>
        /// The static constructor runs once per process, and FREngine8DllPath ends as either a
        /// checked path or null.
        /// </summary>
        static FREngine8Loader()
        {
            // Check common files folder.
            FREngine8DllPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles)
                + @"\MAYComputer\OCR\FREngine.dll";

            // The registry is consulted only when the common-folder copy is missing.
            if (!File.Exists(FREngine8DllPath))
            {
                try
                {
                    // Check registry entry
                    FREngine8DllPath = (string)Registry.GetValue(
                        @"HKEY_LOCAL_MACHINE\SOFTWARE\ABBYY\Setup", "INSTALLDIR", null);

                    if (FREngine8DllPath != null)
                    {
                        FREngine8DllPath += @"\Bin\FREngine.dll";
                        // A registry folder without Bin\FREngine.dll counts as not installed.
                        if (!File.Exists(FREngine8DllPath))
                            FREngine8DllPath = null;
                    }
                }
                catch (System.Security.SecurityException)
                {
                    // A failed lookup only marks the engine unavailable, so the type initializer
                    // itself does not throw.
                    FREngine8DllPath = null;
                }
                catch (IOException)
                {
                    FREngine8DllPath = null;
                }
                catch (ArgumentException)
                {
                    FREngine8DllPath = null;
                }
            }

            try
            {
                if (!string.IsNullOrEmpty(FREngine8DllPath))
                {
                    FileVersionInfo info = FileVersionInfo.GetVersionInfo(FREngine8DllPath);
                    // A file version of 8.2.x.x passes, while 9.0 or 10.0 clears the path; any
                    // failure reading the version also clears it.
                    if (info.FileMajorPart != 8)
                        FREngine8DllPath = null;
                }
            }
            catch
            {
                FREngine8DllPath = null;
            }
        }

        #endregion
        
        /// <summary>
        /// Library handles keyed by managed thread id; each thread loads the library once and
        /// reuses that handle afterwards. Handles are never freed here. The dictionary is locked
        /// while it is read or filled, since threads share it.
        /// </summary>
        private static Dictionary<int, IntPtr> frDlls = new Dictionary<int, IntPtr>();

        private IEngine engine = null;

        private void InitEngine()
        {
            try
            {
                IntPtr hFREngineDll = IntPtr.Zero;
                GetEngineObject1 getEngineObject = null;

                int managedThreadId = Thread.CurrentThread.ManagedThreadId;
                // The lock spans both the lookup and the insert. For example, two threads with ids
                // 5 and 7 each load and store their own handle, and a later call on thread 5
                // reuses handle 5 without loading again.
                lock (frDlls)
                if (!frDlls.ContainsKey(managedThreadId))
                {
                    hFREngineDll = LoadLibraryEx(FREngine8DllPath, System.IntPtr.Zero, LOAD_WITH_ALTERED_SEARCH_PATH);
                    // A zero handle means the library could not be loaded.
                    if (hFREngineDll == IntPtr.Zero)
                    {
                        throw new COMException();
                    }

                    frDlls[managedThreadId] = hFREngineDll;
                }
                else
                {
                    hFREngineDll = frDlls[managedThreadId];
                }

                //Get GetEngineObject
                getEngineObject = GetProcAddress1(hFREngineDll, "GetEngineObject");
                // A null delegate means the loaded library does not export GetEngineObject.
                if (getEngineObject == null)
                {
                    throw new COMException();
                }

                // The engine is written straight into this instance's field through the ref
                // parameter.
                uint rc = getEngineObject(Encoding.Unicode.GetBytes(SN), null, null, ref engine);

                if (rc != 0)
                {
                    throw new Exception("GetEngineObject returned: " + rc.ToString());
                }
                else
                {
                    if (this.engine == null)
                    {
                        throw new ArgumentNullException("engine");
                    }

                    try
                    {
                        // Both a failure while reading Licenses and an empty license list are
                        // wrapped as a generic OCREngineException.
                        if (this.engine.Licenses.Count == 0)
                        {
                            throw new Exception(Resources.strEngineLicense);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new OCREngineException(OCREngineError.generic, ex);
                    }
                }
            }
            catch (COMException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public FREngine8Loader()
        {
            bool fREngineAvailable = FREngine8Loader.IsFREngine8DllAvailable;
        }

        public FREngine.IEngine Engine
        {
            get
            {
                // The field is set by the native call before the license check, so if that check
                // throws, a later read finds engine non-null and returns it without running
                // InitEngine again.
                if (this.engine == null)
                {
                    InitEngine();
                }

                return this.engine;
            }
        }

        public static bool IsFREngine8DllAvailable
        {
            get
            {
                return (FREngine8DllPath != null);
            }
        }

        public void Dispose()
        {
            // Only the reference is dropped; the thread's library handle stays in frDlls.
            engine = null;
        }
    }
}
