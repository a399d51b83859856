using SynchronizatorECommerce2Ksiegowy;
using SynchronizatorECommerce2Ksiegowy.Properties;
using System.IO;
using System.Collections.Generic;

using System.Windows.Forms;
using System.Drawing;

namespace MagentoSklep
{
    public class Sklep : ISklep
    {
        /// <summary>
        /// Używany przy wywołaniu klasy dziedziczącej po interfejsie ISklep oraz przy starcie modułu.
        /// Zwraca ona true/false w zależności od tego czy sklep implementuje eksportowanie towarów do siebie.
        /// </summary>
        public bool ObslugujeEksportTowarow()
        {
            return true;
        }

        /// <summary>
        /// Używany przy wywołaniu klasy dziedziczącej po interfejsie ISklep w modułach: Producenci, Kategorie, Towary, Czynności początkowe
        /// Zwraca maksymalny rozmiar obrazka w px w postaci obiektu klasy Size lub wartość NULL jeżeli nie ma ograniczenia.
        /// </summary>
        public Size? MaksymalnyRozmiarZdjecia()
        {
            // null means the shop sets no image size limit.
            return null;
        }

        /// <summary>
        /// Zwraca informację czy sklep obsługuje import towarów.
        /// </summary>
        public bool ObslugujeImportTowarow()
        {
            return true;
        }

        /// <summary>
        /// Część adresu dla małej paczki. Służy do wywołania skryptu lokalnie ze sklepu.
        /// </summary>
        public string AdresWywolaniaMalejPaczki()
        {
            // PelnyAdresSklepuHttp is concatenated directly, so it must end with "/" for the
            // script path to be valid. logi=0 is passed to the script on every call.
            return Konfiguracja.PelnyAdresSklepuHttp + "integrator/xml_in.php?lic=" + Konfiguracja.PobierzKlucz() + "&logi=0";
        }

        /// <summary>
        /// Część adresu dla dużej paczki. Służy do wywołania skryptu lokalnie ze sklepu.
        /// </summary>
        public string AdresWywolaniaDuzejPaczki()
        {
            // Identical to the small-package address; both package sizes go through the same
            // xml_in.php script.
            return Konfiguracja.PelnyAdresSklepuHttp + "integrator/xml_in.php?lic=" + Konfiguracja.PobierzKlucz() + "&logi=0";
        }

        /// <summary>
        /// Część adresu służąca sprawdzaniu czy można połączyć się ze sklepem (test połączenia w startowych ustawieniach)
        /// </summary>
        public string AdresSprawdzanieLicencjiSklepu()
        {
            // The connection test calls the bare shop address with no script or key.
            return Konfiguracja.PelnyAdresSklepuHttp;
        }

        /// <summary>
        /// Adres do importu małej paczki do katalogu głównego. W tej linii należy uwzględnić wpisany katalog do którego można sie dostać przez FTP
        /// (do tego katalogu zaloguje sie user ftp, jeżeli nie ma podanego serwera to tak jakby był pusty i w tym miejscu sie od razu zalogował)
        /// </summary>
        public string AdresFTPWrzuceniaMalejPaczki()
        {
            return Konfiguracja.SerwerFTP + (!string.IsNullOrEmpty(Konfiguracja.KatalogNaSklepie) ? Konfiguracja.KatalogNaSklepie + "/" : Konfiguracja.KatalogNaSklepie) + "towaryMaly.xml";
        }

        /// <summary>
        /// Adres do importu duej paczki do katalogu głównego. W tej linii należy uwzględnić wpisany katalog do którego można sie dostać przez FTP
        /// (do tego katalogu zaloguje sie user ftp, jeżeli nie ma podanego serwera to tak jakby był pusty i w tym miejscu sie od razu zalogował)
        /// </summary>
        public string AdresFTPWrzuceniaDuzejPaczki()
        {
            // Same path rule as the small package, with only the file name differing.
            return Konfiguracja.SerwerFTP + (!string.IsNullOrEmpty(Konfiguracja.KatalogNaSklepie) ? Konfiguracja.KatalogNaSklepie + "/" : Konfiguracja.KatalogNaSklepie) + "towary.xml";
        }

