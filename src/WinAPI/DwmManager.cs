using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;

namespace FenleFen.WinAPI
{
    /// <summary>
    /// Glass over a window through the desktop window manager (dwmapi).
    /// </summary>
    public static class DwmManager
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct MARGINS
        {
            public int Left, Right, Top, Bottom;
        }

        [DllImport("dwmapi.dll")]
        private static extern int DwmIsCompositionEnabled(out bool enabled);

        [DllImport("dwmapi.dll")]
        private static extern int DwmExtendFrameIntoClientArea(IntPtr hwnd, ref MARGINS margins);

        /// <summary>
        /// Whether desktop composition is on. False where dwmapi is not there.
        /// </summary>
        public static bool IsGlassAvailable()
        {
            try
            {
                bool enabled;
                DwmIsCompositionEnabled(out enabled);
                return enabled;
            }
            catch (DllNotFoundException)
            {
                return false;
            }
        }

        /// <summary>
        /// Extends the glass frame over the whole window, or takes it back to none. The glass shows
        /// only where the window's own content is transparent.
        /// </summary>
        public static void ExtendGlass(Window window, bool glass)
        {
            IntPtr hwnd = new WindowInteropHelper(window).Handle;
            HwndSource.FromHwnd(hwnd).CompositionTarget.BackgroundColor = Colors.Transparent;
            int margin = glass ? -1 : 0;
            MARGINS margins = new MARGINS { Left = margin, Right = margin, Top = margin, Bottom = margin };
            DwmExtendFrameIntoClientArea(hwnd, ref margins);
        }
    }
}
