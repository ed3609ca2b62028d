/*
 * Drives a settings page that shows the device and dongle firmware versions, flashes bundled
 * firmware, and manages a run-at-startup shortcut. At construction the newest .bin file in each of
 * four firmware folders is found and its version read from the file header. An upgrade button
 * compares that version with the version the device reports, asks for confirmation, and then runs
 * an external burn tool whose output lines drive the progress bar. The tool's "download done."
 * line arms a wait. The next DEVICEADDING notification then re-reads the versions to decide
 * success or failure. The isUpdating, isWaitingReconnect and isNotified flags are shared between
 * the UI thread and the tool's output callbacks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;

using static WelleTia.Common.HidDrive;
using IWshRuntimeLibrary;
using System.Runtime.InteropServices;
using WelleTia.Common;
using MessageBoxDemo.Components;
using File = System.IO.File;

namespace WelleTia
{
    /// <summary>
    /// pageAbout.xaml 的交互逻辑
    /// </summary>
    public partial class PageAbout : Page
    {
        private static PageAbout _instance;
        /// <summary>
        /// Lazily created shared page; the constructor is still public, so this property only
        /// returns the one instance created through it.
        /// </summary>
        public static PageAbout instance
        {
            get
            {
                if(_instance == null)
                {
                    _instance = new PageAbout();
                }

                return _instance;
            }
        }

        /// <summary>
        /// 获取Bin文件的相关信息
        /// </summary>
        private string maxMouseFwFilePath = "";
        /// <summary>
        /// Filled only once, by InitFwFileDatas in the constructor; a path stays empty when its
        /// folder holds no versioned .bin file, and a version stays empty when the header cannot be
        /// read.
        /// </summary>
        private string maxFileMouseFwVer = "";
        private string maxDongleFwFilePath = "";
        private string maxFileDongleFwVer = "";

        private string airMouseFwFilePath = "";
        private string airFileMouseFwVer = "";
        private string airDongleFwFilePath = "";
        private string airFileDongleFwVer = "";

        /// <summary>
        /// The upgrade under way is the mouse's; otherwise it is the dongle's.
        /// </summary>
        private bool isMouseUpgrade = false;
        /// <summary>
        /// Set when the tool reports "download done."; the next DEVICEADDING event is then judged
        /// as the result of the flash and clears it again.
        /// </summary>
        private bool isWaitingReconnect = false;
        /// <summary>
        /// Stops a second result box for the same upgrade; reset when the box is confirmed or when
        /// a new flash finishes.
        /// </summary>
        private bool isNotified = false;
        /// <summary>
        /// True from StartOTA until a result is known; while set, ordinary device-add events do not
        /// refresh the labels and buttons.
        /// </summary>
        private bool isUpdating = false;

        public PageAbout()
        {
            InitializeComponent();
            Lbl_Version.Content = "v1.0 bulid 0180";
            InitFwFileDatas();
            isWaitingReconnect = false;
            isUpdating = false;
        }

        /// <summary>
        /// 开机启动快捷方式名
        /// </summary>
        private const string ShortcutName = "L8-NearLink Driver.exe";
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {

            // The handler takes the flag from the notification's payload, so posting ENABLE false
            // from ShowUpdateUI also disables this page.
            CZNotification.Add("ENABLE", delegate (object obj)
            {
                this.IsEnabled = (bool)obj;

            });

            // Every device arrival lands here. Right after a flash it decides whether the upgrade
            // took effect; otherwise it just refreshes the displayed versions.
            CZNotification.Add("DEVICEADDING", delegate (object obj)
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    // Failure here means the bundled file is still newer than what the device now
                    // reports. For example, if the file is 1.2.0 and the mouse still reports
                    // 1.1.0, the upgrade is reported as failed.
                    if (isWaitingReconnect)
                    {
                        bool isFail = true;
                        // The dongle is re-queried here as well, so the dongle label is current
                        // after a mouse flash.
                        if (isMouseUpgrade)
                        {
                            InitMouseFwData();
                            DongleExists(Config.isTypeMax, out Config.sDongleVer);
                            InitDongleFwData();
                            // An empty firmware string means the mouse has not reported a version
                            // yet, and this counts as a failure.
                            if (JsonData.firmware.Length == 0)
                            {
                                isFail = true;
                            }
                            else
                            {
                                isFail = IsNewerVersion(Config.isTypeMax ? maxFileMouseFwVer : airFileMouseFwVer, JsonData.firmware);
                            }

                        }
                        else
                        {
                            // A dongle flash is judged only on the dongle version returned by
                            // DongleExists.
                            DongleExists(Config.isTypeMax, out Config.sDongleVer);
                            InitDongleFwData();
                            isFail = IsNewerVersion(Config.isTypeMax ? maxFileDongleFwVer : airFileDongleFwVer, Config.sDongleVer);
                        }
                        
                        if (isFail)
                        {
                            //升级失败
                            if (!isNotified)
                            {
                                // Set before the box is shown, so a second event that arrives
                                // before the user confirms does not open another box.
                                isNotified = true;
                                ShowMsgBox(Universal.LanguageString("about_upgrade_failed"));
                            }
                        }
                        else
                        {
                            // The bar only reaches 100 here, because the output handler caps the
                            // tool's progress at 99 until the reconnect confirms the flash.
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                Progress_FW.Value = 100d;
                                Lbl_Tips.Content = Universal.LanguageString("about_upgrade_success");
                            }));
                            if (!isNotified)
                            {
                                isNotified = true;
                                ShowMsgBox(Universal.LanguageString("about_upgrade_success") ?? "");
                            }
                        }
                        // Cleared whatever the result, so the next device arrival is treated as an
                        // ordinary plug-in.
                        isWaitingReconnect = false;
                        isUpdating = false;
                    }
                    else
                    {
                        // Skipped during a flash because InitMouseFwData and InitDongleFwData
                        // would re-enable the upgrade buttons that ShowUpdateUI disabled.
                        if (!isUpdating)
                        {
                            InitMouseFwData();
                            DongleExists(Config.isTypeMax, out Config.sDongleVer);
                            InitDongleFwData();
                        }
                        
                    }
                }));

            });

            // The progress bar and tips start hidden and are shown only by ShowUpdateUI.
            Progress_FW.Visibility = Visibility.Hidden;
            Lbl_Tips.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Runs only when the page becomes visible. The dongle is queried only if no version is
        /// cached yet; otherwise the cached Config.sDongleVer is shown.
        /// </summary>
        private void Page_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                string name = Config.isTypeMax ? "L8 Max" : "L8 Air";
                label_device_name.Content = Universal.LanguageString("about_device_name") + name;
                InitMouseFwData();
                if (Config.sDongleVer.Length == 0)
                {
                    DongleExists(Config.isTypeMax, out Config.sDongleVer);
                }
                InitDongleFwData();

                Check_AutoStartup.IsChecked = Config.isStartup;
                
            }
        }

        /// <summary>
        /// The upgrade button is disabled when the reported firmware has only zeros and dots, for
        /// example "0.0.0", or is empty; such a value is taken as no device version.
        /// </summary>
        private void InitMouseFwData()
        {
            label_fw.Content = Universal.LanguageString("about_fw_ver") + JsonData.firmware;
            if(JsonData.firmware.Replace("0","").Replace(".", "").Length == 0)
            {
                Btn_FwUpgrade.IsEnabled = false;
            }
            else
            {
                Btn_FwUpgrade.IsEnabled = true;
            }
        }

        /// <summary>
        /// Follows the same rule as InitMouseFwData, applied to the dongle version, but the label
        /// prefix comes straight from the application resources.
        /// </summary>
        private void InitDongleFwData()
        {
            label_dongle_fw.Content = (string)Application.Current.Resources["about_dongle_fw_ver"] + Config.sDongleVer;
            if (Config.sDongleVer.Replace("0", "").Replace(".", "").Length == 0)
            {
                Btn_DongleUpgrade.IsEnabled = false;
            }
            else
            {
                Btn_DongleUpgrade.IsEnabled = true;
            }
        }

        /// <summary>
        /// 初始化获取固件文件路径和其固件版本号
        /// </summary>
        private void InitFwFileDatas()
        {
            // Each of the four model and target combinations gets its own newest file and header
            // version.
            maxMouseFwFilePath = FindFilePath(true, true);
            maxFileMouseFwVer = GetFwVerFromBin(maxMouseFwFilePath);

            maxDongleFwFilePath = FindFilePath(false, true);
            maxFileDongleFwVer = GetFwVerFromBin(maxDongleFwFilePath);

            airMouseFwFilePath = FindFilePath(true, false);
            airFileMouseFwVer = GetFwVerFromBin(airMouseFwFilePath);

            airDongleFwFilePath = FindFilePath(false, false);
            airFileDongleFwVer = GetFwVerFromBin(airDongleFwFilePath);
        }

        /// <summary>
        /// 寻找.bin文件路径
        /// </summary>
        /// <param name="isMouse">是鼠标文件，否则为接收器文件</param>
        /// <param name="isMax">是MAX文件，否则为AIR文件</param>
        /// <returns></returns>
        private string FindFilePath(bool isMouse = true, bool isMax = true)
        {
            // An empty path is returned when the folder has no .bin file or when none has a
            // version newer than 0.0. The folder itself must exist, since Directory.GetFiles
            // throws otherwise and nothing here catches that.
            string outPath = "";

            string folderPath = "";

            if (isMax)
            {
                if (isMouse)
                {
                    folderPath = AppDomain.CurrentDomain.BaseDirectory + "\\fwmax";
                }
                else
                {
                    folderPath = AppDomain.CurrentDomain.BaseDirectory + "\\donglemax";
                }
            }
            else
            {
                if (isMouse)
                {
                    folderPath = AppDomain.CurrentDomain.BaseDirectory + "\\fwair";
                }
                else
                {
                    folderPath = AppDomain.CurrentDomain.BaseDirectory + "\\dongleair";
                }
            }

            // Subfolders are searched as well, so a newer file anywhere below the folder wins.
            string[] binFiles = Directory.GetFiles(folderPath, "*.bin", SearchOption.AllDirectories);

            string max = "0.0";
            foreach (string file in binFiles)
            {
                string fileName = Path.GetFileNameWithoutExtension(file);

                // The version is the text after the last '-', with any V removed. For example,
                // "name-V1.3.2" gives "1.3.2". Only a strictly newer version replaces the current
                // pick, so among equal versions the first file found is kept.
                string[] split = fileName.Split('-');
                //在线升级文件后缀和固件版本号数字对应的
                // 遍历直到最后一个对应的中稳定固件版本
                if (IsNewerVersion(split[split.Length - 1].ToUpper().Replace("V", ""), max))
                {
                    max = split[split.Length - 1].ToUpper().Replace("V", "");
                    outPath = file;
                }
            }
            return outPath;
        }

        /// <summary>
        /// Compares dot-separated versions part by part, so "1.10" is newer than "1.9". A missing
        /// part, or an empty version, counts as 0.
        /// </summary>
        private static bool IsNewerVersion(string ver, string than)
        {
            // Each non-empty part must be a whole number, since int.Parse throws on anything else.
            // Equal versions such as "1.2" and "1.2.0" return false because the missing part
            // counts as 0.
            string[] a = ver.Split('.');
            string[] b = than.Split('.');
            for (int i = 0; i < Math.Max(a.Length, b.Length); i++)
            {
                // Part i of each version is compared in turn, and the first part that differs
                // decides the result.
                int x = i < a.Length && a[i].Length > 0 ? int.Parse(a[i]) : 0;
                int y = i < b.Length && b[i].Length > 0 ? int.Parse(b[i]) : 0;
                if (x != y)
                {
                    return x > y;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns "" on any failure. That includes an empty path from FindFilePath, because every
        /// exception is caught and fwVer is only assigned after parsing succeeds.
        /// </summary>
        private string GetFwVerFromBin(string path)
        {
            string fwVer = "";
            try
            {
                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    // The version text is read as ASCII from a fixed header position. Fewer bytes
                    // than requested are accepted if the file is shorter.
                    long offset = 0x800;
                    fs.Seek(offset, SeekOrigin.Begin);
                    int numBytesToRead = 38;
                    byte[] buffer = new byte[numBytesToRead];

                    int bytesRead = fs.Read(buffer, 0, numBytesToRead);

                    if (bytesRead > 0)
                    {
                        Console.WriteLine(BitConverter.ToString(buffer));
                        // Only the piece between the first and second '_' is used, so the header
                        // text must contain at least one underscore.
                        string str = Encoding.ASCII.GetString(buffer, 0, bytesRead);
                        string[] split = str.Split('_');
                        if(split.Length >= 2)
                        {
                            string[] sv = split[1].Split('.');
                            for(int i = 0; i< sv.Length; i++)
                            {
                              // Re-parsing each part drops leading zeros. For example, "01.02"
                              // becomes "1.2", and then ".0" is appended to give "1.2.0".
                              sv[i] = int.Parse(sv[i]).ToString();
                            }
                            fwVer = string.Join(".", sv);
                            fwVer += ".0";
                        }
                    }
                    else
                    {
                        Console.WriteLine("读取设备信息出错");
                    }
                }
            }
            catch(Exception ex)
            {
                // A parse or IO failure only reaches the console, and the caller receives an empty
                // version.
                Console.WriteLine(ex.Message);
            }
            
            return fwVer;
        }

        /// <summary>
        /// The checks run in order: a mouse must be open, it must report a non-zero version, and
        /// the bundled file must be newer. Only then is the user asked to confirm.
        /// </summary>
        private void Btn_FwUpgrade_Click(object sender, RoutedEventArgs e)
        {
            if (!Config.isOpenMouse)
            {
                MessageBoxHelper.Info(Universal.LanguageString("about_fw_upgrade_unable1"), Universal.LanguageString("tips"), delegate (MessageBoxResult callback)
                {
                }, MessageBoxWindow.ButtonType.OK);
                return;
            }

            if (JsonData.firmware.Replace("0", "").Replace(".", "").Length == 0)
            {
                MessageBoxHelper.Info(Universal.LanguageString("about_fw_upgrade_unable2"), Universal.LanguageString("tips"), delegate (MessageBoxResult callback)
                {
                }, MessageBoxWindow.ButtonType.OK);
                return;
            }

            // isFail is true when the bundled file is newer than the mouse firmware, which is the
            // case where the upgrade goes ahead.
            bool isFail;
            if (Config.isTypeMax)
            {
                isFail = IsNewerVersion(maxFileMouseFwVer, JsonData.firmware);
            }
            else
            {
                isFail = IsNewerVersion(airFileMouseFwVer, JsonData.firmware);
            }

            // When the file is not newer, including when its version is empty, the click ends with
            // an info box.
            if (!isFail)
            {
                MessageBoxHelper.Info((string)Application.Current.Resources["about_fw_upgrade_unable3"], Universal.LanguageString("tips"), delegate (MessageBoxResult callback)
                {
                }, MessageBoxWindow.ButtonType.OK);
                return;
            }

            string ver = Config.isTypeMax ? maxFileMouseFwVer : airFileMouseFwVer;
            string description = string.Format((string)Application.Current.Resources["about_fw_upgrade_confirm"], ver);
            MessageBoxHelper.Ask(description, Universal.LanguageString("tips"), delegate (MessageBoxResult callback)
            {
                if (callback == MessageBoxResult.OK)
                {
                    ShowUpdateUI(string.Format((string)Application.Current.Resources["about_fw_updating"], "\r\n"));
                    // isMouseUpgrade must be set before StartOTA, which picks the file and IDs
                    // from it.
                    isMouseUpgrade = true;
                    StartOTA();
                }
            }, MessageBoxWindow.ButtonType.OKCancel);
        }

        /// <summary>
        /// Uses the same newer-file check as the mouse button, but skips the open-device and
        /// zero-version checks.
        /// </summary>
        private void Btn_DongleUpgrade_Click(object sender, RoutedEventArgs e)
        {
            bool isFail;
            if (Config.isTypeMax)
            {
                isFail = IsNewerVersion(maxFileDongleFwVer, Config.sDongleVer);
            }
            else
            {
                isFail = IsNewerVersion(airFileDongleFwVer, Config.sDongleVer);
            }

            if (!isFail)
            {
                MessageBoxHelper.Info(Universal.LanguageString("about_fw_upgrade_unable3"), Universal.LanguageString("tips"), delegate (MessageBoxResult callback)
                {
                }, MessageBoxWindow.ButtonType.OK);
                return;
            }

            string ver = Config.isTypeMax ? maxFileDongleFwVer : airFileDongleFwVer;
            string description = string.Format((string)Application.Current.Resources["about_dongle_fw_upgrade_confirm"], ver);

            MessageBoxHelper.Ask(description, Universal.LanguageString("tips"), delegate (MessageBoxResult callback)
            {
                if (callback == MessageBoxResult.OK)
                {
                    ShowUpdateUI(string.Format((string)Application.Current.Resources["about_dongle_fw_updating"], "\r\n"));
                    // Setting this false makes StartOTA flash the dongle file and makes the
                    // reconnect check compare dongle versions.
                    isMouseUpgrade = false;
                    StartOTA();
                }
            }, MessageBoxWindow.ButtonType.OKCancel);
        }

        /// <summary>
        /// Launches the burn tool asynchronously and returns at once. The result arrives later
        /// through the output, error and exit handlers.
        /// </summary>
        private void StartOTA()
        {
            LogHelper.logInfo("StartOTA");
            // Set before the process starts, so that DEVICEADDING events raised by the device
            // resetting are not taken as ordinary plug-ins.
            isUpdating = true;
            Progress_FW.Value = 0d;

            string filePath, PID;
            string VID = "0x369B";
            // The file path and PID are chosen by both the model and isMouseUpgrade, giving four
            // combinations; the VID is the same for all.
            if (Config.isTypeMax)
            {
                filePath = isMouseUpgrade ? maxMouseFwFilePath : maxDongleFwFilePath;
                PID = isMouseUpgrade ? "0x0043" : "0x0044";
            }
            else
            {
                filePath = isMouseUpgrade ? airMouseFwFilePath : airDongleFwFilePath;
                PID = isMouseUpgrade ? "0x0053" : "0x0054";
            }

            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.FileName = AppDomain.CurrentDomain.BaseDirectory + "BurnTool\\BurnTool.exe";
            // The bin path is quoted so that install folders containing spaces are passed as a
            // single argument.
            startInfo.Arguments = "-bs25dfu -vid:" + VID + " -pid:" + PID + " -usage:0x01 -usagepage:0xffb1 -bin:\"" + filePath + "\"";
            startInfo.CreateNoWindow = true; //不显示DOS窗口
            startInfo.RedirectStandardOutput = true; //重定向输出
            startInfo.RedirectStandardError = true; //重定向错误输出
            startInfo.RedirectStandardInput = true; //重定向输入
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;
            // Redirecting the output streams requires UseShellExecute to be false.
            startInfo.UseShellExecute = false;
            startInfo.Verb = "RunAs";



            // 创建新的进程
            Process process = new Process();
            process.StartInfo = startInfo; // 设置进程参数
            process.OutputDataReceived += new DataReceivedEventHandler(P_OutputDataReceived);//异步接收输出
            process.ErrorDataReceived += new DataReceivedEventHandler(P_ErrorDataReceived);
            // Without EnableRaisingEvents the Exited handler would never run.
            process.EnableRaisingEvents = true;//启用Exited事件
            process.Exited += new EventHandler(P_Exited);

            process.Start(); //启动进程

            // Asynchronous reading can only start after Start. From then on each line is delivered
            // to the handlers on a worker thread.
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();

        }

        /// <summary>
        /// Once the tool's output has all been read, an exit with neither a done nor a failure
        /// line counts as a failed upgrade, so the page does not stay disabled.
        /// </summary>
        private void P_Exited(object sender, EventArgs e)
        {
            Process p = (Process)sender;
            // The parameterless wait also waits for the redirected output to be fully read, so a
            // final "download done." line has set isWaitingReconnect before the check below runs.
            p.WaitForExit();
            // When isUpdating is already false, a failure box has been shown. When
            // isWaitingReconnect is true, the reconnect decides the result. In both cases no box
            // is shown here.
            if (isUpdating && !isWaitingReconnect)
            {
                ShowMsgBox(Universal.LanguageString("about_upgrade_failed"));
                isUpdating = false;
            }
            // The process is disposed here because StartOTA keeps no reference to it.
            p.Dispose();
        }

        /// <summary>
        /// Error output is only echoed to the console and never affects the upgrade state.
        /// </summary>
        private void P_ErrorDataReceived(object sender, DataReceivedEventArgs e)
        {
            if (e.Data != null)
            {
                Console.WriteLine(e.Data);
            }
        }

        /// <summary>
        /// Called on a worker thread for each output line. UI changes go through Dispatcher.Invoke
        /// or ShowMsgBox.
        /// </summary>
        private void P_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            if (e.Data != null)
            {
                LogHelper.logInfo(e.Data);
                // A failure line ends the update at once, and clearing isUpdating keeps P_Exited
                // from showing a second box.
                if (e.Data.Contains("failed") || e.Data.Contains("Error during download"))
                {
                    ShowMsgBox(Universal.LanguageString("about_upgrade_failed"));
                    isUpdating = false;
                }
                else if (e.Data.Contains("Download") && e.Data.Contains("%") && e.Data.Contains("bytes"))
                {
                    //进度更新
                    string[] segments = e.Data.Replace(" ", "").Split(']');
                    // With spaces removed, the percentage is the number between the first ']' and
                    // the '%'. For example, "[x] 45% 1000 bytes" becomes "[x]45%1000bytes", which
                    // gives "45".
                    string[] progress = segments[1].Split('%');
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        // 100 is shown as 99 so that only a confirmed reconnect can fill the bar.
                        if (int.Parse(progress[0]) == 100)
                        {
                            Progress_FW.Value = 99d;
                        }
                        else
                        {
                            Progress_FW.Value = int.Parse(progress[0]);
                        }
                    }));
                }
                else if (e.Data.ToLower().Contains("download done."))
                {
                    // The next device-add event is treated as the post-flash reconnect.
                    // isNotified is reset so that its result is shown.
                    isWaitingReconnect = true;
                    isNotified = false;
                }
            }
        }

        /// <summary>
        /// Marshals the box to the UI thread, since callers include the tool's worker-thread
        /// callbacks.
        /// </summary>
        private void ShowMsgBox(string details)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                MessageBoxHelper.Ask(details, Universal.LanguageString("tips"), delegate (MessageBoxResult callback)
                {
                    // Only confirming the box restores the page. Until then the page stays
                    // disabled and the progress bar stays visible.
                    if (callback == MessageBoxResult.OK)
                    {
                        // The mouse button is re-enabled without re-checking the version, while
                        // the dongle button is recomputed from the cached dongle version.
                        Btn_FwUpgrade.IsEnabled = true;
                        InitDongleFwData();
                        Progress_FW.Visibility = Visibility.Hidden;
                        Lbl_Tips.Visibility = Visibility.Hidden;
                        // These posts undo those in ShowUpdateUI, in reverse order.
                        CZNotification.Post("ENABLE", true);
                        CZNotification.Post("UPDATING", false);
                        // Resetting this lets a later upgrade show its own result.
                        isNotified = false;
                    }
                }, MessageBoxWindow.ButtonType.OK);

            }));
        }

        /// <summary>
        /// Runs on the UI thread after confirmation. Both upgrade buttons are disabled so that a
        /// second flash cannot start while the first runs.
        /// </summary>
        private void ShowUpdateUI(string details)
        {
            CZNotification.Post("UPDATING", true);
            CZNotification.Post("ENABLE", false);
            Btn_FwUpgrade.IsEnabled = false;
            Btn_DongleUpgrade.IsEnabled = false;
            Progress_FW.Visibility = Visibility.Visible;
            Lbl_Tips.Visibility = Visibility.Visible;
            Lbl_Tips.Content = details;
        }


        /// <summary>
        /// Saves the choice both to systemsetting.ini and to a shortcut in the Startup folder.
        /// </summary>
        private void Check_AutoStartup_Click(object sender, RoutedEventArgs e)
        {
            Config.isStartup = (bool)Check_AutoStartup.IsChecked;
            string path = AppDomain.CurrentDomain.BaseDirectory + "\\systemsetting.ini";
            // The file's last character is taken as the flag. The whole text is lowercased and
            // trailing line breaks are trimmed before rewriting, so "Startup=0\r\n" is saved as
            // "startup=1" when the box is checked.
            string text = File.ReadAllText(path).ToLower().TrimEnd('\n').TrimEnd('\r');
            // The file must hold at least one character, or Substring throws.
            string prefix = text.Substring(0, text.Length - 1);
            char newC = Config.isStartup ? '1' : '0';
            string newRes = prefix + newC;
            Console.WriteLine("原始字符串: " + text);
            Console.WriteLine("替换后字符串: " + newRes);
            // The file is overwritten with the new text, without its original trailing line
            // breaks.
            File.WriteAllText(path, newRes);


            // The shortcut is changed after the file is saved, so a shortcut failure leaves the
            // ini file already updated.
            SetMeAutoStart(Config.isStartup);
        }

        /// <summary>
        /// Resolved on each read from the current user's Startup folder.
        /// </summary>
        private string startupFolderPath
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.Startup);
            }
        }

        /// <summary>
        /// The full path of the running executable, compared with shortcut targets to find this
        /// app's shortcuts.
        /// </summary>
        private string appFullPath
        {
            get
            {
                return Process.GetCurrentProcess().MainModule.FileName;
            }
        }

        private string desktopPath
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            }
        }

        /// <summary>
        /// Keeps exactly one Startup shortcut pointing at this executable when on, and none when
        /// off.
        /// </summary>
        public void SetMeAutoStart(bool onOff = true)
        {
            //开机自动启动
            if (onOff)
            {
                // Only shortcuts whose target equals this executable's path exactly are counted;
                // other shortcuts in the folder are left alone.
                List<string> startupShortcuts = GetShortcutsFromFolder(startupFolderPath, appFullPath);

                // With two or more, the first one found is kept and the rest are deleted. With
                // exactly one, nothing changes.
                if (startupShortcuts.Count >= 2)
                {
                    for (int i = 1; i < startupShortcuts.Count; i++)
                    {
                        DeleteFile(startupShortcuts[i]);
                    }
                }
                else if (startupShortcuts.Count < 1)
                {
                    // ShortcutName already ends in ".exe", and CreateShortcut appends ".lnk".
                    CreateShortcut(startupFolderPath, ShortcutName, appFullPath, ShortcutName);
                }


            }
            //开机关闭自动启动
            else
            {
                // Turning startup off removes every matching shortcut, and does nothing if there
                // are none.
                List<string> startupShortcuts = GetShortcutsFromFolder(startupFolderPath, appFullPath);
                if (startupShortcuts.Count > 0)
                {
                    for (int i = 0; i < startupShortcuts.Count; i++)
                    {
                        DeleteFile(startupShortcuts[i]);
                    }

                }
            }
        }

        /// <summary>
        /// 创建快捷方式
        /// </summary>
        /// <param name="directory">快捷方式所处的文件夹</param>
        /// <param name="shortcutName">快捷方式名称</param> 
        /// <param name="targetPath">快捷方式所指向的路径。注意：这里必须完整路径，否则快捷方式打不开程序</param>
        /// <param name="description">说明</param>
        /// <param name="iconLocation">图标路径，格式为"可执行文件或DLL路径, 图标编号"，为空时使用目标程序图标</param>
        /// <returns>成功则返回true，失败返回false</returns>
        private bool CreateShortcut(string directory, string shortcutName, string targetPath, string description = null, string iconLocation = null)
        {
            // Any failure, such as a folder that cannot be created or COM being unavailable,
            // returns false. The callers shown ignore this result.
            try
            {
                if (!Directory.Exists(directory)) Directory.CreateDirectory(directory);
                // The shortcut is named shortcutName plus ".lnk", and an existing shortcut with
                // that name is overwritten when saved.
                var shortcutPath = Path.Combine(directory, $"{shortcutName}.lnk");
                // The Windows Script Host shell object is created from its COM class ID, so the
                // Windows Script Host must be available on the machine.
                WshShell shell = (WshShell)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("72C24DD5-D70A-438B-8A42-98424B88AFB8")));
                IWshShortcut shortcut = (IWshShortcut)shell.CreateShortcut(shortcutPath);
                shortcut.TargetPath = targetPath;
                shortcut.WorkingDirectory = Path.GetDirectoryName(targetPath);//该属性指定应用程序的工作目录，当用户没有指定一个具体的目录时，快捷方式的目标应用程序将使用该属性所指定的目录来装载或保存文件。
                shortcut.WindowStyle = 1;//int    目标应用程序的窗口状态，分为普通、最大化、最小化【1,3,7】
                shortcut.Description = description;   //描述
                // A blank icon location falls back to the target's own icon.
                shortcut.IconLocation = string.IsNullOrWhiteSpace(iconLocation) ? targetPath : iconLocation;//	应用程序图标路径
                shortcut.Save();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns an empty list when the folder has no shortcuts. The folder must exist, since
        /// GetFiles throws otherwise.
        /// </summary>
        private List<string> GetShortcutsFromFolder(string directory, string targetPath)
        {
            List<string> outList = new List<string>();

            string tempTargetPath = null;
            // Only the top level of the folder is searched; shortcuts in subfolders are not found.
            string[] shortcutPaths = Directory.GetFiles(directory, "*.lnk");
            if (shortcutPaths == null || shortcutPaths.Length < 1)
            {
                return outList;
            }
            for (int i = 0; i < shortcutPaths.Length; i++)
            {
                tempTargetPath = GetTargetFromShortcut(shortcutPaths[i]);
                // The comparison is an exact, case-sensitive string match, so a target that
                // differs only in letter case is not matched.
                if (tempTargetPath == targetPath)
                {
                    outList.Add(shortcutPaths[i]);
                }

            }
            return outList;
        }

        /// <summary>
        /// Opening an existing .lnk through CreateShortcut loads its saved target and writes
        /// nothing back, because Save is never called.
        /// </summary>
        private string GetTargetFromShortcut(string shortcutPath)
        {
            if (File.Exists(shortcutPath))
            {
                WshShell shell = (WshShell)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("72C24DD5-D70A-438B-8A42-98424B88AFB8")));
                IWshShortcut shortcut = (IWshShortcut)shell.CreateShortcut(shortcutPath);
                return shortcut.TargetPath;
            }
            else
            {
                // A missing file returns "", which never matches a real executable path.
                return "";
            }
        }


        private void DeleteFile(string path)
        {
            // The recursive directory delete runs only when the attributes are exactly Directory;
            // everything else, including the .lnk files passed by SetMeAutoStart, is deleted as a
            // file.
            FileAttributes attr = File.GetAttributes(path);
            if (attr == FileAttributes.Directory)
            {
                Directory.Delete(path, true);
            }
            else
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Creates the shortcut only when the given folder has none pointing at appPath. The empty
        /// defaults must be replaced by real paths, because GetShortcutsFromFolder needs an
        /// existing folder.
        /// </summary>
        public void CreateDesktopShortcut(string desktopPath = "", string shortcutName = "", string appPath = "")
        {
            List<string> list = GetShortcutsFromFolder(desktopPath, appPath);
            if (list.Count < 1)
            {
                // The description is always the ShortcutName constant, whatever shortcutName is
                // passed.
                CreateShortcut(desktopPath, shortcutName, appPath, ShortcutName);
            }

        }
    }
}