        /// <summary>
        /// Adres do wrzucania plików na serwer
        /// </summary>
        public string AdresFTPWrzuceniaPlikow()
        {
            // Same path rule; images go under media/catalog/product in the shop directory.
            return Konfiguracja.SerwerFTP + (!string.IsNullOrEmpty(Konfiguracja.KatalogNaSklepie) ? Konfiguracja.KatalogNaSklepie + "/" : Konfiguracja.KatalogNaSklepie) + "media/catalog/product/";
        }

        /// <summary>
        /// Adres do pobrania dokumentu SyncStatus (jako bajty). Może być (ale nie musi) http://...dokumentSyncStatus
        /// </summary>
        public string AdresSynchronizacji()
        {
            // The sync status is read from the bare shop address.
            return Konfiguracja.PelnyAdresSklepuHttp;
        }

        /// <summary>
        /// Adres do wrzucenia pliku csv (do importu)
        /// </summary>
        public string AdresFTPWrzuceniaCSV()
        {
            // Same path rule; the CSV goes into an import subfolder under the shop directory.
            return Konfiguracja.SerwerFTP + (!string.IsNullOrEmpty(Konfiguracja.KatalogNaSklepie) ? Konfiguracja.KatalogNaSklepie + "/" : Konfiguracja.KatalogNaSklepie) + "import/towary.csv";
        }

        /// <summary>
        /// Metoda używana do wywoływania skryptu na sklepie 
        /// służącego do pobierania zamówień ze sklepu i zapisania do pliku. 
        /// </summary>
        public string AdresWywolaniaPobieraniaZamowien()
        {
            return Konfiguracja.PelnyAdresSklepuHttp + "integrator/xml_out.php?lic=" + Konfiguracja.PobierzKlucz();
        }

        /// <summary>
        /// Adres pod którym ma być zapisany plik po pobraniu go ze sklepu. 
        /// Przez FTP ściągamy plik do tego katalog który jest zdefiniowany w konfiguracji. 
        /// Tu natomiast podajemy te końcową ścieżkę po polaczeniu z FTP.
        /// Najczęściej będzie tak że podamy nazwę pliku - po połączeniu z FTP
        /// nastąpi zalogowanie do katalogu głównego. Jeżeli jednak musi być inaczej:
        /// <code>
        /// FTPmyPaczki (serwer)
        /// FTPmyPaczki -> netshop (katalog głowny na ten sklep)
        /// Należy ustawić Directory.SetCurrentDirectory(katalog Główny zdefinowany w conf + other_katalogi) przed wywołaniem Directory.GetCurrentDirectory() 
        /// oraz paczki = "/xmlpaczki/" + importer.Zamowienia.xml;
        /// </code> 
        /// </summary>
        public string AdresFTPPobieraniaZamowien()
        {
            // Same path rule. This is the FTP fallback source used by PobierzZamowienia when the
            // script response is too short.
            return Konfiguracja.SerwerFTP + (!string.IsNullOrEmpty(Konfiguracja.KatalogNaSklepie) ? Konfiguracja.KatalogNaSklepie + "/" : Konfiguracja.KatalogNaSklepie) + "zamowienia.xml";
        }

        /// <summary>
        /// Adres pod którym znajduje się skrypt potwierdzający zamówienia.
        /// </summary>
        public string AdresPotwierdzeniaZamowienia(string id)
        {
            // The key is derived from the order id through PobierzKlucz(id), unlike the
            // parameterless key used by the other scripts.
            return  Konfiguracja.PelnyAdresSklepuHttp + "integrator/order_confirm.php?klucz=" + Konfiguracja.PobierzKlucz(id) + "&ID=" + id;
        }
        
        /// <summary>
        /// Adres pod którym znajduje się skrypt zmieniający status zamówień.
        /// </summary>
        public string AdresZmianyStatusuZamowienia(string id)
        {
            // Unlike confirmation, this call carries no key and only the bare order ID.
            return Konfiguracja.PelnyAdresSklepuHttp + "integrator/order_finish.php?ID=" + id;
        }

