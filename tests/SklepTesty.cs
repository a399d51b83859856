/*
 * Tests the Sklep module through ISklep, the way the host program would call it, against a single
 * SklepLokalny shared by the class. xUnit builds a new instance for each test, so the constructor
 * runs before each one. It makes the module the host's Program.ProviderSklepowy, points the static
 * configuration at the local servers, sets the prefix "MG-" and the key, and clears the recorded
 * calls. Because the configuration and the provider are static and shared, test parallelisation is
 * switched off for the whole assembly. The tests cover capability flags, built addresses, the
 * settings page, package upload and import, the photo list, order download and status changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SynchronizatorECommerce2Ksiegowy;
using SynchronizatorECommerce2Ksiegowy.Properties;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MagentoSklep.Testy
{
    /// <summary>
    /// Zadania modułu sklepu, wywoływane tak jak robi to program główny, na sklepie na tym komputerze.
    /// </summary>
    public class SklepTesty : IClassFixture<SklepLokalny>
    {
        private readonly SklepLokalny sklep;
        /// <summary>
        /// The same object is assigned to Program.ProviderSklepowy, because the host helpers
        /// (Helpers, FTP) read their addresses through that static field.
        /// </summary>
        private readonly ISklep modul;

        public SklepTesty(SklepLokalny sklep)
        {
            this.sklep = sklep;
            Program.ProviderSklepowy = modul = new Sklep();
            Konfiguracja.PelnyAdresSklepuHttp = sklep.AdresHTTP;
            Konfiguracja.SerwerFTP = sklep.AdresFTP;
            // An empty directory places the shop files at the FTP root. One test sets it to
            // "sklep", and this line resets it for the next test.
            Konfiguracja.KatalogNaSklepie = "";
            Konfiguracja.KatalogWybranegoProfilu = sklep.KatalogProfilu;
            Konfiguracja.PrefixZamówienZeSklepu = "MG-";
            // The key is set through Settings, because Konfiguracja only exposes a getter for it.
            Settings.Default.Klucz = "KLUCZ-TESTU";
            sklep.Odpowiedz = "OK";
            // The fixture outlives each test, so calls and the reply text left by an earlier test
            // are cleared here.
            sklep.Wywolania.Clear();
        }

        [Fact]
        public void MozliwosciSklepu()
        {
            // The flags are compared in order: export and import of products, and order download
            // and status sync, are supported. The other seven give false.
            Assert.Equal(
                new[] { true, true, false, false, false, true, true, false, false, false, false },
                new[] { modul.ObslugujeEksportTowarow(), modul.ObslugujeImportTowarow(), modul.ImportZdjecPoStronieSklepu(), modul.WymagaDużejPaczki(), modul.WymagaCechDlaMalejpaczki(), modul.ObsługujePobieranieZamówień(), modul.ObsługujeSynchronizacjęStatusówZamówień(), modul.ObsługujePobieranieDostaw(), modul.ObsługujePobieraniePlatnosci(), modul.ObsługujePobieranieKategorii(), modul.AdresSklepuBezFormatowania() });
            Assert.Null(modul.MaksymalnyRozmiarZdjecia());
            Assert.Empty(modul.PobierzDostawy());
            Assert.Empty(modul.PobierzPlatnosci());
            Assert.Empty(modul.PobierzListeKateogrii());
            Assert.Empty(modul.PobierzTowary());
        }

        [Fact]
        public void StartLadujeModulZNazwaWersjaIPlatnosciami()
        {
            // Main prints its result to the console, so output is captured in a StringWriter.
            TextWriter konsola = Console.Out;
            StringWriter wyjscie = new StringWriter();
            Console.SetOut(wyjscie);
            try
            {
                // With "NazwaSklepu", Main loads MagentoSklep.dll, replaces
                // Program.ProviderSklepowy with a new instance, sets its version from the
                // assembly, calls the method by reflection and prints the returned name.
                Program.Main(new[] { "NazwaSklepu" });
            }
            finally
            {
                // Restored in finally so that a failure in Main cannot leave later output going to
                // the StringWriter.
                Console.SetOut(konsola);
            }
            Assert.Equal("Magento", wyjscie.ToString().Trim());
            Assert.Equal(typeof(Sklep).Assembly.GetName().Version.ToString(), Program.ProviderSklepowy.Wersja());
            Assert.NotEmpty(Program.ProviderSklepowy.AdresSklepuDoPrzyciskuOProgramie());
            Dictionary<string, string> platnosci = Program.ProviderSklepowy.RodzajePlatnosci();
            Assert.Equal(13, platnosci.Count);
            Assert.Contains("Płatność za pobraniem przy odbiorze", platnosci.Keys);
            Assert.Contains("PayByNet", platnosci.Keys);
        }

        [Fact]
        public void AdresyFTPBezKataloguNaSklepieIZNim()
        {
            string ftp = sklep.AdresFTP;
            Assert.Equal(ftp + "towaryMaly.xml", modul.AdresFTPWrzuceniaMalejPaczki());
            Assert.Equal(ftp + "towary.xml", modul.AdresFTPWrzuceniaDuzejPaczki());
            Assert.Equal(ftp + "import/towary.csv", modul.AdresFTPWrzuceniaCSV());
            Assert.Equal(ftp + "zamowienia.xml", modul.AdresFTPPobieraniaZamowien());
            Konfiguracja.KatalogNaSklepie = "sklep";
            Assert.Equal(ftp + "sklep/towaryMaly.xml", modul.AdresFTPWrzuceniaMalejPaczki());
            Assert.Equal(ftp + "sklep/towary.xml", modul.AdresFTPWrzuceniaDuzejPaczki());
            Assert.Equal(ftp + "sklep/import/towary.csv", modul.AdresFTPWrzuceniaCSV());
            Assert.Equal(ftp + "sklep/zamowienia.xml", modul.AdresFTPPobieraniaZamowien());
            Assert.Equal(ftp + "sklep/media/catalog/product/", modul.AdresFTPWrzuceniaPlikow());
        }

        [Fact]
        public void AdresySkryptowISciezkiLokalne()
        {
            string http = sklep.AdresHTTP;
            // Both package kinds call the same import script with the key as lic and logi=0.
            Assert.Equal(http + "integrator/xml_in.php?lic=KLUCZ-TESTU&logi=0", modul.AdresWywolaniaMalejPaczki());
            Assert.Equal(http + "integrator/xml_in.php?lic=KLUCZ-TESTU&logi=0", modul.AdresWywolaniaDuzejPaczki());
            Assert.Equal(http + "integrator/xml_out.php?lic=KLUCZ-TESTU", modul.AdresWywolaniaPobieraniaZamowien());
            // Only the confirmation carries a 32-hex-digit klucz before the ID. The status change
            // below passes just the ID.
            Assert.Equal(http + "integrator/order_confirm.php?klucz=e06e6238a7964ef15dafb879bc1a3d28&ID=105", modul.AdresPotwierdzeniaZamowienia("105"));
            Assert.Equal(http + "integrator/order_finish.php?ID=105", modul.AdresZmianyStatusuZamowienia("105"));
            Assert.Equal(http, modul.AdresSprawdzanieLicencjiSklepu());
            Assert.Equal(http, modul.AdresSynchronizacji());
            // Provider sync and error reporting give empty strings. The license and sync addresses
            // are the bare shop address.
            Assert.Equal("", modul.AdresSynchronizacjiProvidera("x"));
            Assert.Equal("", modul.AdresWysylaniaBledow());
            Assert.Equal("", modul.AdresWysylaniaBledow("105", "błąd"));
            // KatalogProfilu already ends in "/", so the local package paths are plain
            // concatenation.
            Assert.Equal(sklep.KatalogProfilu + "towary.xml", modul.ITranslacjaDuzaPaczka());
            Assert.Equal(sklep.KatalogProfilu + "towaryMaly.xml", modul.ITranslacjaMalaPaczka());
        }

        [Fact]
        public void StronaUstawienZmieniaAdresSklepu()
        {
            // The settings list holds exactly one control, and its text boxes come in the order
            // the fields were added.
            TabKonfiguracja1 strona = Assert.IsType<TabKonfiguracja1>(Assert.Single(modul.PobierzListeUstawien()));
            List<TextBox> pola = strona.Controls.OfType<TextBox>().ToList();
            Assert.Equal(new[] { sklep.AdresHTTP, sklep.AdresFTP, "", "MG-" }, pola.Select(pole => pole.Text));
            // Setting Text raises TextChanged, which writes straight to Konfiguracja, so the next
            // address is built from the new value.
            pola[0].Text = "http://sklep.test/";
            Assert.Equal("http://sklep.test/integrator/xml_out.php?lic=KLUCZ-TESTU", modul.AdresWywolaniaPobieraniaZamowien());
        }

        [Fact]
        public void ImportDuzejIMalejPaczki()
        {
            // The package file is prepared in the profile directory and rewritten for the second
            // import.
            string plik = sklep.KatalogProfilu + "paczka.xml";
            // A leftover small package is planted to show that the large import deletes it from
            // FTP before uploading.
            File.WriteAllText(Path.Combine(sklep.KatalogFTP, "towaryMaly.xml"), "<stara/>");
            File.WriteAllText(plik, "<towary>duża</towary>");
            modul.ZaimportujDużąPaczkęNaSklepie(plik);
            Assert.False(File.Exists(Path.Combine(sklep.KatalogFTP, "towaryMaly.xml")));
            Assert.Equal("<towary>duża</towary>", File.ReadAllText(Path.Combine(sklep.KatalogFTP, "towary.xml")));
            File.WriteAllText(plik, "<towary>mała</towary>");
            modul.ZaimportujMałąPaczkęNaSklepie(plik);
            Assert.False(File.Exists(Path.Combine(sklep.KatalogFTP, "towary.xml")));
            Assert.Equal("<towary>mała</towary>", File.ReadAllText(Path.Combine(sklep.KatalogFTP, "towaryMaly.xml")));
            // Each import makes one HTTP call to the same script, so two identical calls are
            // recorded.
            Assert.Equal(new[] { "/integrator/xml_in.php?lic=KLUCZ-TESTU&logi=0", "/integrator/xml_in.php?lic=KLUCZ-TESTU&logi=0" }, sklep.Wywolania);
        }

        [Fact]
        public void ListaZdjecSklepu()
        {
            // With an empty shop directory, the photo directory is media/catalog/product at the
            // FTP root.
            string katalog = Path.Combine(sklep.KatalogFTP, "media/catalog/product");
            Directory.CreateDirectory(katalog);
            File.WriteAllText(Path.Combine(katalog, "a.jpg"), "a");
            File.WriteAllText(Path.Combine(katalog, "b.png"), "b");
            // The list is sorted first, because FTP does not fix the listing order.
            Assert.Equal(new[] { "a.jpg", "b.png" }, modul.PobierzListeZdjec().OrderBy(nazwa => nazwa));
        }

        [Fact]
        public void ZamowieniaZOdpowiedziSkryptuALubZFTP()
        {
            string zamowienia = sklep.KatalogProfilu + "zamowienia.xml";
            // In the first case, the script's XML reply is saved as zamowienia.xml in the profile
            // directory.
            sklep.Odpowiedz = "<zamowienia><zamowienie numer=\"105\">Jan Kowalski</zamowienie></zamowienia>";
            modul.PobierzZamowienia();
            Assert.Equal(sklep.Odpowiedz, File.ReadAllText(zamowienia));
            Assert.Equal(new[] { "/integrator/xml_out.php?lic=KLUCZ-TESTU" }, sklep.Wywolania);
            // In the second case, the reply is 50 'x' characters, and the file downloaded from the
            // shop's FTP replaces it instead.
            sklep.Odpowiedz = new string('x', 50);
            File.WriteAllText(Path.Combine(sklep.KatalogFTP, "zamowienia.xml"), "<zamowienia>z FTP</zamowienia>");
            modul.PobierzZamowienia();
            Assert.Equal("<zamowienia>z FTP</zamowienia>", File.ReadAllText(zamowienia));
        }

        [Fact]
        public void StatusyTylkoZamowienZPrefiksem()
        {
            // Only numbers starting with the prefix "MG-" get a status call, with the prefix
            // removed: "MG-105" gives ID=105, and "FV-7" is skipped.
            List<ZamowienieGlobal> lista = new List<ZamowienieGlobal> { new ZamowienieGlobal { Numer = "MG-105" }, new ZamowienieGlobal { Numer = "FV-7" } };
            modul.ZmienStatusyZamowien(lista);
            Assert.Equal(new[] { "/integrator/order_finish.php?ID=105" }, sklep.Wywolania);
            sklep.Wywolania.Clear();
            // With an empty prefix, neither order produces a call.
            Konfiguracja.PrefixZamówienZeSklepu = "";
            modul.ZmienStatusyZamowien(lista);
            Assert.Empty(sklep.Wywolania);
        }
    }
}
