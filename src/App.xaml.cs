using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using MessageBoxDemo.Components;
using WelleTia.Common;
using Application = System.Windows.Application;

namespace WelleTia
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Start hidden in the tray (set when systemsetting.ini says start with Windows).
        /// </summary>
        public static bool toTray = false;

        /// <summary>
        /// The main window's Title in MainWindow.xaml, by which a second start finds it.
        /// </summary>
        private const string mainWindowTitle = "Mouse Driver";

        private static Mutex mutex;
        private static NotifyIcon notifyIcon;

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        private static extern bool PostMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // Only one instance runs: a second start shows the first one's window and exits.
            mutex = new Mutex(true, "WelleTia.MouseDriver", out bool createdNew);
            if (!createdNew)
            {
                PostMessage(FindWindow(null, mainWindowTitle), WelleTia.MainWindow.WM_PROCESSISRUNNING, IntPtr.Zero, IntPtr.Zero);
                StartupUri = null;
                Shutdown();
                return;
            }

            // The ini's last character is the startup flag, as Check_AutoStartup_Click writes it.
            string text = File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + "systemsetting.ini").TrimEnd('\n').TrimEnd('\r');
            Config.isStartup = text.EndsWith("1");
            toTray = Config.isStartup;

            CZNotification.Add("MESSAGEBOXCLOSE", obj =>
            {
                Dispatcher.Invoke(() =>
                {
                    foreach (MessageBoxWindow window in Windows.OfType<MessageBoxWindow>().ToList())
                    {
                        window.Close();
                    }
                });
            });
        }

        /// <summary>
        /// Shows the tray icon, once: double-click brings the main window back, Exit ends the
        /// process.
        /// </summary>
        public static void AddTrayIcon()
        {
            if (notifyIcon != null)
            {
                notifyIcon.Visible = true;
                return;
            }
            notifyIcon = new NotifyIcon();
            notifyIcon.Icon = System.Drawing.Icon.ExtractAssociatedIcon(System.Reflection.Assembly.GetEntryAssembly().Location);
            notifyIcon.Text = mainWindowTitle;
            notifyIcon.DoubleClick += (sender, e) =>
            {
                Window main = Current.MainWindow;
                main.Show();
                main.WindowState = WindowState.Normal;
                main.Activate();
            };
            notifyIcon.ContextMenuStrip = new ContextMenuStrip();
            notifyIcon.ContextMenuStrip.Items.Add(Universal.LanguageString("tray_exit"), null, (sender, e) =>
            {
                notifyIcon.Visible = false;
                Environment.Exit(0);
            });
            notifyIcon.Visible = true;
        }
    }
}