        /// <summary>
        /// Zwracamy listę kontrolek dziedziczących po UserControl z interfejsem. Jako parametr do programu głównego
        /// przkazujemy strukturę typu List -> to na tej strukturze składa sie strona intefejsu sklepowego.
        /// </summary>
        public List<Control> PobierzListeUstawien()
        {
            // The settings page consists of a single tab control.
            List<Control> kontrolki = new List<Control>();
            kontrolki.Add(new TabKonfiguracja1());
            return kontrolki;
        }

        /// <summary>
        /// Zwraca string wykorzystywany w przycisku O programie. Jeżeli pusty to link nie zostanie dodany.
        /// </summary>
        public string AdresSklepuDoPrzyciskuOProgramie()
        {
            // A non-empty value makes the link appear in the About button.
            return "http://producent.example/";
        }

        /// <summary>
        /// Zwraca nazwę sklepu
        /// </summary>
        public string NazwaSklepu()
        {
            return "Magento";
        }

        /// <summary>Przechowuje wersję</summary>
        private string _wersja = string.Empty;

        /// <summary>
        /// Zwraca wersję
        /// </summary>
        public string Wersja()
        {
            return _wersja;
        }
        
       

        /// <summary>
        /// Ustawia wersję
        /// </summary>
        public void Wersja(string wersja)
        {
            _wersja = wersja;
        }
        
        
        /// <summary>
        /// Zwraca listę rodzajów płatności dostępnych na sklepie.
        /// </summary>
        public Dictionary<string, string> RodzajePlatnosci()
        {
            // Only the keys carry the payment names and every value is empty. A duplicate key here
            // would throw when the dictionary is built. The capacity of 20 leaves room above the
            // 13 entries.
            return new Dictionary<string, string>(20) { { "Płatność za pobraniem przy odbiorze", "" }, { "Przedpłata na konto bankowe", "" }, { "mTransfer", "" }, { "MultiTransfer", "" }, { "DotPay.pl", "" }, { "Przelewy24.pl", "" }, { "Płatności.pl", "" }, { "PayPal", "" }, { "Raty Żagiel", "" }, { "Moneybookers", "" }, { "Punkty", "" }, { "Płatność e-Przelewem", "" }, { "PayByNet", "" } };
        }

        /// <summary>
        /// Zwraca ścieżkę dużej paczki w katalogu wybranego profilu.
        /// </summary>
        public string ITranslacjaDuzaPaczka()
        {
            // KatalogWybranegoProfilu is concatenated directly, so it must end with a path
            // separator. The file name matches the one used for the FTP upload of the large
            // package.
            return Konfiguracja.KatalogWybranegoProfilu + "towary.xml";
        }

        /// <summary>
        /// Zwraca ścieżkę małej paczki w katalogu wybranego profilu.
        /// </summary>
        public string ITranslacjaMalaPaczka()
        {
            // The file name matches the one used for the FTP upload of the small package.
            return Konfiguracja.KatalogWybranegoProfilu + "towaryMaly.xml";
        }

        /// <summary>
        /// Zwraca adres synchronizacji dla danego providera. Sklep go nie używa.
        /// </summary>
        public string AdresSynchronizacjiProvidera(string provider)
        {
            // An empty address means provider synchronization is not used.
            return "";
        }
        
        /// <summary>
        /// Zwraca adres używany przy wysyłaniu raportów z błędów. Jeśli pusty to błędy nie będą wysyłane.
        /// </summary>
        public string AdresWysylaniaBledow()
        {
            // An empty address disables sending error reports.
            return "";
        }

        /// <summary>
        /// Zwraca adres używany przy wysyłaniu raportów z błędów. Jeśli pusty to błędy nie będą wysyłane.
        /// </summary>
        public string AdresWysylaniaBledow(string idzamowienia, string trescbledu)
        {
            // Also empty, so error reports with an order id and message are never sent either.
            return "";
        }

