// Zastępuje program główny (hosta): dziennik, wywołania HTTP i operacje FTP, z których korzysta moduł sklepu.
// Sam program główny nie jest tu dostępny.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace SynchronizatorECommerce2Ksiegowy
{
    /// <summary>
    /// Dziennik programu głównego.
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// Zapisuje wiersz w dzienniku (na konsoli).
        /// </summary>
        public static void Tip(string tekst)
        {
            Console.WriteLine(tekst);
        }
    }

    /// <summary>
    /// Wywołania stron sklepu.
    /// </summary>
    public static class Wywolania
    {
        /// <summary>
        /// Wywołuje stronę (HTTP GET) i zwraca jej treść jako tekst UTF-8.
        /// </summary>
        public static string WywolajStrone(string adres)
        {
            using (WebClient klient = new WebClient { Encoding = Encoding.UTF8 })
            {
                return klient.DownloadString(adres);
            }
        }
    }

    /// <summary>
    /// Operacje na serwerze FTP sklepu.
    /// </summary>
    public static class FTP
    {
        /// <summary>
        /// Pobiera plik z serwera FTP do ścieżki lokalnej.
        /// </summary>
        public static void TakeFTP(string sciezkaLokalna, string adres)
        {
            using (WebClient klient = new WebClient())
            {
                klient.DownloadFile(adres, sciezkaLokalna);
            }
        }

        /// <summary>
        /// Zwraca nazwy plików w katalogu zdjęć sklepu na serwerze FTP.
        /// </summary>
        public static List<string> PobierzListeZdjecSklepu()
        {
            FtpWebRequest zadanie = (FtpWebRequest)WebRequest.Create(Program.ProviderSklepowy.AdresFTPWrzuceniaPlikow());
            zadanie.Method = WebRequestMethods.Ftp.ListDirectory;
            using (WebResponse odpowiedz = zadanie.GetResponse())
            using (StreamReader czytnik = new StreamReader(odpowiedz.GetResponseStream(), Encoding.UTF8))
            {
                return czytnik.ReadToEnd().Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(Path.GetFileName).ToList();
            }
        }
    }

    /// <summary>
    /// Wysyłanie paczek na sklep.
    /// </summary>
    public static class Helpers
    {
        /// <summary>
        /// Usuwa z serwera FTP paczki pozostawione przez wcześniejszy import; brak pliku nie jest błędem.
        /// </summary>
        public static void SkasujStarePliki()
        {
            foreach (string adres in new[] { Program.ProviderSklepowy.AdresFTPWrzuceniaMalejPaczki(), Program.ProviderSklepowy.AdresFTPWrzuceniaDuzejPaczki() })
            {
                FtpWebRequest zadanie = (FtpWebRequest)WebRequest.Create(adres);
                zadanie.Method = WebRequestMethods.Ftp.DeleteFile;
                try
                {
                    zadanie.GetResponse().Close();
                }
                catch (WebException wyjatek) when ((wyjatek.Response as FtpWebResponse)?.StatusCode == FtpStatusCode.ActionNotTakenFileUnavailable)
                {
                }
            }
        }

        /// <summary>
        /// Wysyła plik na adres FTP małej (true) lub dużej (false) paczki i wywołuje skrypt importu sklepu.
        /// </summary>
        public static void WyślijPlikXMLNaSklepIZaimportujGo(string nazwaPliku, bool malaPaczka)
        {
            ISklep sklep = Program.ProviderSklepowy;
            using (WebClient klient = new WebClient())
            {
                klient.UploadFile(malaPaczka ? sklep.AdresFTPWrzuceniaMalejPaczki() : sklep.AdresFTPWrzuceniaDuzejPaczki(), nazwaPliku);
            }
            Log.Tip(Wywolania.WywolajStrone(malaPaczka ? sklep.AdresWywolaniaMalejPaczki() : sklep.AdresWywolaniaDuzejPaczki()));
        }
    }
}
