/*
 * Code-behind for a settings page that edits mouse polling rate, debounce, lod, wake-up, the
 * number of DPI levels, each level's DPI value and each level's colour, writing every choice
 * straight back into Configs.Param. Page_Loaded registers notification callbacks and runs
 * InitData, which fills the combo boxes, then fills list_box with the first N entries of
 * JsonData.mouseSensities, then restores the saved level through InitSelectLevel. Selecting a
 * level in list_box sets curSensity and the slider's DataContext, and the DPI text boxes and
 * colour picker then act on that object. The colour picker draws an HSV palette into Bitmap
 * (InitAreaColor) and reads pixels back from it (GetAreaColor), so the palette must be built
 * before any pixel is sampled.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Collections.ObjectModel;
using WelleTia.Common;
using static WelleTia.Common.Config;
using System.Runtime.InteropServices;


namespace WelleTia
{
    /// <summary>
    /// PagePerformance.xaml 的交互逻辑
    /// </summary>
    public partial class PagePerformance : Page
    {

        /// <summary>
        /// Palette bitmap of 256x160 Bgra32 pixels, replaced on each InitAreaColor call and read
        /// pixel by pixel in GetAreaColor.
        /// </summary>
        public WriteableBitmap Bitmap { get; set; }

        private static PagePerformance _instance;
        /// <summary>
        /// The first read creates the page and later reads return that same object; the constructor
        /// stays public, so other instances can still be made directly.
        /// </summary>
        public static PagePerformance instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PagePerformance();
                }
                return _instance;
            }
        }

        /// <summary>
        /// 当前选中的灵敏度配置项
        /// </summary>
        MouseSensity curSensity;

        /// <summary>
        /// Inclusive bounds for a typed DPI value; minValue is also passed as the second argument
        /// of Universal.Round when a value is committed.
        /// </summary>
        const int minValue = 100;
        const int maxValue = 26000;

        public PagePerformance()
        {
            InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Notification callbacks may arrive off the UI thread, so this one moves onto the
            // Dispatcher before touching list_box.
            CZNotification.Add("CURRENTDPILEVEL", obj =>
            {
                Dispatcher.Invoke(() =>
                {
                    InitSelectLevel();
                });
            });

            CZNotification.Add("RATE", obj =>
            {
                // InitRate does its own Dispatcher.Invoke, so no marshalling is needed here.
                InitRate((bool)obj);
            });

            CZNotification.Add("ENABLE", obj =>
            {
                // Re-enabling also rebuilds the rate list and all controls so they reflect
                // whatever the config holds now.
                IsEnabled = obj;
                InitRate(Config.isWirelessConnect);
                InitData();
            });
            InitData();

            // Each tip resource is a format string whose {0} receives "\r\n", which places a line
            // break where the resource marks one.
            Lbl_PollingRate_Tips.Content = string.Format(Application.Current.Resources["performance_rate_tips"] as string, "\r\n");
            Lbl_Debounce_Tips.Content = string.Format(Application.Current.Resources["performance_debounce_tips"] as string, "\r\n");
            Lbl_LOD_Tips.Content = string.Format(Application.Current.Resources["performance_lod_tips"] as string, "\r\n");

            // The colour panel stays hidden until a colour label is clicked in Lbl_Color_MouseUp.
            Stack_Color.Visibility = Visibility.Collapsed;
        }

        private void Page_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The rate list depends on Config.isWirelessConnect, so it is rebuilt each time the
            // page becomes visible.
            if ((bool)e.NewValue)
            {
                InitRate(Config.isWirelessConnect);
            }
        }

        /// <summary>
        /// 初始化读取配置数据
        /// </summary>
        private void InitData()
        {
            // Any non-zero wakeUp counts as checked; check_wake_up_Click writes back only 1 or 0.
            check_wake_up.IsChecked = Configs.Param.wakeUp.ToObject<int>() != 0;

            cb_lod.Items.Clear();
            foreach (var item in Configs.Param.lod)
            {
                cb_lod.Items.Add(item.ToString());
            }
            if (Configs.Param.lodIndex == null)
            {
                // A missing lodIndex is stored as 0, which selects the first lod entry. Setting
                // SelectedIndex below also raises cb_lod_SelectionChanged, which writes that same
                // index back.
                Configs.Param.lodIndex = 0;
            }
            cb_lod.SelectedIndex = Configs.Param.lodIndex.ToObject<int>();

            cb_debounce.Items.Clear();
            foreach (var item in Configs.Param.debounce)
            {
                cb_debounce.Items.Add(item.ToString());
            }
            // Only indexes 0 to 2 are kept; a missing or larger saved index, for example 5, is
            // reset to 1 and saved.
            if (Configs.Param.debounceIndex == null || Configs.Param.debounceIndex > 2)
            {
                Configs.Param.debounceIndex = 1;
            }

            cb_debounce.SelectedIndex = Configs.Param.debounceIndex.ToObject<int>();

            //初始化DPI灵敏度
            cb_level.Items.Clear();
            // Items are the level counts "2" to "7", so combo index i means i + 2 levels.
            for (int i = 2; i <= 7; i++)
            {
                cb_level.Items.Add(i.ToString());
            }

            // Default index 2 selects "4" levels.
            if (Configs.Param.levelIndex == null) { Configs.Param.levelIndex = 2; }
            cb_level.SelectedIndex = Configs.Param.levelIndex.ToObject<int>();

            // The list is filled here directly, so it does not depend on cb_level_SelectionChanged
            // having run when SelectedIndex was set above. With "4" selected it holds entries 0 to
            // 3 of JsonData.mouseSensities.
            list_box.ItemsSource = new ObservableCollection<MouseSensity>();
            for (int i = 0; i < int.Parse(cb_level.SelectedItem.ToString()); i++)
            {
                ((ObservableCollection<MouseSensity>)list_box.ItemsSource).Add(JsonData.mouseSensities[i]);
            }

            // Must run after list_box is filled, because it checks the saved index against
            // list_box.Items.Count.
            InitSelectLevel();
        }
        private void InitSelectLevel()
        {
            int oldIndex = Configs.Param.dpiIndex.ToObject<int>();

            // A saved index beyond the current count falls back to index 1; with 4 levels and
            // dpiIndex 5, level 1 is selected. Through list_box_SelectionChanged that fallback is
            // then saved as dpiIndex.
            if (oldIndex >= list_box.Items.Count)
            {
                list_box.SelectedIndex = 1;
            }
            else {
                list_box.SelectedIndex = oldIndex;

            }
        }

        /// <summary>
        /// 初始化下拉列表
        /// </summary>
        /// <param name="isWifi"></param>
        private void InitRate(bool isWifi)
        {
            // All work runs on the UI thread because callers include notification callbacks.
            Dispatcher.Invoke(() =>
            {
                cb_rate.Items.Clear();
                //常规无线
                if (isWifi)
                {
                    foreach (var item in Configs.Param.grades)
                    {
                        // Entries are taken in order until "8000" is reached, so 8000 and every
                        // entry listed after it are left out in this mode.
                        if (item.ToString() == "8000")
                        {
                            break;
                        }
                        else
                        {
                            cb_rate.Items.Add(item.ToString());
                        }

                    }
                    if (Configs.Param.rateValue.ToObject<int>() == 8000)
                    {
                        // A saved 8000 is shown as "4000". Because selecting raises
                        // cb_rate_SelectionChanged, 4000 is then written back into rateValue.
                        cb_rate.SelectedItem = "4000";
                    }
                    else
                    {
                        // Items are strings, so the saved number is converted to text before it is
                        // matched.
                        cb_rate.SelectedItem = Configs.Param.rateValue.ToObject<string>();

                    }
                }
                //电竞无线
                else
                {
                    foreach (var item in Configs.Param.grades)
                    {
                        // 125, 250 and 500 are skipped; every other grade is offered.
                        if (item.ToString() == "125" || item.ToString() == "250" || item.ToString() == "500")
                        {

                        }
                        else
                        {
                            cb_rate.Items.Add(item.ToString());
                        }
                    }

                    if (Configs.Param.rateValue.ToObject<int>() < 1000)
                    {
                        // Any saved rate below 1000, for example 500, is shown as "1000", and the
                        // selection handler then saves 1000.
                        cb_rate.SelectedItem = "1000";
                    }
                    else
                    {
                        cb_rate.SelectedItem = Configs.Param.rateValue.ToObject<string>();

                    }
                }
            });
        }

        private void ToggleButton_Checked(object sender, RoutedEventArgs e)
        {
            list_box.Visibility = Visibility.Collapsed;
        }

        private void ToggleButton_Unchecked(object sender, RoutedEventArgs e)
        {
            list_box.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// 轮询率切换事件
        /// </summary>
        private void cb_rate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                // The shown text is parsed back into an int, so rateValue stores the rate itself
                // rather than an index.
                Config.Configs.Param.rateValue = int.Parse(cb_rate.SelectedItem.ToString());
            }

        }

        /// <summary>
        /// Lod 选中事件
        /// </summary>
        private void cb_lod_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                // lod and debounce store the combo index, not the value shown.
                Config.Configs.Param.lodIndex = cb_lod.SelectedIndex;
            }

        }

        /// <summary>
        /// 消抖值 选中事件
        /// </summary>
        private void cb_debounce_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                Config.Configs.Param.debounceIndex = cb_debounce.SelectedIndex;
            }
        }

        /// <summary>
        /// DPI 档位选中事件
        /// </summary>
        private void cb_level_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                // Stores the combo index; the level count is the item text, which is index + 2.
                Configs.Param.levelIndex = cb_level.SelectedIndex;


                // A new collection replaces the old one, so the list shows exactly the first N
                // levels for the new count.
                ObservableCollection<MouseSensity> data = new ObservableCollection<MouseSensity>();
                for (int i = 0; i < int.Parse(cb_level.SelectedItem.ToString()); i++)
                {
                    data.Add(JsonData.mouseSensities[i]);
                }

                list_box.ItemsSource = data;

                // Same fallback as InitSelectLevel. For example, switching to 2 levels while
                // dpiIndex is 3 selects index 1, and list_box_SelectionChanged then saves dpiIndex
                // as 1.
                int oldIndex = Configs.Param.dpiIndex.ToObject<int>();

                if (oldIndex >= list_box.Items.Count)
                {
                    list_box.SelectedIndex = 1;
                }
                else
                {
                    list_box.SelectedIndex = oldIndex;
                }
            }
        }

        /// <summary>
        /// 灵敏度挡位选中菜单
        /// </summary>
        private void list_box_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Setting a new ItemsSource clears the selection without adding an item; that raise is
            // ignored here, so dpiIndex is not overwritten with -1.
            if (e.AddedItems.Count > 0)
            {
                MouseSensity sensity = (MouseSensity)e.AddedItems[0];
                Console.WriteLine(sensity.title);
                // curSensity is the level that the colour handlers and GetAreaColor change.
                curSensity = sensity;
                // 当前值赋值
                dpi_slider.DataContext = sensity;
                //dpi值 索引从0开始
                Configs.Param.dpiIndex = list_box.SelectedIndex;
            }
        }

        /// <summary>
        /// 跳转鼠标属性
        /// </summary>
        private void Mouse_Property_Click(object sender, RoutedEventArgs e)
        {
            // Opens the Windows Mouse Properties control panel through rundll32.
            System.Diagnostics.Process.Start("RunDLL32.exe", "shell32.dll,Control_RunDLL main.cpl @0");
        }

        private void Txt_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                TextBox tb = (TextBox)sender;
                // Enter commits the value with clamping and rounding, unlike plain typing.
                SetTextValue(tb, true);
            }
        }


        private void Txt_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Blocks any text input that does not parse as a short, so letters and a lone "-" are
            // rejected while digits pass.
            if (!short.TryParse(e.Text, out _))
                e.Handled = true;
        }

        private void Txt_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            // Only typing counts: the bound value filling a box reaches neither the slider nor
            // another level.
            if (!tb.IsKeyboardFocused)
            {
                return;
            }
            // 重新赋值
            tb.Text = tb.Text.Replace(" ", "");
            tb.Select(tb.Text.Length, 0);
            SetTextValue(tb);
        }

        /// <summary>
        /// While typing, only values already within 100 to 26000 are pushed to the slider;
        /// out-of-range values are left as typed, so typing "5" on the way to "500" does not jump.
        /// On Enter the value is clamped, rounded with Universal.Round, and pushed to both slider
        /// and text.
        /// </summary>
        private void SetTextValue(TextBox tb, bool isEnter = false)
        {
            int number = minValue;
            if (tb.Text.Length > 0)
            {
                try
                {
                    // Text that does not parse as an int, such as a number too large for int,
                    // becomes 100; while typing, that 100 is in range, so the box is rewritten to
                    // "100".
                    number = int.Parse(tb.Text.Trim());

                }
                catch (Exception)
                {

                    number = minValue;
                }
            }
            else
            {
                if (isEnter)
                {
                    // Enter on an empty box sets both slider and text to 100.
                    dpi_slider.Value = number;
                    tb.Text = number.ToString();
                }
                return;
            }

            if (number < minValue)
            {
                number = minValue;
            }
            else if (number > maxValue)
            {
                number = maxValue;
            }
            else
            {
                if (!isEnter)
                {
                    dpi_slider.Value = number;
                    tb.Text = number.ToString();
                }

            }

            if (isEnter)
            {
                // Runs only on Enter, after clamping; for example, 30000 is clamped to 26000
                // before it is rounded.
                number = Universal.Round(number, minValue);
                dpi_slider.Value = number;
                tb.Text = number.ToString();
            }
        }


        /// <summary>
        /// Typing into a level's box selects that level, so the slider follows the box.
        /// </summary>
        private void Txt_GotFocus(object sender, RoutedEventArgs e)
        {
            // The box's DataContext is its level, so selecting it runs list_box_SelectionChanged
            // and the slider follows that level.
            list_box.SelectedItem = ((TextBox)sender).DataContext;
        }

        private void Txt_LostFocus(object sender, RoutedEventArgs e)
        {
            var txt = sender as TextBox;

            // Leaving the box applies the same rules as Enter: empty becomes 100, out-of-range
            // values are clamped, and in-range values are rounded.
            if (txt.Text.Length == 0)
            {
                txt.Text = minValue.ToString();
            }
            else
            {
                if (int.Parse(txt.Text) > maxValue)
                {
                    txt.Text = maxValue.ToString();
                }
                else if (int.Parse(txt.Text) < minValue)
                {
                    txt.Text = minValue.ToString();
                }
                else
                {
                    txt.Text = Universal.Round(int.Parse(txt.Text), minValue).ToString();

                }
            }
            // The clamped or rounded text is what the level keeps.
            txt.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }

        private void list_color_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                // The chosen item's string form becomes the colour of the current level.
                curSensity.color = e.AddedItems[0].ToString();
            }

        }

        private void Lbl_Color_MouseUp(object sender, MouseButtonEventArgs e)
        {
            var lbl = sender as Label;
            Console.WriteLine(lbl.Background.ToString());
            Console.WriteLine(lbl.Tag);

            var bg = "#" + lbl.Background.ToString().Substring(3);

            foreach (var item in JsonData.mouseSensities)
            {
                // The level is found by matching its title to the label's Tag; if none matches,
                // curSensity keeps its previous value.
                if (item.title == lbl.Tag.ToString())
                {
                    curSensity = item;
                    break;
                }
            }

            Console.WriteLine(curSensity.title);

            // Only the title's last character is used: a title ending in "3" selects index 2, so
            // this relies on single-digit endings.
            list_box.SelectedIndex = int.Parse(curSensity.title.Substring(curSensity.title.Length - 1)) - 1;

            // The palette is rebuilt before the panel is shown, so GetAreaColor has a bitmap to
            // read.
            InitAreaColor();

            Stack_Color.Visibility = Visibility.Visible;
        }

        private void Stack_Color_MouseDown(object sender, MouseButtonEventArgs e)
        {

            var point = e.GetPosition(Stack_Color);

            // A click inside a rectangle with its top-left corner at (30,180) in Stack_Color
            // coordinates, and the size of the canvas, keeps the panel open; any other click on
            // the panel closes it.
            if (point.X >= 30 && point.X <= canvas.ActualWidth + 30 && point.Y >= 180 && point.Y <= (canvas.ActualHeight + 180))
            {
                Stack_Color.Visibility = Visibility.Visible;

            }
            else
            {
                Stack_Color.Visibility = Visibility.Collapsed;
            }
        }

        private void canvas_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            thumb.Visibility = Visibility.Visible;

            // 获取鼠标点击的位置
            Point clickPosition = e.GetPosition(canvas);

            // 计算拖拽条的新位置
            double newX = clickPosition.X - thumb.ActualWidth / 2;
            // The thumb is centred on the click, then clamped so all of it stays inside the
            // canvas.
            double newY = clickPosition.Y - thumb.ActualHeight / 2;

            // 计算拖拽范围限制
            double maxX = canvas.ActualWidth - thumb.ActualWidth;
            double maxY = canvas.ActualHeight - thumb.ActualHeight;

            // 限制拖拽条在画布范围内
            if (newX < 0)
                newX = 0;
            else if (newX > maxX)
                newX = maxX;

            if (newY < 0)
                newY = 0;
            else if (newY > maxY)
                newY = maxY;

            // 更新拖拽条的位置
            Canvas.SetLeft(thumb, newX);
            Canvas.SetTop(thumb, newY);

            // The colour is sampled at the raw click point, not at the clamped thumb centre. With
            // a 10-wide thumb, a click at x=2 puts the thumb at 0 but samples x=2.
            GetAreaColor(clickPosition);
        }

        private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            var thumb = (Thumb)sender;

            // 获取拖拽条的当前位置
            double newX = Canvas.GetLeft(thumb) + e.HorizontalChange;
            // The thumb moves by the drag delta from its current Canvas.Left/Top and is clamped
            // the same way as a click.
            double newY = Canvas.GetTop(thumb) + e.VerticalChange;

            // 计算拖拽范围限制
            double maxX = canvas.ActualWidth - thumb.ActualWidth;
            double maxY = canvas.ActualHeight - thumb.ActualHeight;

            // 限制拖拽条在画布范围内
            if (newX < 0)
                newX = 0;
            else if (newX > maxX)
                newX = maxX;

            if (newY < 0)
                newY = 0;
            else if (newY > maxY)
                newY = maxY;

            // 更新拖拽条的位置
            Canvas.SetLeft(thumb, newX);
            Canvas.SetTop(thumb, newY);

            // With no point given, GetAreaColor samples under the thumb's centre.
            GetAreaColor();
        }

        private void GetAreaColor(Point? thumbPosition = null)
        {
            if (!thumbPosition.HasValue)
            {
                // The thumb centre is mapped into canvas coordinates, which are then used directly
                // as bitmap pixel indices.
                thumbPosition = thumb.TranslatePoint(new Point(thumb.ActualWidth / 2, thumb.ActualHeight / 2), canvas);
            }

            int x = (int)thumbPosition.Value.X;
            int y = (int)thumbPosition.Value.Y;

            // Points outside the bitmap are ignored, leaving the level's colour unchanged.
            if (x >= 0 && x < Bitmap.PixelWidth && y >= 0 && y < Bitmap.PixelHeight)
            {
                // Bgra32 has 4 bytes per pixel, so a 256-wide row is 1024 bytes. The whole bitmap
                // is copied on each call, even though one pixel is read.
                int stride = Bitmap.PixelWidth * (Bitmap.Format.BitsPerPixel / 8);
                byte[] pixels = new byte[Bitmap.PixelHeight * stride];
                Bitmap.CopyPixels(new Int32Rect(0, 0, Bitmap.PixelWidth, Bitmap.PixelHeight), pixels, stride, 0);
                int index = y * stride + x * (Bitmap.Format.BitsPerPixel / 8);
                // Bgra32 stores bytes in the order blue, green, red, alpha, so the bytes are read
                // in reverse to get ARGB.
                Color selectedColor = Color.FromArgb(pixels[index + 3], pixels[index + 2], pixels[index + 1], pixels[index]);
                Console.WriteLine($"转换前：{selectedColor}");

                string colorToString = selectedColor.ToString();
                // Color.ToString gives "#AARRGGBB"; dropping the first three characters leaves
                // RRGGBB, so "#FFFF8000" is saved as "#FF8000".
                if (colorToString.Length > 7)
                {
                    colorToString = colorToString.Substring(3);
                }

                Console.WriteLine("转换后：" + colorToString);

                curSensity.color = "#" + colorToString;
            }
        }

        private void InitAreaColor()
        {
            // 创建一个 WriteableBitmap，表示调色盘画布
            int width = 256;
            int height = 160;

            // Each call creates a new bitmap, and the page's DataContext is set to itself so that
            // it exposes Bitmap.
            Bitmap = new WriteableBitmap(width, height, 96, 96, PixelFormats.Bgra32, null);
            DataContext = this;

            // 填充调色盘像素
            Bitmap.Lock();
            IntPtr backBuffer = Bitmap.BackBuffer;
            int stride = Bitmap.BackBufferStride;

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    // Hue runs from 0 to 1 across the columns and saturation from 0 to 1 down the
                    // rows, with brightness fixed at 1. Row 0 has saturation 0 and is white; x=0
                    // on the last row gives pure red (255,0,0).
                    double hue = (double)x / (width - 1);
                    double saturation = (double)y / (height - 1);
                    byte red, green, blue;
                    HSVToRGB(hue, saturation, 1, out red, out green, out blue);

                    // Each row is BackBufferStride bytes long, and each pixel is 4 bytes written
                    // as blue, green, red, then an opaque alpha.
                    int byteOffset = y * stride + x * 4;
                    Marshal.WriteByte(backBuffer, byteOffset, blue);
                    Marshal.WriteByte(backBuffer, byteOffset + 1, green);
                    Marshal.WriteByte(backBuffer, byteOffset + 2, red);
                    Marshal.WriteByte(backBuffer, byteOffset + 3, 255);
                }
            }

            Bitmap.AddDirtyRect(new Int32Rect(0, 0, width, height));
            Bitmap.Unlock();


            // The thumb stays hidden until the first canvas click places it.
            thumb.Visibility = Visibility.Hidden;
        }

        private void HSVToRGB(double h, double s, double v, out byte r, out byte g, out byte b)
        {
            // With zero saturation every channel equals v, so the colour is a grey (white when v
            // is 1).
            if (s == 0)
            {
                r = g = b = (byte)(v * 255);
            }
            else
            {
                // h in 0..1 is spread over six sectors; intPart picks the sector and fraction is
                // the position within it. p is the lowest channel, and q and t fall and rise
                // across the sector.
                double i = h * 6;
                int intPart = (int)Math.Floor(i);
                double fraction = i - intPart;

                double p = v * (1 - s);
                double q = v * (1 - (s * fraction));
                double t = v * (1 - (s * (1 - fraction)));

                switch (intPart)
                {
                    case 0:
                        // Casting to byte truncates, so 0.5 * 255 = 127.5 becomes 127.
                        r = (byte)(v * 255);
                        g = (byte)(t * 255);
                        b = (byte)(p * 255);
                        break;
                    case 1:
                        r = (byte)(q * 255);
                        g = (byte)(v * 255);
                        b = (byte)(p * 255);
                        break;
                    case 2:
                        r = (byte)(p * 255);
                        g = (byte)(v * 255);
                        b = (byte)(t * 255);
                        break;
                    case 3:
                        r = (byte)(p * 255);
                        g = (byte)(q * 255);
                        b = (byte)(v * 255);
                        break;
                    case 4:
                        r = (byte)(t * 255);
                        g = (byte)(p * 255);
                        b = (byte)(v * 255);
                        break;
                    // Covers sector 5 and any intPart above it, including h = 1, where intPart is
                    // 6.
                    default:
                        r = (byte)(v * 255);
                        g = (byte)(p * 255);
                        b = (byte)(q * 255);
                        break;
                }
            }
        }


        /// <summary>
        /// 当组件获取焦点时使下拉框聚焦在选中项
        /// </summary>
        private void combo_GotFocus(object sender, RoutedEventArgs e)
        {
            // Re-selects the saved level so the list matches dpiIndex when the control takes
            // focus.
            list_box.SelectedIndex = Configs.Param.dpiIndex.ToObject<int>();
        }

        private void check_wake_up_Click(object sender, RoutedEventArgs e)
        {
            // Stores 1 or 0, the form InitData reads with its != 0 test.
            Configs.Param.wakeUp = (bool)check_wake_up.IsChecked ? 1 : 0;
        }
    }
}