        /// <summary>
        /// Funkcja służy do wczytywania dużej paczki na sklep za pomocą metod obsługiwanych przez sklep.
        /// </summary>
        /// <param name="nazwaPliku">W tym parametrze podawana jest nazwa pobieranego pliku. Używana do funkcji FTP.</param>
        public void ZaimportujDużąPaczkęNaSklepie(string nazwaPliku)
        {
            // Old files are deleted before sending, so each import starts without leftovers from a
            // previous run.
            Helpers.SkasujStarePliki();
            // false selects the large package; the small package passes true.
            Helpers.WyślijPlikXMLNaSklepIZaimportujGo(nazwaPliku, false);
        }

        /// <summary>
        /// Zwraca listę zdjęć znajdujących się na sklepie.
        /// </summary>
        public List<string> PobierzListeZdjec()
        {
            return FTP.PobierzListeZdjecSklepu();
        }

        /// <summary>
        /// Funkcja odpowiedzialna za pobieranie nowych zamówień ze sklepu. 
        /// Jeżeli strona zwróciła treść zamówień, zapisujemy ją do pliku.
        /// W przeciwnym razie pobieramy plik za pomocą FTP. 
        /// </summary>
        public void PobierzZamowienia()
        {
            string adres = Program.ProviderSklepowy.AdresWywolaniaPobieraniaZamowien();
            // Only the part before '?' is logged, so the licence key in the query string stays out
            // of the log.
            Log.Tip(@"Wywołanie importu zamówień z " + adres.Split('?')[0]);
            string result = Wywolania.WywolajStrone(adres);
            // The five-second pause runs in both branches, so every order fetch takes at least
            // that long, even when the page already returned the orders.
            System.Threading.Thread.Sleep(5000);
            Log.Tip("Pobieranie pliku zamówień");
            // A response of 50 characters or fewer is not treated as order content. In that case
            // the file is taken over FTP from the address built by AdresFTPPobieraniaZamowien,
            // overwriting the profile's zamowienia.xml either way.
            if (result.Length > 50) // strona zwróciła treść zamówień
            {
                Log.Tip("Pobieranie zamówień z tego co zwróciła strona");
                File.WriteAllText(Konfiguracja.KatalogWybranegoProfilu + "zamowienia.xml", result);
            }
            else
            {
                // pobieramy za pomocą FTP
                FTP.TakeFTP(Konfiguracja.KatalogWybranegoProfilu + @"zamowienia.xml", Program.ProviderSklepowy.AdresFTPPobieraniaZamowien());
            }
        }

        /// <summary>
        /// Funkcja służy do wczytywania małej paczki na sklep za pomocą metod obsługiwanych przez sklep.
        /// </summary>
        /// <param name="nazwaPliku">W tym parametrze podawana jest nazwa pobieranego pliku. Używana do funkcji FTP.</param>
        public void ZaimportujMałąPaczkęNaSklepie(string nazwaPliku)
        {
            Helpers.SkasujStarePliki();
            // true selects the small package.
            Helpers.WyślijPlikXMLNaSklepIZaimportujGo(nazwaPliku, true);
        }

        /// <summary>
        /// Zwraca informację czy sklep obsługuje import zdjęć.
        /// </summary>
        public bool ImportZdjecPoStronieSklepu()
        {
            // false means images are not imported by the shop itself.
            return false;
        }

        /// <summary>
        /// Zwraca informację czy sklep wymaga dużej paczki podczas aktualizacji danych
        /// </summary>
        public bool WymagaDużejPaczki()
        {
            // Updates can go through the small package alone.
            return false;
        }

        /// <summary>
        /// Zwraca informację czy sklep obsługuje pobieranie zamówień.
        /// </summary>
        public bool ObsługujePobieranieZamówień()
        {
            return true;
        }

        /// <summary>
        /// Informacja czy adres sklepu ma dodawany http:// do adresu bez formatowania
        /// </summary>
        public bool AdresSklepuBezFormatowania() {      
            return false;
        }

