using System.ServiceProcess;

namespace UsbPrintServerService
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            // The service control manager starts this process, and ServiceBase.Run blocks until
            // every listed service has stopped.
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[]
            {
                new UsbPrintServerService()
            };
            ServiceBase.Run(ServicesToRun);
        }
    }
}
