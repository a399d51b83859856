// Zastępuje program główny (hosta): typy, które host przekazuje modułowi sklepu.
// Sam program główny nie jest tu dostępny.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SynchronizatorECommerce2Ksiegowy
{
    /// <summary>
    /// Interfejs modułu sklepu, przez który program główny wywołuje jego zadania.
    /// </summary>
    public interface ISklep
    {
        bool ObslugujeEksportTowarow();
        Size? MaksymalnyRozmiarZdjecia();
        bool ObslugujeImportTowarow();
        string AdresWywolaniaMalejPaczki();
        string AdresWywolaniaDuzejPaczki();
        string AdresSprawdzanieLicencjiSklepu();
        string AdresFTPWrzuceniaMalejPaczki();
        string AdresFTPWrzuceniaDuzejPaczki();
        string AdresFTPWrzuceniaPlikow();
        string AdresSynchronizacji();
        string AdresFTPWrzuceniaCSV();
        string AdresWywolaniaPobieraniaZamowien();
        string AdresFTPPobieraniaZamowien();
        string AdresPotwierdzeniaZamowienia(string id);
        string AdresZmianyStatusuZamowienia(string id);
        List<Control> PobierzListeUstawien();
        string AdresSklepuDoPrzyciskuOProgramie();
        string NazwaSklepu();
        string Wersja();
        void Wersja(string wersja);
        Dictionary<string, string> RodzajePlatnosci();
        string ITranslacjaDuzaPaczka();
        string ITranslacjaMalaPaczka();
        string AdresSynchronizacjiProvidera(string provider);
        string AdresWysylaniaBledow();
        string AdresWysylaniaBledow(string idzamowienia, string trescbledu);
        void ZaimportujDużąPaczkęNaSklepie(string nazwaPliku);
        List<string> PobierzListeZdjec();
        void PobierzZamowienia();
        void ZaimportujMałąPaczkęNaSklepie(string nazwaPliku);
        bool ImportZdjecPoStronieSklepu();
        bool WymagaDużejPaczki();
        bool ObsługujePobieranieZamówień();
        bool AdresSklepuBezFormatowania();
        void ZmienStatusyZamowien(List<ZamowienieGlobal> listaZamowien);
        bool ObsługujeSynchronizacjęStatusówZamówień();
        bool ObsługujePobieranieDostaw();
        List<string> PobierzDostawy();
        void UsunProducentow();
        void UsunKategorie();
        void UsunTowary();
        void UsunZdjecia();
        bool ObsługujePobieraniePlatnosci();
        List<string> PobierzPlatnosci();
        bool ObsługujePobieranieKategorii();
        List<string> PobierzListeKateogrii();
        bool WymagaCechDlaMalejpaczki();
        List<Towar> PobierzTowary();
    }

    /// <summary>
    /// Zamówienie programu głównego; moduł czyta z niego tylko numer.
    /// </summary>
    public class ZamowienieGlobal
    {
        /// <summary>Numer zamówienia, z prefiksem sklepu.</summary>
        public string Numer;
    }

    /// <summary>
    /// Towar programu głównego.
    /// </summary>
    public class Towar
    {
    }
}
