using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace FenleFen.Widgets.WeatherClock
{
    /// <summary>
    /// One search result in the Location tab of Options.
    /// </summary>
    public partial class LocationItem : UserControl
    {
        private bool selected;

        public LocationItem()
        {
            InitializeComponent();
        }

        public string Header
        {
            get { return HeaderText.Text; }
            set { HeaderText.Text = value; }
        }

        /// <summary>
        /// The item's position in the list of results.
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// The chosen item is highlighted.
        /// </summary>
        public bool Selected
        {
            get { return selected; }
            set
            {
                selected = value;
                Back.Background = value ? SystemColors.HighlightBrush : Brushes.Transparent;
                HeaderText.Foreground = value ? SystemColors.HighlightTextBrush : SystemColors.ControlTextBrush;
            }
        }
    }
}
