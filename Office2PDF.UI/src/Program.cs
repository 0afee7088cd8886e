using System;

namespace Office2PDF.UI
{
    static class Program
    {
        /// <summary>
        /// "/service" makes the window control the service Office2PDFASVC; without it the folders
        /// are converted in this process. Both read the Office2PDFA.xml beside the program.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Office2PDF.Application.IsService = Array.Exists(args,
                a => string.Equals(a, "/service", StringComparison.OrdinalIgnoreCase));
            System.Windows.Forms.Application.EnableVisualStyles();
            string path = System.IO.Path.Combine(NETCommon.Shell.Folders.GetCurrentProcessFolder(), "Office2PDFA.xml");
            using (Office2PDF.Application app = new Office2PDF.Application(path))
            {
                System.Windows.Forms.Application.Run(new MainForm(app));
            }
        }
    }
}
