/*
 * Checks Settings.Load and Save: a round trip through XmlSerializer keeps every field, and a
 * missing file gives the field initializers' defaults.
 */
using System.IO;
using FenleFen.Widgets.WeatherClock;
using Xunit;

namespace FenleFen.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void SavedSettingsReadBackWithEveryField()
        {
            string file = Path.GetTempFileName();
            new Settings
            {
                // Each field is set away from its default, so a field lost in the round trip would
                // read back as its default and fail an assertion.
                autostart = true, topmost = true, enableGlass = true, enableWeather = false,
                enableWeatherAnimation = false, enableTrayIcon = true, checkForUpdates = true,
                position = 2, interval = 15, scaleFactor = 0.9, locale = "de-DE", locationcode = "GB-LON"
            }.Save(file);

            Settings read = Settings.Load(file);
            // The temp file is deleted before the assertions run, so a failing assertion does not
            // leave it behind.
            File.Delete(file);

            Assert.True(read.autostart && read.topmost && read.enableGlass && read.enableTrayIcon && read.checkForUpdates);
            Assert.False(read.enableWeather || read.enableWeatherAnimation);
            Assert.Equal(2, read.position);
            Assert.Equal(15, read.interval);
            Assert.Equal(0.9, read.scaleFactor);
            Assert.Equal("de-DE", read.locale);
            Assert.Equal("GB-LON", read.locationcode);
        }

        [Fact]
        public void AMissingFileGivesTheDefaults()
        {
            // When File.Exists is false, Load returns new Settings() without opening anything.
            Settings read = Settings.Load(Path.Combine(Path.GetTempPath(), "no-such-settings.xml"));

            Assert.False(read.autostart || read.topmost || read.enableGlass || read.enableTrayIcon || read.checkForUpdates);
            // enableWeather and enableWeatherAnimation are the only boolean fields initialized to
            // true.
            Assert.True(read.enableWeather && read.enableWeatherAnimation);
            Assert.Equal(0, read.position);
            Assert.Equal(30, read.interval);
            Assert.Equal(1.0, read.scaleFactor);
            Assert.Equal("en-US", read.locale);
            Assert.Equal("", read.locationcode);
        }
    }
}
