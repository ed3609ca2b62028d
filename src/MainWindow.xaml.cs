using System;
using System.Diagnostics;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using WelleTia.Common;
using MessageBoxButton = MessageBoxDemo.Components.MessageBoxWindow.ButtonType;
using MessageBoxHelper = MessageBoxDemo.Components.MessageBoxHelper;
using MessageBoxResult = System.Windows.MessageBoxResult;

namespace WelleTia
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : HandyControl.Controls.Window
    {
        public const int WM_PROCESSISRUNNING = 1125;
        /// <summary>
        /// These delegates are held in static fields so they stay reachable after Window_Loaded
        /// returns. GC.KeepAlive only keeps an object alive up to the point of that call.
        /// </summary>
        static HidDrive.callback_msg callbackMsg;

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "keybd_event", SetLastError = true)]
        private static extern void keybd_event(byte bVk, byte bScan, uint dwFlags, UIntPtr dwExtraInfo);

        string LastSelectTitle;
        bool isUpdating = false;
        bool isSetComplete = true;

        static HidDrive.callback_status statusCallBack;
        static HidDrive.HotplugCallback hotplugCallback;
        System.Windows.Threading.DispatcherTimer timeoutTimer;
        DateTime startTime = new DateTime();

        public MainWindow()
        {
            InitializeComponent();
            // When starting for the tray, the window begins minimized. Window_Loaded then hides
            // it.
            if (App.toTray)
            {
                this.WindowState = WindowState.Minimized;
            }
            else
            {
                this.WindowState = WindowState.Normal;
            }

            SourceInitialized += win_SourceInitialized;

        }

        /// <summary>
        /// The HWND needed for the hook exists only once SourceInitialized has fired.
        /// </summary>
        void win_SourceInitialized(object sender, EventArgs e)
        {
            HwndSource hWndSource = PresentationSource.FromVisual(this) as HwndSource;
            if (hWndSource != null)
            {
                hWndSource.AddHook(WndProc);
            }
        }

        /// <summary>
        /// When this message arrives, the window is shown and restored. handled is left false, so
        /// other hooks still see the message.
        /// </summary>
        IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                case WM_PROCESSISRUNNING:
                    this.Show();
                    this.WindowState = WindowState.Normal;
                    break;
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// Closing is always cancelled, so the window only hides to the tray and the process keeps
        /// running.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            App.AddTrayIcon();//add tray icon
            this.Hide();
            e.Cancel = true;
        }

        #region 键盘
        /// <summary>
        /// Flag 0x1 marks the key as extended, and 0x2 adds key-up. The scan code is the same for
        /// every key.
        /// </summary>
        public static void PressKey(Keys key, bool up)
        {
            if (up)
                keybd_event((byte)key, 0x45, 0x2 | 0x1, (UIntPtr)0);
            else
                keybd_event((byte)key, 0x45, 0x1, (UIntPtr)0);
        }
        /// <summary>
        /// Turns each report byte into two lowercase hex digits, so {0x06, 0x21, 0x00} becomes
        /// "061100"-style keys such as "062100". Only three-byte reports can match a case. Any
        /// other code is logged and ignored.
        /// </summary>
        private void callback_Msg(byte[] bs)
        {
            string keycode = "";
            for (int i = 0; i < bs.Length; i++)
            {
                keycode += string.Format("{0:x2}", bs[i]);
            }
            System.Console.WriteLine("keycode:" + keycode);

            string url = "";
            string link = "";
            string str = "";

            // In the middle byte, the high digit picks the action and the low digit picks the
            // button. 1 starts the stored message with no prompt, 3 goes through OpenUrl, and 2
            // pastes preset_txt. For buttons, 1 is left, 2 is right, 3 is wheel_click, 6 is key_5,
            // 7 is key_4 and 8 is dpi_key.
            switch (keycode)
            {
                case "061100":
                    url = Config.Configs.Param.left.message;
                    // An empty message is skipped with no prompt here, while the 063x codes show a
                    // tip instead. The message must not be null, because .Length is read directly.
                    if (url.Length != 0)
                    {
                        System.Diagnostics.Process.Start(url);
                    }
                    break;
                case "061200":
                    url = Config.Configs.Param.right.message;
                    if (url.Length != 0)
                    {
                        System.Diagnostics.Process.Start(url);
                    }
                    break;
                case "061300":
                    url = Config.Configs.Param.wheel_click.message;
                    if (url.Length != 0)
                    {
                        System.Diagnostics.Process.Start(url);
                    }
                    break;
                case "061600":
                    url = Config.Configs.Param.key_5.message;
                    if (url.Length != 0)
                    {
                        System.Diagnostics.Process.Start(url);
                    }
                    break;
                case "061700":
                    url = Config.Configs.Param.key_4.message;
                    if (url.Length != 0)
                    {
                        System.Diagnostics.Process.Start(url);
                    }
                    break;
                case "061800":
                    url = Config.Configs.Param.dpi_key.message;
                    if (url.Length != 0)
                    {
                        System.Diagnostics.Process.Start(url);
                    }
                    break;
                case "063100":
                    link = Config.Configs.Param.left.message;
                    OpenUrl(link);
                    break;
                case "063200":
                    link = Config.Configs.Param.right.message;
                    OpenUrl(link);
                    break;
                case "063300":
                    link = Config.Configs.Param.wheel_click.message;
                    OpenUrl(link);
                    break;
                case "063600":
                    link = Config.Configs.Param.key_5.message;
                    OpenUrl(link);
                    break;
                case "063700":
                    link = Config.Configs.Param.key_4.message;
                    OpenUrl(link);
                    break;
                case "063800":
                    link = Config.Configs.Param.dpi_key.message;
                    OpenUrl(link);
                    break;
                case "062100":
                    str = Config.Configs.Param.left.preset_txt;
                    EnterPresetText(str);
                    break;
                case "062200":
                    str = Config.Configs.Param.right.preset_txt;
                    EnterPresetText(str);
                    break;
                case "062300":
                    str = Config.Configs.Param.wheel_click.preset_txt;
                    EnterPresetText(str);
                    break;
                case "062600":
                    str = Config.Configs.Param.key_5.preset_txt;
                    EnterPresetText(str);
                    break;
                case "062700":
                    str = Config.Configs.Param.key_4.preset_txt;
                    EnterPresetText(str);
                    break;
                case "062800":
                    str = Config.Configs.Param.dpi_key.preset_txt;
                    EnterPresetText(str);
                    break;
            }

        }
        #endregion

        private void OpenUrl(string url) {
            if (url.Length != 0)
            {
                System.Diagnostics.Process.Start(url);
            }
            else {
                this.Dispatcher.Invoke(new System.Action(() =>
                {
                    MessageBoxHelper.Info(Universal.LanguageString("button_open_url_tips2"), Universal.LanguageString("tips"), (MessageBoxResult callback) =>
                    {

                    }, MessageBoxButton.OK);
                }));

            }
        }
        private static readonly object lockTxt = new object();
        /// <summary>
        /// Calls are serialised by lockTxt, and each caller holds the lock for 300 ms after
        /// starting its thread. Pastes fired in quick succession are therefore spaced at least 300
        /// ms apart. The lock does not wait for the paste itself to finish.
        /// </summary>
        private void EnterPresetText(string str) {
            lock (lockTxt) {
                // Clipboard access needs an STA thread, and the HID callback thread may not be
                // one, so the paste runs on its own STA thread.
                Thread thread = new Thread(new ThreadStart(() => {
                    try
                    {
                        System.Windows.Clipboard.Clear();
                        System.Windows.Clipboard.Flush();
                        System.Windows.Clipboard.SetText(str);
                        // Flush keeps the text on the clipboard after the short-lived thread
                        // exits, so the Ctrl+V below still finds it. The text stays on the
                        // clipboard afterwards.
                        System.Windows.Clipboard.Flush();
                        // SendWait sends Ctrl+V to whichever window has the focus at that moment.
                        System.Windows.Forms.SendKeys.SendWait("^{v}");
                    }
                    catch (Exception ex)
                    {
                        System.Console.WriteLine(ex.Message);
                    }

                }));
                thread.TrySetApartmentState(ApartmentState.STA);
                thread.Start();
                Thread.Sleep(300);
            }

        }

        /// <summary>
        /// This blocks the calling thread on .Result, so call it only from a background thread. It
        /// makes up to 3 rounds, and each round tries the mouse first, then the dongle. A failed
        /// round takes about 1 s, so a full failure takes about 3 s. A success adds 1.5 s before
        /// gettlv.
        /// </summary>
        bool Init_USB(bool typeMax = true)
        {
            // The flags are cleared first so the loop condition reflects only this probe.
            Config.isOpenMouse = false;
            Config.isOpenDongle = false;
            Config.isTypeMax = typeMax;

            Task<bool> probeTask = Task.Run(async () => {
                int redo = 3;

                do
                {
                    redo--;
                    await Task.Delay(500);
                    bool isOpenMouse = HidDrive.OpenMouse(typeMax);
                    Config.isOpenMouse = isOpenMouse;
                    if (isOpenMouse)
                    {
                        LogHelper.logInfo("==== Mouse has been opened ====");

                        //get firmware version
                        await Task.Delay(1500);
                        HidDrive.gettlv();

                    }
                    else
                    {
                        LogHelper.logInfo("==== Mouse invalid ====");
                        JsonData.firmware = "";
                        await Task.Delay(500);
                        bool isOpenDongle = HidDrive.OpenDongle(typeMax);
                        Config.isOpenDongle = isOpenDongle;

                        if (isOpenDongle)
                        {

                            //log
                            LogHelper.logInfo("==== Dongle has been opened ====");
                            HidDrive.DongleExists(typeMax, out Config.sDongleVer);
                            CZNotification.Post("DEVICEADDING", true);
                            Config.isWirelessConnect = false;

                            //get firmware version
                            await Task.Delay(1500);
                            HidDrive.gettlv();

                        }
                        else
                        {
                            LogHelper.logInfo("==== Dongle invalid ====");

                            Config.isWirelessConnect = false;
                            Config.sDongleVer = "";

                        }
                    }
                }
                while (!Config.isOpenMouse && !Config.isOpenDongle && redo>0);
                return Config.isOpenMouse || Config.isOpenDongle;
            });

            return probeTask.Result;

        }

        /// <summary>
        /// Reports containing "369B_FFFF" are ignored. Without "Adding", a report naming "0044" or
        /// "0045" clears the dongle state, and any other report clears the mouse state. After that,
        /// both device types are probed again.
        /// </summary>
        public void HotplugCallBack(StringBuilder data)
        {
            LogHelper.logInfo(string.Format("CallBack: {0}", data));

            if (data.ToString().Contains("369B_FFFF"))
                return;
            if (!data.ToString().Contains("Adding"))
            {
                if (data.ToString().Contains("0044") || data.ToString().Contains("0045"))
                {

                    Config.isOpenDongle = false;
                    Config.isWirelessConnect = false;
                    Config.sDongleVer = "";
                }
                else
                {
                    Config.isOpenMouse = false;
                }
            }

            if (!Init_USB(true))
            {
                if (!Init_USB(false))
                {
                    // While UPDATING has set isUpdating, a failed probe does not replace the
                    // current page.
                    if (!isUpdating)
                    {
                        ShowMainViewUnable();
                    }

                }
            }

        }

        /// <summary>
        /// The report must hold at least 17 bytes, because bytes 14 to 16 are read. When bytes 1
        /// and 2 are both zero, no device is reported.
        /// </summary>
        public void StatusCallBack(byte[] report)
        {
            LogHelper.logInfo("StatusCallBack: " + BitConverter.ToString(report));
            if (report[1] == 0 && report[2] == 0)
            {
                if (!isUpdating)
                {
                    ShowMainViewUnable();
                }
            }
            else
            {
                byte[] fw = new byte[3];
                for (int i = 14; i <= 16; i++)
                {
                    fw[i - 14] = report[i];
                }
                JsonData.firmware = string.Join(".", fw);

                JsonData.firmware = JsonData.firmware + ".0";
                Console.WriteLine("fw: "+JsonData.firmware);

                //电量
                if (report[7] != 0)
                {
                    if (Config.batteryLevel != report[7])
                    {
                        //电量更改
                        Config.batteryLevel = report[7];
                    }
                }

                switch (report[1])
                {
                    case 1: //2.4G
                        Config.isOpenMouse = false;
                        Config.isOpenDongle = true;
                        if (JsonData.firmware != "0.0.0.0")
                        {
                            Config.isWirelessConnect = true;
                            ShowMainViewEnable();
                            //connect wifi
                            CZNotification.Post("RATE", true);
                            CZNotification.Post("DEVICEADDING", true);
                        }

                        break;
                    case 2: //usb
                        Config.isOpenMouse = true;
                        Config.isOpenDongle = false;
                        Config.isWirelessConnect = false;
                        ShowMainViewEnable();
                        //connect usb
                        CZNotification.Post("RATE", false);
                        CZNotification.Post("DEVICEADDING", true);

                        break;
                    default:
                        break;
                }

                // Byte 10 is a 1-based DPI level that is stored 0-based; for example, 3 becomes
                // dpiIndex 2. Zero leaves the index unchanged.
                if (report[10] != 0)
                {
                    Config.Configs.Param.dpiIndex = report[10] - 1;
                    CZNotification.Post("CURRENTDPILEVEL", true);
                }


            }

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            System.Threading.Tasks.Task.Run(() =>
            {
                if (App.toTray)
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        System.ComponentModel.CancelEventArgs cancelEventArgs = new System.ComponentModel.CancelEventArgs();
                        Window_Closing(this, cancelEventArgs);
                        this.WindowState = WindowState.Normal;
                    }));
                    App.toTray = false;
                }
            });


            // ENABLE locks or unlocks the list and both buttons from any thread.
            CZNotification.Add("ENABLE", (obj) => {
                this.Dispatcher.Invoke(new System.Action(() =>
                {
                    this.list_box.IsEnabled = (bool)obj;
                    this.Btn_OK.IsEnabled = (bool)obj;
                    this.Btn_Default.IsEnabled = (bool)obj;
                }));
            });

            CZNotification.Add("UPDATING", (obj) => {
                isUpdating = (bool)obj;
            });

            // JsonData.Init runs before the list is bound, and menuInfos[0] must exist. The view
            // starts disabled. The callbacks are registered before the first probe, and the probe
            // tries Max first, then Air.
            System.Threading.Tasks.Task.Run(new Func<Task>(async () =>
            {
                JsonData.Init();

                this.Dispatcher.Invoke(new Action(() =>
                {
                    list_box.DataContext = JsonData.menuInfos;
                    list_box.SelectedItem = JsonData.menuInfos[0];
                }));

                ShowMainViewUnable();//no device

                hotplugCallback = new HidDrive.HotplugCallback(HotplugCallBack);
                callbackMsg = new HidDrive.callback_msg(callback_Msg);
                HidDrive.SetCallBack(hotplugCallback, callbackMsg);

                GC.KeepAlive(hotplugCallback);
                GC.KeepAlive(callbackMsg);

                statusCallBack = new HidDrive.callback_status(StatusCallBack);
                HidDrive.SetStatusCallBack(statusCallBack);

                GC.KeepAlive(statusCallBack);

                if (!Init_USB(true))
                {
                    Init_USB(false);
                }

            }));

        }

        /// <summary>
        /// This runs synchronously on the UI thread and leaves only PageUnable reachable.
        /// </summary>
        void ShowMainViewUnable()
        {
            this.Dispatcher.Invoke(() =>
            {
                CZNotification.Post("MESSAGEBOXCLOSE", true);
                Img_Battery.Visibility = Visibility.Hidden;
                Img_Connect.Visibility = Visibility.Hidden;
                Btn_OK.Visibility = Visibility.Hidden;
                Btn_Default.Visibility = Visibility.Hidden;
                list_box.IsEnabled = false;
                list_box.UnselectAll();
                Navigation.Navigate(PageUnable.instance);
            });

        }
        void ShowMainViewEnable()
        {
            this.Dispatcher.Invoke(new System.Action(EnableMainView));
            RefreshConnectStatus();
            RefreshBattery();
        }

        private void Navigation_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            // Back navigation is cancelled, so pages change only through the list.
            if (e.NavigationMode == NavigationMode.Back)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Titles are matched in both Chinese and English, and LastSelectTitle keeps the matched
        /// title for Button_Click and EnableMainView. Page callbacks are attached only once.
        /// </summary>
        private void list_box_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                MenuInfo info = (MenuInfo)e.AddedItems[0];
                LastSelectTitle = info.title;
                switch (info.title)
                {
                    case "按键":
                    case "Button":
                        Navigation.Navigate(PageButton.instance);
                        canvas_button.Visibility = System.Windows.Visibility.Visible;
                        if (PageButton.instance.jump_action == null)
                        {
                            PageButton.instance.jump_action = jump;
                        }
                        break;

                    case "性能":
                    case "Performance":
                        Navigation.Navigate(PagePerformance.instance);
                        canvas_button.Visibility = System.Windows.Visibility.Visible;
                        break;

                    case "配置文本":
                    case "Profile":
                        Navigation.Navigate(PageSetText.instance);
                        canvas_button.Visibility = System.Windows.Visibility.Hidden;
                        break;

                    case "宏定义":
                    case "Macro":
                        Navigation.Navigate(PageMacro.instance);
                        if(PageMacro.instance.tip_action==null)
                        {
                            PageMacro.instance.tip_action = tips;
                        }
                        canvas_button.Visibility = System.Windows.Visibility.Hidden;
                        break;

                    case "预设文本":
                    case "Preset Text":
                        Navigation.Navigate(PagePresetText.instance);
                        if (PagePresetText.instance.tip_action == null)
                        {
                            PagePresetText.instance.tip_action = tips;
                        }
                        canvas_button.Visibility = System.Windows.Visibility.Hidden;
                        break;

                    case "关于":
                    case "About":
                        Navigation.Navigate(PageAbout.instance);
                        canvas_button.Visibility = System.Windows.Visibility.Hidden;
                        break;
                }
            }
        }

        /// <summary>
        /// Shows the saving tip for about 1 s.
        /// </summary>
        void tips(bool b)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() =>
            {
                Lbl_Tips_Details.Content = Universal.LanguageString("tips_saving");
                Border_Tips.Visibility = System.Windows.Visibility.Visible;
                Task.Run(new Func<Task>(async () =>
                {
                    await Task.Delay(1000);
                    System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() =>
                    {
                        Border_Tips.Visibility = System.Windows.Visibility.Hidden;
                    }));
                }));

            }));

        }
        /// <summary>
        /// Index 2 selects Macro and index 3 selects Preset Text, matching the order of menuInfos.
        /// </summary>
        void jump(bool b,bool macro) {
            System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() => {

                if (macro)
                {
                    this.list_box.SelectedIndex = 2;
                }
                else 
                {
                    this.list_box.SelectedIndex = 3;
                }

            }));

        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            var btn = (System.Windows.Controls.Button)sender;
            // Tag "111" is Btn_OK and "222" is Btn_Default. Only the Button and Performance pages
            // write anything, but every page still gets the completion message.
            if (btn.Tag.ToString() == "111")
            {
                if (Config.isOpenMouse || Config.isWirelessConnect == true)
                {
                    Task.Run(new Action(() =>
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            SetButtonEnable(false);
                            // The timer is created inside Dispatcher.Invoke so that it ticks on
                            // the UI thread.
                            // A timer left from an earlier press is stopped before the field
                            // points to the new one.
                            timeoutTimer?.Stop();
                            timeoutTimer = new System.Windows.Threading.DispatcherTimer();
                            timeoutTimer.Interval = TimeSpan.FromSeconds(5);
                            timeoutTimer.Tick += new EventHandler(timer_Manual_Tick);
                            startTime = System.DateTime.Now;
                            timeoutTimer.Start();
                        }));

                        string result = "";
                        switch (LastSelectTitle)
                        {

                            case "按键":
                            case "Button":
                                result = JsonData.Set_MouseButton();
                                break;
                            case "性能":
                            case "Performance":
                                result = JsonData.Set_Performance();
                                break;
                            default:
                                break;
                        }

                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            SetButtonEnable();

                            string message = Universal.LanguageString("tips_setting_complete");
                            MessageBoxHelper.Info(message, Universal.LanguageString("tips"), (MessageBoxResult callback) =>
                            {

                            }, MessageBoxButton.OK);
                        }));
                    }));
                }
                else
                {
                    MessageBoxHelper.Info(Universal.LanguageString("tips_disconnect_tips"), Universal.LanguageString("tips"), (MessageBoxResult callback) =>
                    {

                    }, MessageBoxButton.OK);
                }


            }
            else
            {
                switch (LastSelectTitle)
                {
                    case "按键":
                    case "Button":
                        JsonData.Default_MouseButton();
                        break;
                    case "性能":
                    case "Performance":
                        JsonData.Default_Performance();
                        break;
                    default:
                        break;
                }

                // Default resets the page data and then reuses the OK path, so the defaults are
                // also written to the device. The event args are not read, so null is accepted.
                Button_Click(this.Btn_OK, null);  

            }
        }

        /// <summary>
        /// The timer ticks every 5 s. A set that is still incomplete is reported as failed at the
        /// first tick at or after 60 s. Once SetButtonEnable(true) has run, the next tick only
        /// stops the timer.
        /// </summary>
        void timer_Manual_Tick(object sender, EventArgs e)
        {
            if (!this.isSetComplete)
            {
                if ((System.DateTime.Now - startTime).TotalSeconds >= 60)
                {
                    timeoutTimer.Stop();
                    this.Dispatcher.Invoke(new Action(() =>
                    {

                        SetButtonEnable();


                        MessageBoxHelper.Info(Universal.LanguageString("tips_setting_failed"), Universal.LanguageString("tips"), (MessageBoxResult callback) =>
                        {

                        }, MessageBoxButton.OK);
                    }));
                }

            }
            else
            {

                timeoutTimer.Stop();
            }
        }

        private void SetButtonEnable(bool enable = true) {
            // isSetComplete always mirrors the enable state, and it is what the timeout tick
            // checks.
            this.isSetComplete = enable;
            if (enable)
            {
                Border_Tips.Visibility = System.Windows.Visibility.Hidden;
                Btn_OK.IsEnabled = true;
                Btn_Default.IsEnabled = true;
                list_box.IsEnabled = true;

                CZNotification.Post("ENABLE", true);
            }
            else {
                Lbl_Tips_Details.Content = Universal.LanguageString("tips_setting");
                Border_Tips.Visibility = System.Windows.Visibility.Visible;
                Btn_Default.IsEnabled = false;
                Btn_OK.IsEnabled = false;
                list_box.IsEnabled = false;
                CZNotification.Post("ENABLE", false);
            }
        }

        public void RefreshConnectStatus()// 刷新界面上的连接状态图标 
        {
            this.Dispatcher.Invoke(new System.Action(() =>
            {
                // The connected state means either the USB mouse is open, or the dongle is open
                // and the wireless link is up.
                if (!Config.isOpenMouse && (!Config.isWirelessConnect || !Config.isOpenDongle))
                {
                    //未连接设备
                    Img_Connect.Visibility = System.Windows.Visibility.Hidden;
                    Img_Battery.Visibility = System.Windows.Visibility.Hidden;
                }
                else
                {
                    Img_Connect.Visibility = System.Windows.Visibility.Visible;
                    if (Config.isOpenMouse)
                    {
                        Img_Connect.Source = new BitmapImage(new Uri("pack://application:,,,/Image/connect_usb.png"));
                    }
                    else
                    {
                        Img_Connect.Source = new BitmapImage(new Uri("pack://application:,,,/Image/connect_wifi.png"));
                    }

                }

            }));

        }

        public void RefreshBattery(bool read = true)// 刷新界面上的电量图标 
        {
            this.Dispatcher.Invoke(new System.Action(() =>
            {

                if (!Config.isOpenMouse && (!Config.isWirelessConnect || !Config.isOpenDongle))
                {
                    //未连接设备
                    Img_Connect.Visibility = System.Windows.Visibility.Hidden;
                    Img_Battery.Visibility = System.Windows.Visibility.Hidden;
                }
                else
                {
                    Img_Battery.Visibility = System.Windows.Visibility.Visible;
                    if (Config.isOpenMouse)
                    {
                        Img_Battery.Source = new BitmapImage(new Uri("pack://application:,,,/Image/battery0.png"));
                    }
                    else
                    {
                        // The bands are as follows: up to 25 shows battery1, 26 to 50 shows
                        // battery2, 51 to 75 shows battery3, and 76 to 100 shows battery4. Above
                        // 100, and for a USB mouse, battery0 is shown. For example, 60 shows
                        // battery3.
                        if (Config.batteryLevel <= 25)//电量百分比
                        {
                            Img_Battery.Source = new BitmapImage(new Uri("pack://application:,,,/Image/battery1.png"));
                        }
                        else if (Config.batteryLevel > 25 && Config.batteryLevel <= 50)//2阶电量
                        {
                            Img_Battery.Source = new BitmapImage(new Uri("pack://application:,,,/Image/battery2.png"));
                        }
                        else if (Config.batteryLevel > 50 && Config.batteryLevel <= 75)//3阶电量
                        {
                            Img_Battery.Source = new BitmapImage(new Uri("pack://application:,,,/Image/battery3.png"));
                        }
                        else if (Config.batteryLevel > 75 && Config.batteryLevel <= 100)//4阶电量
                        {
                            Img_Battery.Source = new BitmapImage(new Uri("pack://application:,,,/Image/battery4.png"));
                        }
                        else
                            Img_Battery.Source = new BitmapImage(new Uri("pack://application:,,,/Image/battery0.png"));
                    }

                }


            }));

        }

        private void EnableMainView()
        {
            string deviceType = Config.isTypeMax ? "Max" : "Air";

            //log
            LogHelper.logInfo("device type: "+ deviceType);

            Config.isReadFwVer = true;

            Img_Battery.Visibility = System.Windows.Visibility.Visible;
            Btn_OK.Visibility = System.Windows.Visibility.Visible;
            Btn_Default.Visibility = System.Windows.Visibility.Visible;
            list_box.IsEnabled = true;
            list_box.DataContext = JsonData.menuInfos;

            // The order of menuInfos is Button, Performance, Macro, Preset Text, Profile and
            // About. Re-selecting the last page restores it after a reconnect.
            switch (LastSelectTitle)
            {
                case "按键":
                case "Button":
                    list_box.SelectedItem = JsonData.menuInfos[0];
                    break;
                case "性能":
                case "Performance":
                    list_box.SelectedItem = JsonData.menuInfos[1];
                    break;
                case "配置文本":
                case "Profile":
                    list_box.SelectedItem = JsonData.menuInfos[4];
                    break;
                case "宏定义":
                case "Macro":
                    list_box.SelectedItem = JsonData.menuInfos[2];
                    break;
                case "预设文本":
                case "Preset Text":
                    list_box.SelectedItem = JsonData.menuInfos[3];
                    break;
                case "关于":
                case "About":
                    list_box.SelectedItem = JsonData.menuInfos[5];
                    break;
            }
        }

    }



}
