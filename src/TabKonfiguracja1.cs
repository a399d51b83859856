using SynchronizatorECommerce2Ksiegowy;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MagentoSklep
{
    /// <summary>
    /// Strona ustawień sklepu: adres sklepu, serwer FTP, katalog na sklepie i prefiks zamówień.
    /// Każde pole jest wypełniane z konfiguracji i zapisuje do niej zmieniony tekst.
    /// </summary>
    public class TabKonfiguracja1 : UserControl
    {
        /// <summary>
        /// Tworzy stronę z polami wypełnionymi z konfiguracji.
        /// </summary>
        public TabKonfiguracja1()
        {
            Size = new Size(460, 130);
            DodajPole("Adres sklepu (http):", Konfiguracja.PelnyAdresSklepuHttp, wartosc => Konfiguracja.PelnyAdresSklepuHttp = wartosc);
            DodajPole("Serwer FTP:", Konfiguracja.SerwerFTP, wartosc => Konfiguracja.SerwerFTP = wartosc);
            DodajPole("Katalog na sklepie:", Konfiguracja.KatalogNaSklepie, wartosc => Konfiguracja.KatalogNaSklepie = wartosc);
            DodajPole("Prefiks zamówień ze sklepu:", Konfiguracja.PrefixZamówienZeSklepu, wartosc => Konfiguracja.PrefixZamówienZeSklepu = wartosc);
        }

        /// <summary>
        /// Dodaje etykietę i pole tekstowe, które przy zmianie tekstu zapisuje go w konfiguracji.
        /// </summary>
        private void DodajPole(string opis, string wartosc, Action<string> zapisz)
        {
            int y = 10 + Controls.Count / 2 * 30;
            Controls.Add(new Label { Text = opis, Location = new Point(10, y + 3), AutoSize = true });
            TextBox pole = new TextBox { Text = wartosc, Location = new Point(180, y), Width = 260 };
            pole.TextChanged += (nadawca, zdarzenie) => zapisz(pole.Text);
            Controls.Add(pole);
        }
    }
}
