// Zastępuje program główny (hosta): jego ustawienia i klucz, z których moduł sklepu buduje adresy.
// Sam program główny nie jest tu dostępny.
using System.Configuration;
using System.Security.Cryptography;
using System.Text;
using SynchronizatorECommerce2Ksiegowy.Properties;

namespace SynchronizatorECommerce2Ksiegowy.Properties
{
    /// <summary>
    /// Ustawienia użytkownika programu głównego.
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>Jedyne wystąpienie ustawień.</summary>
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>Pełny adres sklepu, zakończony "/".</summary>
        [UserScopedSetting, DefaultSettingValue("http://127.0.0.1:8080/")]
        public string PelnyAdresSklepuHttp { get { return (string)this["PelnyAdresSklepuHttp"]; } set { this["PelnyAdresSklepuHttp"] = value; } }

        /// <summary>Adres serwera FTP sklepu, zakończony "/".</summary>
        [UserScopedSetting, DefaultSettingValue("ftp://127.0.0.1:2121/")]
        public string SerwerFTP { get { return (string)this["SerwerFTP"]; } set { this["SerwerFTP"] = value; } }

        /// <summary>Katalog sklepu na serwerze FTP.</summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string KatalogNaSklepie { get { return (string)this["KatalogNaSklepie"]; } set { this["KatalogNaSklepie"] = value; } }

        /// <summary>Katalog wybranego profilu, zakończony separatorem.</summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string KatalogWybranegoProfilu { get { return (string)this["KatalogWybranegoProfilu"]; } set { this["KatalogWybranegoProfilu"] = value; } }

        /// <summary>Prefiks numerów zamówień ze sklepu.</summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string PrefixZamówienZeSklepu { get { return (string)this["PrefixZamówienZeSklepu"]; } set { this["PrefixZamówienZeSklepu"] = value; } }

        /// <summary>Klucz wpisany przez użytkownika.</summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string Klucz { get { return (string)this["Klucz"]; } set { this["Klucz"] = value; } }
    }
}

namespace SynchronizatorECommerce2Ksiegowy
{
    /// <summary>
    /// Konfiguracja programu głównego, czytana przez moduł sklepu.
    /// </summary>
    public static class Konfiguracja
    {
        /// <summary>Pełny adres sklepu.</summary>
        public static string PelnyAdresSklepuHttp { get { return Settings.Default.PelnyAdresSklepuHttp; } set { Settings.Default.PelnyAdresSklepuHttp = value; } }

        /// <summary>Adres serwera FTP.</summary>
        public static string SerwerFTP { get { return Settings.Default.SerwerFTP; } set { Settings.Default.SerwerFTP = value; } }

        /// <summary>Katalog sklepu na serwerze FTP.</summary>
        public static string KatalogNaSklepie { get { return Settings.Default.KatalogNaSklepie; } set { Settings.Default.KatalogNaSklepie = value; } }

        /// <summary>Katalog wybranego profilu.</summary>
        public static string KatalogWybranegoProfilu { get { return Settings.Default.KatalogWybranegoProfilu; } set { Settings.Default.KatalogWybranegoProfilu = value; } }

        /// <summary>Prefiks numerów zamówień ze sklepu.</summary>
        public static string PrefixZamówienZeSklepu { get { return Settings.Default.PrefixZamówienZeSklepu; } set { Settings.Default.PrefixZamówienZeSklepu = value; } }

        /// <summary>
        /// Zwraca klucz zapisany w ustawieniach.
        /// </summary>
        public static string PobierzKlucz()
        {
            return Settings.Default.Klucz;
        }

        /// <summary>
        /// Zwraca klucz zamówienia: MD5 (szesnastkowo) klucza i identyfikatora zamówienia.
        /// </summary>
        public static string PobierzKlucz(string id)
        {
            using (MD5 md5 = MD5.Create())
            {
                StringBuilder wynik = new StringBuilder();
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(PobierzKlucz() + id)))
                {
                    wynik.Append(b.ToString("x2"));
                }
                return wynik.ToString();
            }
        }
    }
}
