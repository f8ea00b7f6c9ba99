/*
 * Runs the splash form's message loop as the whole application's lifetime.
 */
using System;
using System.Windows.Forms;
using App.Splash;

namespace App.Launcher
{
    internal static class Startup
    {
        [MTAThread]
        private static void Main()
        {
            Application.Run(new SplashForm());
        }
    }
}
