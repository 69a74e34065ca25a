using System.Windows;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Logistics.ChinaPostInformation2
{
    /// <summary>
    /// Edits the saved sender address; OK saves it, cancel leaves the saved one as it was.
    /// </summary>
    public partial class SenderSetter : BaseWindow
    {
        public SenderSetter()
        {
            InitializeComponent();
            this.DataContext = SenderAddress.Load();
        }

        public static bool ShowDialog(Window owner)
        {
            return new SenderSetter { Owner = owner }.ShowDialog() == true;
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            ((SenderAddress)this.DataContext).Save();
            this.DialogResult = true;
        }
    }
}
