using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace FenleFen
{
    /// <summary>
    /// Reads the locale files, Widgets\WeatherClock\Localization\&lt;locale&gt;.xaml. Each is a
    /// ResourceDictionary named by its culture, such as en-US.xaml.
    /// </summary>
    public static class LocaleManager
    {
        /// <summary>
        /// The file's name without .xaml, such as "en-US": the code that Settings.locale keeps.
        /// </summary>
        public static string GetLocaleName(string file)
        {
            return Path.GetFileNameWithoutExtension(file);
        }

        /// <summary>
        /// The native name of the file's culture, as the Language list shows it.
        /// </summary>
        public static string GetLocaleFriendlyName(string file)
        {
            return new CultureInfo(GetLocaleName(file)).NativeName;
        }

        /// <summary>
        /// The LocaleAuthor string of widgetFolder\Localization\&lt;locale&gt;.xaml, or "" when
        /// that file is missing.
        /// </summary>
        public static string GetLocaleAuthor(string widgetFolder, string locale)
        {
            string file = Path.Combine(widgetFolder, "Localization", locale + ".xaml");
            if (!File.Exists(file)) return "";
            XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";
            return XElement.Load(file).Elements().First(e => (string)e.Attribute(x + "Key") == "LocaleAuthor").Value;
        }
    }
}
