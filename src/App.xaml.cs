using System.Windows;

namespace FenleFen
{
    public partial class App : Application
    {
    }
}
