/*
 * Accepts TCP connections on a background thread and appends each connection's bytes to the
 * printer path, one connection at a time. RunServer must run before StopServer, whose Stop call
 * ends the accept loop.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace UsbPrinter
{
    /// <summary>
    /// Listens on a TCP port and writes each connection's bytes, as one raw job, to the printer.
    /// </summary>
    public class PrintServer
    {
        private TcpListener _listener;

        public void RunServer(PrintServerSettings settings)
        {
            _listener = new TcpListener(IPAddress.Any, settings.Port);
            _listener.Start();
            // Passing a local copy keeps the thread bound to this listener even if a later
            // RunServer call replaces the field.
            var listener = _listener;
            new Thread(() => Serve(listener, settings.PrinterPath)) { IsBackground = true }.Start();
        }

        public void StopServer()
        {
            _listener.Stop();
        }

        private static void Serve(TcpListener listener, string printerPath)
        {
            try
            {
                // Stopping the listener makes the pending accept throw, and the outer catches turn
                // that into a quiet exit of this loop.
                while (true)
                {
                    using (var client = listener.AcceptTcpClient())
                    using (var printer = new FileStream(printerPath, FileMode.Append, FileAccess.Write))
                    {
                        try
                        {
                            // Copies until the client closes its side; a dropped connection's
                            // IOException is swallowed so the next client is still served.
                            client.GetStream().CopyTo(printer);
                        }
                        catch (IOException)
                        {
                        }
                    }
                }
            }
            catch (SocketException)
            {
            }
            catch (InvalidOperationException)
            {
            }
        }
    }
}
