using System.ServiceProcess;

namespace PDFAService
{
    /// <summary>
    /// The service Office2PDFASVC: converts the folders of the Office2PDFA.xml beside the program
    /// and publishes the statistics over remoting as Office2PDF.Svc.exe.config says.
    /// </summary>
    public class Office2PDFService : ServiceBase
    {
        public Office2PDFService()
        {
            this.ServiceName = "Office2PDFASVC";
        }

        protected override void OnStart(string[] args)
        {
            Office2PDF.Application.StartService();
        }

        protected override void OnStop()
        {
            Office2PDF.Application.StopService();
        }

        static void Main()
        {
            ServiceBase.Run(new Office2PDFService());
        }
    }
}
