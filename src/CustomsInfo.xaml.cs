/*
 * Lists an order's customs product entries through the Datas dependency property and lets the user
 * delete entries while always keeping at least one.
 */
using JSON.GTA.ControlLibrary;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.Logistics.ChinaPostInformation2.Properties;

namespace JSON.GTA.Logistics.ChinaPostInformation2 
{
    /// <summary>
    /// CustomsInfo.xaml 的交互逻辑
    /// </summary>
    public partial class CustomsInfo : UserControl
    {
        public CustomsInfo()
        {
            InitializeComponent();
        }

        public ObservableCollection<OrderProduct> Datas
        {
            get { return (ObservableCollection<OrderProduct>)GetValue(DatasProperty); }
            set { SetValue(DatasProperty, value); }
        }

        /// <summary>
        /// Registered without metadata, so Datas is null until a binding or caller sets it, and
        /// clicks then do nothing.
        /// </summary>
        public static readonly DependencyProperty DatasProperty = DependencyProperty.Register("Datas", typeof(ObservableCollection<OrderProduct>), typeof(CustomsInfo));

        private void DeleteItem_Click(object sender, RoutedEventArgs e)
        {
            var button = (ImageButton)sender;
            var datas = this.Datas;

            if (datas != null)
            {
                // Deletion is refused while one entry or fewer remains; with two or more, the
                // Tag's product is removed after confirmation.
                if (datas.Count > 1)
                {
                    if (MessageBoxHelper.Confirm(Properties.Resources.ConfirmTheRemovalTheCurrentCustomsProducts))
                    {
                        // as gives null for a Tag that is not an OrderProduct, and removing null
                        // then changes nothing.
                        datas.Remove(button.Tag as OrderProduct);
                    }
                }
                else
                {
                    MessageBoxHelper.ShowMessage(Properties.Resources.ProductContainsAtLeastOneCustoms);
                }
            }
        }
    }
}
