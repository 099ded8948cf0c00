/*
 * Settings window for the weather clock widget. On load it copies the widget's shared settings
 * object into its controls, and any control change enables the Apply button. Apply or OK copies
 * the controls back into the settings, updates the autostart registry entry and asks the widget to
 * refresh. The window also searches for places through the widget's current weather provider on a
 * background thread. It builds clickable items whose positions match a parallel list of results,
 * and choosing one stores that place's code and triggers a weather refresh at once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using FenleFen.WinAPI;
using Microsoft.Win32;
using WeatherProvider;

namespace FenleFen.Widgets.WeatherClock {
    /// <summary>
    /// Interaction logic for Options.xaml
    /// </summary>
    public partial class Options : Window {
        /// <summary>
        /// Kept in step with SearchResults.Children, so the item at position i shows results[i];
        /// SelectedIndex relies on this to find the chosen place.
        /// </summary>
        private List<Location> results = new List<Location>();
        /// <summary>
        /// Filled in the same order as LangComboBox's items, so a combo index maps straight to the
        /// locale code saved in the settings.
        /// </summary>
        private List<string> localeCodes = new List<string>();
        WeatherClockWidget widget;
        /// <summary>
        /// -1 means no search result is selected.
        /// </summary>
        int _selectedIndex = -1;

        public Options(WeatherClockWidget widget) {
            InitializeComponent();
            this.widget = widget;
            // The box starts with the city the widget shows now.
            LocationText.Text = widget.City.Text;
        }

        public int SelectedIndex {
            get { return _selectedIndex; }
            set {

                // Re-choosing the current item returns here, so it does not start a second weather
                // refresh.
                if (value == _selectedIndex) return;

                // Choosing a result takes effect without Apply: the location code goes into the
                // shared settings and the weather timer handler runs at once to fetch for it.
                if (value > -1) {
                    ((LocationItem)SearchResults.Children[value]).Selected = true;
                    widget.lastWeather.locationName = results[value].City;
                    WeatherClockWidget.sett.locationcode = results[value].Code;
                    widget.weatherTimer_Tick(null, EventArgs.Empty);
                }

                // The old index is checked against the current count before use.
                if (_selectedIndex > -1 && _selectedIndex < SearchResults.Children.Count)
                    ((LocationItem)SearchResults.Children[_selectedIndex]).Selected = false;

                _selectedIndex = value;
            }
        }

        private void GetLocation(string query) {
            // GetLocation runs on the search thread, so every change to window controls and to
            // results goes through the controls' dispatcher.
            SearchProgress.Dispatcher.Invoke(() => {
                SearchProgress.Visibility = System.Windows.Visibility.Visible;
            });

            // A new search clears the selection too, so clicking the result at the old index selects
            // the new place.
            SearchResults.Dispatcher.Invoke(() => {
                results.Clear();
                SearchResults.Children.Clear();
                _selectedIndex = -1;
            });

            // The provider call runs here on the search thread, so a slow lookup does not block
            // the window.
            var result = widget.currentProvider.GetLocation(query);

            foreach (var location in result) {
                SearchResults.Dispatcher.Invoke(() => {
                    LocationItem li = new LocationItem();
                    li.Header = location.City;
                    // Order is the item's position before it is added, e.g. 0 for the first
                    // result, which matches its index in results.
                    li.Order = SearchResults.Children.Count;
                    li.MouseLeftButtonDown += new MouseButtonEventHandler(item_MouseLeftButtonDown);
                    results.Add(location);
                    SearchResults.Children.Add(li);
                });
            }

            SearchProgress.Dispatcher.Invoke(() => {
                SearchProgress.Visibility = System.Windows.Visibility.Hidden;
            });

        }

        private void item_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            // The clicked item's position in the panel is also its index in results.
            this.SelectedIndex = SearchResults.Children.IndexOf((LocationItem)sender);

        }

        private void LocationBox_KeyDown(object sender, KeyEventArgs e) {
            if (e.Key == Key.Return && !string.IsNullOrEmpty(LocationBox.Text)) {
                // The lookup runs on its own thread so the window keeps responding while the
                // provider is queried. An empty box starts no search. The text is read here, on
                // the thread that owns the box.
                string text = LocationBox.Text;
                System.Threading.ThreadStart childref = new System.Threading.ThreadStart(() => { GetLocation(text); });
                System.Threading.Thread searchThread = new System.Threading.Thread(childref);
                searchThread.SetApartmentState(System.Threading.ApartmentState.STA);
                searchThread.Start();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {

            // The background picture is optional; without the file, both image controls keep what
            // they had.
            if (File.Exists(WeatherClockWidget.path + "\\Widgets\\WeatherClock\\Resources\\original.png")) {
                Bg.Source = new BitmapImage(new Uri(WeatherClockWidget.path + "\\Widgets\\WeatherClock\\Resources\\original.png"));
                Bg1.Source = Bg.Source;
            }

            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();

            System.Reflection.AssemblyName assemblyName = assembly.GetName();
            string strMajor = assemblyName.Version.Major.ToString();
            string strMinor = assemblyName.Version.Minor.ToString();
            string strBuild = assemblyName.Version.Build.ToString();
            VersionString.Text = string.Format("Version {0}.{1} Build {2} Alpha", strMajor, strMinor, strBuild);

            TranslatedBy.Text = "Translated by " + LocaleManager.GetLocaleAuthor(WeatherClockWidget.path + "\\Widgets\\WeatherClock", WeatherClockWidget.sett.locale);

            AutostartCheckBox.IsChecked = WeatherClockWidget.sett.autostart;
            TopMostCheckBox.IsChecked = WeatherClockWidget.sett.topmost;
            PositionComboBox.SelectedIndex = WeatherClockWidget.sett.position;
            if (Directory.Exists(WeatherClockWidget.path + "\\Widgets\\WeatherClock\\Localization")) {
                string[] files = Directory.GetFiles(WeatherClockWidget.path + "\\Widgets\\WeatherClock\\Localization", "*.xaml");
                // Each .xaml file in the folder adds one language: its friendly name goes to the
                // combo box and its code goes to localeCodes at the same index.
                foreach (string Locale in files) {

                    LangComboBox.Items.Add(LocaleManager.GetLocaleFriendlyName(Locale));
                    localeCodes.Add(LocaleManager.GetLocaleName(Locale));
                }
            }

            IntervalTextBox.Text = WeatherClockWidget.sett.interval.ToString();
            // If the saved locale matches no file, IndexOf gives -1 and no language is selected.
            LangComboBox.SelectedIndex = localeCodes.IndexOf(WeatherClockWidget.sett.locale);
            // The box stays disabled when glass is unavailable, but it still shows the stored
            // choice.
            AeroGlassCheckBox.IsEnabled = DwmManager.IsGlassAvailable();
            AeroGlassCheckBox.IsChecked = WeatherClockWidget.sett.enableGlass;

            // The stored scale is turned into tenths to pick an entry, so 0.9 gives 9 and entry 1.
            // Any value other than 0.8 to 1.1 picks entry 4, which ApplySettings has no case for,
            // so such a scale survives Apply unchanged.
            switch ((int)(WeatherClockWidget.sett.scaleFactor * 10)) {
                case 8:
                    SizeComboBox.SelectedIndex = 0;
                    break;
                case 9:
                    SizeComboBox.SelectedIndex = 1;
                    break;
                case 10:
                    SizeComboBox.SelectedIndex = 2;
                    break;
                case 11:
                    SizeComboBox.SelectedIndex = 3;
                    break;
                default:
                    SizeComboBox.SelectedIndex = 4;
                    break;
            }
            WeatherCheckBox.IsChecked = WeatherClockWidget.sett.enableWeather;
            WeatherAnimationCheckBox.IsChecked = WeatherClockWidget.sett.enableWeatherAnimation;
            TrayCheckBox.IsChecked = WeatherClockWidget.sett.enableTrayIcon;
            CheckForUpdatesCheckBox.IsChecked = WeatherClockWidget.sett.checkForUpdates;

            // Set last so the window opens with nothing pending, even if filling the controls
            // above raised their change handlers.
            ApplyButton.IsEnabled = false;
        }

        private void ContactString_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            ApiManager.ShellExecute(IntPtr.Zero, "open", "https://fenlefen.codeplex.com", "", "", 1);
        }

        private void OkButton_Click(object sender, RoutedEventArgs e) {
            // OK saves only when there are unapplied changes; either way the window closes.
            if (ApplyButton.IsEnabled) {
                ApplySettings();
                ApplyButton.IsEnabled = false;
            }
            this.Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e) {
            // Changes already applied, including a chosen search result, stay in effect after
            // Cancel.
            this.Close();
        }

        private void ApplyButton_Click(object sender, RoutedEventArgs e) {
            ApplySettings();
            ApplyButton.IsEnabled = false;
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e) {
            ApplyButton.IsEnabled = true;
        }

        private void ComboBox_SelectionChanged_1(object sender, SelectionChangedEventArgs e) {
            ApplyButton.IsEnabled = true;
        }

        private void ApplySettings() {

            WeatherClockWidget.sett.autostart = (bool)AutostartCheckBox.IsChecked;
            WeatherClockWidget.sett.topmost = (bool)TopMostCheckBox.IsChecked;
            WeatherClockWidget.sett.position = PositionComboBox.SelectedIndex;
            // With no language selected, the saved locale is kept.
            if (LangComboBox.SelectedIndex > -1)
                WeatherClockWidget.sett.locale = localeCodes[LangComboBox.SelectedIndex];
            WeatherClockWidget.sett.enableGlass = (bool)AeroGlassCheckBox.IsChecked;
            WeatherClockWidget.sett.enableWeather = (bool)WeatherCheckBox.IsChecked;
            WeatherClockWidget.sett.enableWeatherAnimation = (bool)WeatherAnimationCheckBox.IsChecked;
            WeatherClockWidget.sett.enableTrayIcon = (bool)TrayCheckBox.IsChecked;
            
            int interval;
            // Text that is not a whole number, such as "10m", keeps the previous interval.
            if (int.TryParse(IntervalTextBox.Text, out interval))
                WeatherClockWidget.sett.interval = interval;
            WeatherClockWidget.sett.checkForUpdates = (bool)CheckForUpdatesCheckBox.IsChecked;

            // Index 4 and an empty selection have no case, so the scale stays as it was.
            switch (SizeComboBox.SelectedIndex) {
                case 0:
                    WeatherClockWidget.sett.scaleFactor = 0.8;
                    break;
                case 1:
                    WeatherClockWidget.sett.scaleFactor = 0.9;
                    break;
                case 2:
                    WeatherClockWidget.sett.scaleFactor = 1.0;
                    break;
                case 3:
                    WeatherClockWidget.sett.scaleFactor = 1.1;
                    break;
            }

            // Autostart is a value under the current user's Run key that holds this assembly's
            // path. Windows launches the entries there at sign-in. Registry errors are swallowed,
            // so the setting is still saved when the entry cannot be written.
            if ((bool)AutostartCheckBox.IsChecked) {
                try {
                    using (RegistryKey Key = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run", true))
                        Key.SetValue("HTC Home 2", System.Reflection.Assembly.GetExecutingAssembly().Location ?? "", RegistryValueKind.String);
                } catch {
                }
            } else {
                try {
                    // DeleteValue is told not to throw when the value is absent, so turning
                    // autostart off when no entry exists does nothing.
                    using (RegistryKey Key = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run", true))
                        Key.DeleteValue("HTC Home 2", false);
                } catch {
                }
            }
            // Called after every field is written, so the widget sees the whole new set at once.
            widget.UpdateSettings();
        }

        private void IntervalTextBox_TextChanged(object sender, TextChangedEventArgs e) {
            ApplyButton.IsEnabled = true;
        }

        private void Button_Click(object sender, RoutedEventArgs e) {
            // Starts a search the same way as pressing Enter in the box.
            if (!string.IsNullOrEmpty(LocationBox.Text)) {
                string text = LocationBox.Text;
                System.Threading.ThreadStart childref = new System.Threading.ThreadStart(() => { GetLocation(text); });
                System.Threading.Thread searchThread = new System.Threading.Thread(childref);
                searchThread.SetApartmentState(System.Threading.ApartmentState.STA);
                searchThread.Start();
            }
        }
    }
}
