// Stand-in for the MessageBoxDemo message-box component: a small modal window with the message,
// the caption and OK (and Cancel), and the helper that shows it and hands the choice on.
using System;
using System.Windows;
using System.Windows.Controls;

namespace MessageBoxDemo.Components
{
    public class MessageBoxWindow : Window
    {
        public enum ButtonType
        {
            OK,
            OKCancel
        }

        /// <summary>
        /// Cancel unless OK was pressed, so a box closed any other way counts as cancelled.
        /// </summary>
        public MessageBoxResult Result { get; private set; } = MessageBoxResult.Cancel;

        public MessageBoxWindow(string message, string caption, ButtonType type)
        {
            Title = caption;
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;

            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(NewButton("OK", MessageBoxResult.OK));
            if (type == ButtonType.OKCancel)
            {
                buttons.Children.Add(NewButton("Cancel", MessageBoxResult.Cancel));
            }

            StackPanel panel = new StackPanel { Margin = new Thickness(16) };
            panel.Children.Add(new TextBlock { Text = message, MaxWidth = 360, TextWrapping = TextWrapping.Wrap });
            panel.Children.Add(buttons);
            Content = panel;
        }

        private Button NewButton(string text, MessageBoxResult result)
        {
            Button button = new Button { Content = text, MinWidth = 72, Margin = new Thickness(8, 16, 0, 0) };
            button.Click += (sender, e) =>
            {
                Result = result;
                Close();
            };
            return button;
        }
    }

    public static class MessageBoxHelper
    {
        public static void Info(string message, string caption, Action<MessageBoxResult> callback, MessageBoxWindow.ButtonType type)
        {
            Show(message, caption, callback, type);
        }

        public static void Ask(string message, string caption, Action<MessageBoxResult> callback, MessageBoxWindow.ButtonType type)
        {
            Show(message, caption, callback, type);
        }

        private static void Show(string message, string caption, Action<MessageBoxResult> callback, MessageBoxWindow.ButtonType type)
        {
            MessageBoxWindow window = new MessageBoxWindow(message, caption, type);
            window.ShowDialog();
            callback?.Invoke(window.Result);
        }
    }
}
