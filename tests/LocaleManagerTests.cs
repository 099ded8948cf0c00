/*
 * Checks LocaleManager against the en-US locale file copied into the test output's widget folder,
 * and against a locale with no file, for which GetLocaleAuthor returns an empty string.
 */
using System;
using System.IO;
using Xunit;

namespace FenleFen.Tests
{
    public class LocaleManagerTests
    {
        /// <summary>
        /// The widget's folder in the output, where the build copies the locale files.
        /// </summary>
        private static readonly string widgetFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Widgets", "WeatherClock");

        [Fact]
        public void TheShippedLocaleGivesItsNameFriendlyNameAndAuthor()
        {
            string file = Path.Combine(widgetFolder, "Localization", "en-US.xaml");

            Assert.Equal("en-US", LocaleManager.GetLocaleName(file));
            Assert.Equal("English (United States)", LocaleManager.GetLocaleFriendlyName(file));
            // GetLocaleAuthor gives the text of the element whose x:Key is LocaleAuthor in the
            // shipped file.
            Assert.Equal("the developers", LocaleManager.GetLocaleAuthor(widgetFolder, "en-US"));
        }

        [Fact]
        public void ALocaleWithoutAFileHasNoAuthor()
        {
            Assert.Equal("", LocaleManager.GetLocaleAuthor(widgetFolder, "fr-FR"));
        }
    }
}
