using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Input;

namespace FenleFen
{
    /// <summary>
    /// The widget's window: borderless, dragged with the left mouse button.
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// The folder of the running exe, with no trailing separator.
        /// </summary>
        public static string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

        public MainWindow()
        {
            InitializeComponent();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
    }
}
