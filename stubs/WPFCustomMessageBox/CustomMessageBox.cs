// Stand-in for the WPFCustomMessageBox package, which NuGet does not serve here: only the one
// call the program makes, a small modal window with two buttons whose texts the caller chooses.
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace WPFCustomMessageBox
{
    public static class CustomMessageBox
    {
        /// <summary>
        /// Shows the message under the caption with the icon, and returns OK when the first button
        /// is clicked, Cancel when the second is clicked or the window is closed.
        /// </summary>
        public static MessageBoxResult ShowOKCancel(string message, string caption, string okButtonText, string cancelButtonText, MessageBoxImage icon)
        {
            var result = MessageBoxResult.Cancel;
            var window = new Window
            {
                Title = caption,
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                ShowInTaskbar = false
            };

            var ok = new Button { Content = okButtonText, IsDefault = true, Margin = new Thickness(5), Padding = new Thickness(10, 2, 10, 2) };
            var cancel = new Button { Content = cancelButtonText, IsCancel = true, Margin = new Thickness(5), Padding = new Thickness(10, 2, 10, 2) };
            ok.Click += (s, e) => { result = MessageBoxResult.OK; window.Close(); };
            cancel.Click += (s, e) => window.Close();

            var body = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(10) };
            Icon systemIcon = IconFor(icon);
            if (systemIcon != null)
            {
                body.Children.Add(new System.Windows.Controls.Image
                {
                    Source = Imaging.CreateBitmapSourceFromHIcon(systemIcon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions()),
                    Width = 32,
                    Height = 32,
                    Margin = new Thickness(0, 0, 10, 0),
                    VerticalAlignment = VerticalAlignment.Top
                });
            }
            body.Children.Add(new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap, MaxWidth = 400 });

            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Center };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);

            window.Content = new StackPanel { Children = { body, buttons } };
            window.ShowDialog();
            return result;
        }

        private static Icon IconFor(MessageBoxImage icon)
        {
            switch (icon)
            {
                case MessageBoxImage.Error: return SystemIcons.Error;
                case MessageBoxImage.Question: return SystemIcons.Question;
                case MessageBoxImage.Warning: return SystemIcons.Warning;
                case MessageBoxImage.Information: return SystemIcons.Information;
                default: return null;
            }
        }
    }
}
