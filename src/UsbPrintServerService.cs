/*
 * Hosts a PrintServer as a Windows service: the constructor creates one server, OnStart loads
 * fresh settings and passes them to RunServer, and OnStop calls StopServer on that same instance.
 */
using UsbPrinter;
using System;
using System.ServiceProcess;

namespace UsbPrintServerService
{
    public class UsbPrintServerService : ServiceBase
    {
        private System.ComponentModel.IContainer components = null;
        private readonly PrintServer _printServer;

        public UsbPrintServerService()
        {
            InitializeComponent();
            _printServer = new PrintServer();
        }

        protected override void OnStart(string[] args)
        {
            // Failures while loading settings or starting the server are passed on, so the start
            // fails and the host reports why.
            var settings = LoadSettings();
            _printServer.RunServer(settings);
        }

        protected override void OnStop()
        {
            // Exceptions from StopServer are swallowed so the stop request still completes.
            try
            {
                _printServer.StopServer();
            }
            catch (Exception)
            {
            }
        }

        private static PrintServerSettings LoadSettings()
        {
            var res = new PrintServerSettings();
            // A new settings object is loaded on every start, so edited settings apply after a
            // restart.
            res.Load();
            return res;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.AutoLog = false;
            this.ServiceName = "UsbPrintServerService";
        }
    }
}