        /// <summary>
        /// Zmienia status zamówień na stronie sklepowej o ile obsługuje to sklep.
        /// </summary>
        /// <param name="listaZamowien"></param>
        public void ZmienStatusyZamowien(List<SynchronizatorECommerce2Ksiegowy.ZamowienieGlobal> listaZamowien)
        {
             // An empty prefix would match every order number, so the whole update is skipped and
             // only a log line is written.
             if (!string.IsNullOrEmpty(Konfiguracja.PrefixZamówienZeSklepu))
             {
                 foreach (var zam in listaZamowien)
                 {
                     // Numbers without the prefix are skipped without any log entry, so orders
                     // from other sources never reach the shop script.
                     if (zam.Numer.StartsWith(Konfiguracja.PrefixZamówienZeSklepu))
                     {
                         // Replace strips every occurrence of the prefix, not just the leading
                         // one, before trimming. For example, prefix "MG-" and number "MG-105"
                         // give ID=105.
                         string adres = AdresZmianyStatusuZamowienia(zam.Numer.Replace(Konfiguracja.PrefixZamówienZeSklepu, "").Trim());
                         Log.Tip("Wywołanie zmiany statusu zamówienia " + zam.Numer + " z " + adres);
                         Wywolania.WywolajStrone(adres);
                     }
                 }
                 Log.Tip("Zakończono aktualizację statusów.");
             }
             else
             {
                 Log.Tip("Prefix zamówień ze sklepu jest pusty. Statusy nie zostaną zaktualizowane.");
             }
        }

        /// <summary>
        /// Zwraca informację czy sklep obsługuje zmianę statusu na sklepie.
        /// </summary>
        public bool ObsługujeSynchronizacjęStatusówZamówień()
        {
            return true;
        }

        /// <summary>
        /// Zwraca informację czy sklep obsługuje pobieranie dostawy
        /// </summary>
        public bool ObsługujePobieranieDostaw()
        {
            return false;
        }

        /// <summary>
        /// Zwraca listę dostaw dostępnych w sklepie.
        /// </summary>
        public List<string> PobierzDostawy()
        {
            // An empty list matches ObsługujePobieranieDostaw returning false.
            return new List<string>(0);
        }

        /// <summary>
        /// Usuwa producentów z bazy sklepowej.
        /// </summary>
        public void UsunProducentow()
        {
            // These operations only inform the user; nothing is deleted on the shop.
            MessageBox.Show("Sklep nie obsługuje tego mechanizmu");
        }

        /// <summary>
        /// Usuwa kategorie z bazy sklepowej.
        /// </summary>
        public void UsunKategorie()
        {
            MessageBox.Show("Sklep nie obsługuje tego mechanizmu");
        }

        /// <summary>
        /// Usuwa towary z bazy sklepowej.
        /// </summary>
        public void UsunTowary()
        {
            MessageBox.Show("Sklep nie obsługuje tego mechanizmu");
        }

        /// <summary>
        /// Usuwa zdjęcia z bazy sklepowej.
        /// </summary>
        public void UsunZdjecia()
        {
            MessageBox.Show("Sklep nie obsługuje tego mechanizmu");
        }


        /// <summary>
        /// Zwraca informację czy sklep obsługuje pobieranie platnosci.
        /// </summary>
        public bool ObsługujePobieraniePlatnosci()
        {
            return false;
        }

        /// <summary>
        /// Zwraca listę płatności dostępnych w sklepie.
        /// </summary>
        public List<string> PobierzPlatnosci()
        {
            // An empty list matches ObsługujePobieraniePlatnosci returning false.
            return new List<string>(0);
        }

        /// <summary>
        /// Zwraca informację czy sklep obsługuje pobieranie kategorii.
        /// </summary>
        public bool ObsługujePobieranieKategorii()
        {
            return false;
        }

        /// <summary>
        /// Zwraca aktualną listę kategorii.
        /// </summary>
        public List<string> PobierzListeKateogrii()
        {
            // An empty list matches ObsługujePobieranieKategorii returning false.
            return new List<string>(0);
        }

        /// <summary>
        /// Zwraca informację czy sklep wymaga cech dla małej paczki
        /// </summary>
        public bool WymagaCechDlaMalejpaczki()
        {
            return false;
        }

        /// <summary>
        /// Zwraca listę towarów ze sklepu.
        /// </summary>
        public List<Towar> PobierzTowary()
        {
            // Always returns an empty list; products are never read back from the shop.
            return new List<Towar>(0);
        }
    }
}
