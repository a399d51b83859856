// Zastępuje program główny (hosta): krótki start, który ładuje moduł sklepu i uruchamia jego zadania.
// Sam program główny nie jest tu dostępny.
using System;
using System.Collections;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SynchronizatorECommerce2Ksiegowy.Properties;

namespace SynchronizatorECommerce2Ksiegowy
{
    /// <summary>
    /// Start programu głównego.
    /// </summary>
    public static class Program
    {
        /// <summary>Załadowany moduł sklepu.</summary>
        public static ISklep ProviderSklepowy;

        /// <summary>
        /// Ładuje MagentoSklep.dll z własnego katalogu. Bez argumentu otwiera okno ustawień modułu,
        /// w innym razie wywołuje metodę ISklep o nazwie args[0] z pozostałymi argumentami i wypisuje wynik.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            Assembly modul = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MagentoSklep.dll"));
            ProviderSklepowy = (ISklep)Activator.CreateInstance(modul.GetTypes().First(t => typeof(ISklep).IsAssignableFrom(t) && !t.IsAbstract));
            ProviderSklepowy.Wersja(modul.GetName().Version.ToString());
            if (args.Length == 0)
            {
                Form okno = new Form { Text = ProviderSklepowy.NazwaSklepu(), AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
                okno.Controls.AddRange(ProviderSklepowy.PobierzListeUstawien().ToArray());
                Application.Run(okno);
                // Mono zapisuje niezmienione wartości domyślne jako puste: oznaczamy każdą jako ustawioną.
                foreach (SettingsPropertyValue wartosc in Settings.Default.PropertyValues)
                {
                    wartosc.PropertyValue = wartosc.PropertyValue;
                }
                Settings.Default.Save();
                return;
            }
            object[] argumenty = args[0] == "ZmienStatusyZamowien"
                ? new object[] { args.Skip(1).Select(numer => new ZamowienieGlobal { Numer = numer }).ToList() }
                : args.Skip(1).ToArray<object>();
            MethodInfo metoda = typeof(ISklep).GetMethods().First(m => m.Name == args[0] && m.GetParameters().Length == argumenty.Length);
            object wynik = metoda.Invoke(ProviderSklepowy, argumenty);
            if (wynik is IDictionary slownik)
            {
                foreach (DictionaryEntry wpis in slownik)
                {
                    Console.WriteLine(wpis.Key + "\t" + wpis.Value);
                }
            }
            else if (wynik is IEnumerable lista && !(wynik is string))
            {
                foreach (object element in lista)
                {
                    Console.WriteLine(element);
                }
            }
            else if (wynik != null)
            {
                Console.WriteLine(wynik);
            }
        }
    }
}
