using System.IO;
using System.Xml.Serialization;

namespace FenleFen.Widgets.WeatherClock
{
    /// <summary>
    /// The widget's settings, kept in Widgets\WeatherClock\Settings.xml. Options writes them and
    /// WeatherClockWidget.UpdateSettings applies and saves them.
    /// </summary>
    public class Settings
    {
        public bool autostart, topmost, enableGlass, enableTrayIcon, checkForUpdates;
        public bool enableWeather = true, enableWeatherAnimation = true;
        /// <summary>
        /// 0 leaves the window where it is, 1 puts it at the bottom of the work area, 2 at the top.
        /// </summary>
        public int position;
        /// <summary>
        /// Minutes between weather updates.
        /// </summary>
        public int interval = 30;
        public double scaleFactor = 1.0;
        public string locale = "en-US";
        public string locationcode = "";

        /// <summary>
        /// A missing file gives the defaults.
        /// </summary>
        public static Settings Load(string file)
        {
            if (!File.Exists(file)) return new Settings();
            using (FileStream stream = File.OpenRead(file))
            {
                return (Settings)new XmlSerializer(typeof(Settings)).Deserialize(stream);
            }
        }

        public void Save(string file)
        {
            using (FileStream stream = File.Create(file))
            {
                new XmlSerializer(typeof(Settings)).Serialize(stream, this);
            }
        }
    }
}
