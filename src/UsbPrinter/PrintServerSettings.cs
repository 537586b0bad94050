using System.Configuration;

namespace UsbPrinter
{
    /// <summary>
    /// The print server's settings, read from the appSettings of the exe's config.
    /// </summary>
    public class PrintServerSettings
    {
        public int Port { get; set; }
        public string PrinterPath { get; set; }

        public void Load()
        {
            Port = int.Parse(ConfigurationManager.AppSettings["Port"]);
            PrinterPath = ConfigurationManager.AppSettings["PrinterPath"];
        }
    }
}
