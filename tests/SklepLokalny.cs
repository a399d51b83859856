/*
 * Runs a small local shop for the tests: a pyftpdlib FTP server started through python3 over a
 * temporary directory, and an HttpListener that records the path and query of each request and
 * answers with the Odpowiedz text. The constructor picks two loopback ports, starts both servers,
 * runs the HTTP loop on a background thread and then polls the FTP port until it accepts
 * connections. Dispose stops both servers and deletes both temporary directories.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace MagentoSklep.Testy
{
    /// <summary>
    /// Sklep na tym komputerze: serwer FTP (pyftpdlib) w katalogu tymczasowym
    /// i serwer HTTP, który zapisuje wywołane adresy i odpowiada ustalonym tekstem.
    /// </summary>
    public sealed class SklepLokalny : IDisposable
    {
        /// <summary>Katalog serwowany przez FTP.</summary>
        public readonly string KatalogFTP = NowyKatalog();

        /// <summary>Katalog profilu, zakończony separatorem.</summary>
        public readonly string KatalogProfilu = NowyKatalog() + "/";

        /// <summary>Adres serwera FTP.</summary>
        public readonly string AdresFTP;

        /// <summary>Adres serwera HTTP.</summary>
        public readonly string AdresHTTP;

        /// <summary>Ścieżki z zapytaniem, o które pytano serwer HTTP.</summary>
        public readonly List<string> Wywolania = new List<string>();

        /// <summary>Tekst, którym odpowiada serwer HTTP.</summary>
        public string Odpowiedz = "OK";

        /// <summary>
        /// The python3 child process. Its standard error is redirected and drained by
        /// BeginErrorReadLine so that the server cannot stall on a full pipe.
        /// </summary>
        private readonly Process serwerFTP;
        private readonly HttpListener serwerHTTP = new HttpListener();

        public SklepLokalny()
        {
            // The FTP port is kept in a variable because it is needed both in the server's
            // arguments and in the readiness check below.
            int portFTP = WolnyPort();
            AdresFTP = "ftp://127.0.0.1:" + portFTP + "/";
            AdresHTTP = "http://127.0.0.1:" + WolnyPort() + "/";
            serwerFTP = Process.Start(new ProcessStartInfo("/usr/bin/python3", "-m pyftpdlib -i 127.0.0.1 -p " + portFTP + " -w -d " + KatalogFTP)
            {
                UseShellExecute = false,
                RedirectStandardError = true
            });
            // No ErrorDataReceived handler is attached, so the lines that are read are dropped.
            serwerFTP.BeginErrorReadLine();
            // HttpListener requires a prefix that ends in "/", which AdresHTTP does.
            serwerHTTP.Prefixes.Add(AdresHTTP);
            serwerHTTP.Start();
            // The thread is a background thread so that it does not keep the test process alive.
            new Thread(Obsluguj) { IsBackground = true }.Start();
            // The python process needs time to bind its port. The loop checks up to 101 times,
            // sleeping 100 ms between checks, which is about 10 seconds, before giving up.
            for (int proba = 0; !Odpowiada(portFTP); proba++)
            {
                if (proba == 100)
                {
                    throw new InvalidOperationException("Serwer FTP nie wystartował.");
                }
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Serves one request at a time. After serwerHTTP.Stop in Dispose, GetContext throws, and
        /// the catch ends the thread.
        /// </summary>
        private void Obsluguj()
        {
            while (serwerHTTP.IsListening)
            {
                HttpListenerContext kontekst;
                try
                {
                    kontekst = serwerHTTP.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                // The lock serialises writes from this thread to the list that the test thread
                // reads and clears.
                lock (Wywolania)
                {
                    // Records entries such as "/integrator/xml_in.php?lic=KLUCZ-TESTU&logi=0",
                    // without scheme or host.
                    Wywolania.Add(kontekst.Request.Url.PathAndQuery);
                }
                // Odpowiedz is read again for each request, so a test can change the reply between
                // calls.
                byte[] tresc = Encoding.UTF8.GetBytes(Odpowiedz);
                kontekst.Response.OutputStream.Write(tresc, 0, tresc.Length);
                kontekst.Response.Close();
            }
        }

        /// <summary>
        /// The port counts as ready once a TCP connection succeeds. A refused connection gives
        /// false.
        /// </summary>
        private static bool Odpowiada(int port)
        {
            try
            {
                new TcpClient("127.0.0.1", port).Close();
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        /// <summary>
        /// Binding to port 0 lets the operating system pick a free port. The listener is then
        /// stopped, and the number is reused.
        /// </summary>
        private static int WolnyPort()
        {
            TcpListener nasluch = new TcpListener(IPAddress.Loopback, 0);
            nasluch.Start();
            int port = ((IPEndPoint)nasluch.LocalEndpoint).Port;
            nasluch.Stop();
            return port;
        }

        private static string NowyKatalog()
        {
            string katalog = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(katalog);
            return katalog;
        }

        /// <summary>
        /// The order matters: stopping HTTP ends the handler thread, and killing the process and
        /// waiting for it to exit happens before its served directory is deleted.
        /// </summary>
        public void Dispose()
        {
            serwerHTTP.Stop();
            serwerFTP.Kill();
            serwerFTP.WaitForExit();
            Directory.Delete(KatalogFTP, true);
            Directory.Delete(KatalogProfilu, true);
        }
    }
}
