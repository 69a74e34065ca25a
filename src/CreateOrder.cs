/*
 * Shows a modal window for reviewing and submitting a batch of logistics orders, backed by one
 * ViewModels instance that serves as both data context and the handlers' shared state. Button
 * handlers take the target Order from the button's Tag, ask for confirmation, then act on
 * _viewModels.Orders. Submissions go through ThreadProxy.Execute and come back to DefaultCallback.
 * Removing the last order sets DialogResult to true, which closes the window and makes ShowDialog
 * return true; closing any other way yields false.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using JSON.GTA.ControlLibrary;
using JSON.GTA.API.Contract;
using System.Linq;
using JSON.GTA.Utilities;
using JSON.GTA.Logistics.ChinaPostInformation2.Properties;

namespace JSON.GTA.Logistics.ChinaPostInformation2 
{
    /// <summary>
    /// CreateOrder.xaml 的交互逻辑
    /// </summary>
    public partial class CreateOrder : BaseWindow
    {
        ViewModels _viewModels;
        public CreateOrder(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            InitializeComponent();

            // Bindings and handlers share this instance, so both work on the same order list.
            this.DataContext = _viewModels = new ViewModels(this, datas, type);
        }

        static public bool ShowDialog(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            // Windows must be created on the UI thread, so from any other thread the method
            // re-invokes itself synchronously through the application dispatcher and returns that
            // call's result.
            return JSON.GTA.ApplicationExt.IsUIThread(System.Windows.Application.Current)
                ? new CreateOrder(datas, type).ShowDialog() == true
                : (bool)System.Windows.Application.Current.Dispatcher.Invoke(new Func<ReadOnlyCollection<LogisticsOrder2>, ShopType, bool>(ShowDialog), datas, type);
        }

        private void SubmitSingle_Click(object sender, RoutedEventArgs e)
        {
            // Submitting needs saved credentials; when none are stored the login window opens, and
            // cancelling it aborts the submit.
            if (!Helper.ValidationLogin())
                return;

            if (!MessageBoxHelper.Confirm(Confirms.SubmitCurrentItem))
                return;

            Order order = (Order)((Button)sender).Tag;

            // Submit gets just this one order, and its bool result reaches DefaultCallback.
            ThreadProxy.Execute<Order, bool>(_viewModels.Submit, order, DefaultCallback);
        }

        private void DefaultCallback(ThreadProxyCallbackResult obj)
        {
            // Only a successful submit offers to remove submitted orders; a false result leaves
            // the list untouched.
            if ((bool)obj.Result)
                RemoveSubmit();
        }

        private void RemoveSubmit()
        {
            if (!MessageBoxHelper.Confirm(Confirms.RemoveSubmitted))
                return;

            // ToArray snapshots the matches first, because removing from Orders while enumerating
            // it would invalidate the enumeration.
            foreach (Order order in this._viewModels.Orders.Where(o => o.IsSubmitted).ToArray())
                this._viewModels.Orders.Remove(order);

            // With nothing left to handle, DialogResult true closes the window as a success.
            if (this._viewModels.Orders.Count == 0)
                this.DialogResult = true;
        }

        private void ResetSingle_Click(object sender, RoutedEventArgs e)
        {
            if (!MessageBoxHelper.Confirm(Confirms.ResetCurrentItem))
                return;

            ((Order)((Button)sender).Tag).reset();
        }

        private void RemoveSingle_Click(object sender, RoutedEventArgs e)
        {
            if (!MessageBoxHelper.Confirm(Confirms.RemoveCurrentItem))
                return;

            Order order = (Order)((Button)sender).Tag;
            this._viewModels.Orders.Remove(order);

            if (this._viewModels.Orders.Count == 0)
                this.DialogResult = true;
        }

        private void SetAccount_Click(object sender, RoutedEventArgs e)
        {
            LoginWindow.ShowWindow();
        }

        private void ResetAll_Click(object sender, RoutedEventArgs e)
        {
            if (!MessageBoxHelper.Confirm(Confirms.ResetAllItems))
                return;

            foreach (Order order in this._viewModels.Orders)
                order.reset();
        }
        private void RemoveSubmitted_Click(object sender, RoutedEventArgs e)
        {
            RemoveSubmit();
        }

        private void SubmitAll_Click(object sender, RoutedEventArgs e)
        {
            if (!Helper.ValidationLogin())
                return;

            if (!MessageBoxHelper.Confirm(Confirms.SubmitAllItems))
                return;

            // The whole list is copied into an array, so the Order[] overload of Submit sees a
            // fixed set even if Orders changes meanwhile.
            ThreadProxy.Execute<Order[], bool>(_viewModels.Submit, this._viewModels.Orders.ToArray(), DefaultCallback);
        }

        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void SenderAddress_Click(object sender, RoutedEventArgs e)
        {
            ConfigAddress();
        }

        private bool ConfigAddress()
        {
            SenderSetter.ShowDialog(this);
            return GetAddress();
        }

        /// <summary>
        /// Reloads the sender address and, while it reports an error, asks whether to configure it;
        /// each yes reopens SenderSetter and checks again through ConfigAddress, so the result is
        /// true only once the error is blank and false as soon as the user declines.
        /// </summary>
        private bool GetAddress()
        {
            this._viewModels.RefreshAddress();
            string error = this._viewModels.address.Error;

            if (string.IsNullOrWhiteSpace(error))
                return true;

            return MessageBoxHelper.ConfirmYesNo(string.Format(Properties.Resources.WarehouseOrderSenderInvalidIsConfig, error), this) && ConfigAddress();
        }

        private void LogisticsCompanys_Click(object sender, RoutedEventArgs e)
        {
            var menu = (MenuItem)sender;
            string value = menu.Tag.ToString();

            foreach (Order order in this._viewModels.Orders)
                order.LogisticsCompany = this._viewModels.LogisticsCompanys.FirstOrDefault(p => p.Value == value);
        }

        private void WHouse_Click(object sender, RoutedEventArgs e)
        {
            string value = null;
            // value starts null; orders change only when the dialog is confirmed, and all get the
            // same entered code.
            if (InputDialog.ShowInputDialog(Properties.Resources.WHouseAsTitle, ref value))
            {
                foreach (Order order in this._viewModels.Orders)
                    order.WhCode = value;
            }
        }

        private void SetShipWays_Click(object sender, RoutedEventArgs e)
        {
            this._viewModels.MappingWays();
        }
    }
}
