using System;
using System.Configuration;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;
using FenleFen.WinAPI;

namespace FenleFen.Widgets.WeatherClock
{
    /// <summary>
    /// Shows the weather at the chosen place and applies the settings that Options writes.
    /// </summary>
    public partial class WeatherClockWidget : UserControl
    {
        private const string SettingsFile = @"\Widgets\WeatherClock\Settings.xml";

        /// <summary>
        /// The exe's folder, with no trailing separator.
        /// </summary>
        public static string path = MainWindow.path;
        public static Settings sett = Settings.Load(path + SettingsFile);

        public WeatherProvider.Weather lastWeather = new WeatherProvider.Weather();
        public WeatherProvider.Provider currentProvider = new WeatherProvider.Provider(ConfigurationManager.AppSettings["WeatherServiceUrl"]);

        private DispatcherTimer weatherTimer = new DispatcherTimer();
        private System.Windows.Forms.NotifyIcon trayIcon = new System.Windows.Forms.NotifyIcon();
        /// <summary>
        /// The locale file now merged into the widget's resources.
        /// </summary>
        private ResourceDictionary locale;

        public WeatherClockWidget()
        {
            InitializeComponent();
            weatherTimer.Tick += weatherTimer_Tick;
            trayIcon.Icon = System.Drawing.Icon.ExtractAssociatedIcon(System.Reflection.Assembly.GetExecutingAssembly().Location);
            trayIcon.DoubleClick += (sender, e) => new Options(this).Show();
            Dispatcher.ShutdownStarted += (sender, e) => trayIcon.Dispose();
        }

        /// <summary>
        /// Appends the message, with the date and time, to log.txt beside the widget.
        /// </summary>
        public static void log(string message)
        {
            File.AppendAllText(path + @"\Widgets\WeatherClock\log.txt", DateTime.Now + " " + message + Environment.NewLine);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateSettings();
            weatherTimer_Tick(null, EventArgs.Empty);
        }

        private void OptionsMenuItem_Click(object sender, RoutedEventArgs e)
        {
            new Options(this).Show();
        }

        /// <summary>
        /// The lookup runs on its own thread, as Options.GetLocation does, so the widget keeps
        /// responding while the service is asked.
        /// </summary>
        public void weatherTimer_Tick(object sender, EventArgs e)
        {
            new Thread(UpdateWeather) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Without a place, the user's place by IP gives the first place of that name. A failed
        /// request is logged and leaves the weather on show as it was.
        /// </summary>
        private void UpdateWeather()
        {
            try
            {
                if (string.IsNullOrEmpty(sett.locationcode))
                {
                    GeolocationManager.GetUserLocation();
                    if (string.IsNullOrEmpty(GeolocationManager.City)) return;
                    var found = currentProvider.GetLocation(GeolocationManager.City);
                    if (found.Count == 0) return;
                    sett.locationcode = found[0].Code;
                }
                WeatherProvider.Weather weather = currentProvider.GetWeather(sett.locationcode);
                Dispatcher.Invoke(() => ShowWeather(weather));
            }
            catch (Exception e)
            {
                log(e.Message);
            }
        }

        private void ShowWeather(WeatherProvider.Weather weather)
        {
            lastWeather = weather;
            City.Text = weather.locationName;
            if (sett.enableWeatherAnimation) Picture.FlipWeatherPic(weather.icon);
            else Picture.SetWeatherState(weather.icon);

            // Stars twinkle over a clear night.
            Stars.Children.Clear();
            if (sett.enableWeatherAnimation && (weather.icon == 33 || weather.icon == 34))
            {
                for (int i = 0; i < 10; i++) Stars.Children.Add(new Star(i) { Enabled = true });
            }
        }

        /// <summary>
        /// Applies every setting, then saves them. Autostart is written by Options itself, and
        /// checkForUpdates is only kept: the widget has no update source to check.
        /// </summary>
        public void UpdateSettings()
        {
            Window window = Window.GetWindow(this);
            window.Topmost = sett.topmost;

            LayoutTransform = new ScaleTransform(sett.scaleFactor, sett.scaleFactor);
            window.UpdateLayout();
            if (sett.position == 1) window.Top = SystemParameters.WorkArea.Bottom - window.ActualHeight;
            else if (sett.position == 2) window.Top = SystemParameters.WorkArea.Top;

            WeatherPanel.Visibility = sett.enableWeather ? Visibility.Visible : Visibility.Collapsed;
            weatherTimer.Interval = TimeSpan.FromMinutes(sett.interval);
            weatherTimer.IsEnabled = sett.enableWeather;

            trayIcon.Visible = sett.enableTrayIcon;

            bool glassAvailable = DwmManager.IsGlassAvailable();
            bool glass = sett.enableGlass && glassAvailable;
            LayoutRoot.Background = glass ? Brushes.Transparent : Brushes.DarkSlateGray;
            if (glassAvailable) DwmManager.ExtendGlass(window, glass);

            if (locale != null) Resources.MergedDictionaries.Remove(locale);
            using (FileStream stream = File.OpenRead(path + @"\Widgets\WeatherClock\Localization\" + sett.locale + ".xaml"))
            {
                locale = (ResourceDictionary)XamlReader.Load(stream);
            }
            Resources.MergedDictionaries.Add(locale);

            sett.Save(path + SettingsFile);
        }
    }
}
