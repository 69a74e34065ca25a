// Stand-in for the host program's control library: only the members that the plug-in calls.
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.ControlLibrary
{
    public class BaseWindow : Window
    {
    }

    public class ImageButton : Button
    {
    }

    public static class MessageBoxHelper
    {
        public static bool Confirm(string text)
        {
            return MessageBox.Show(text, "", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
        }

        public static void ShowMessage(string text)
        {
            MessageBox.Show(text);
        }

        public static bool ConfirmYesNo(string text, Window owner)
        {
            return MessageBox.Show(owner, text, "", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
        }
    }

    public static class InputDialog
    {
        /// <summary>
        /// Asks for one line of text; value changes only when the dialog is confirmed.
        /// </summary>
        public static bool ShowInputDialog(string title, ref string value)
        {
            TextBox box = new TextBox { Text = value, Margin = new Thickness(8) };
            Button ok = new Button { Content = "确定", IsDefault = true, Margin = new Thickness(8) };
            StackPanel panel = new StackPanel();
            panel.Children.Add(box);
            panel.Children.Add(ok);
            Window window = new Window { Title = title, Content = panel, Width = 300, SizeToContent = SizeToContent.Height };
            ok.Click += (sender, e) => window.DialogResult = true;

            if (window.ShowDialog() != true)
                return false;
            value = box.Text;
            return true;
        }
    }
}
