/*
 * Declares the shell32 ShellExecute entry point so managed code can call it through platform
 * invoke.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleFen.WinAPI
{
    public static class ApiManager
    {
        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr ShellExecute(IntPtr hwnd, string lpOperation, string lpFile, string lpParameters, string lpDirectory, int nShowCmd);
    }
}
