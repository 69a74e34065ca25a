/*
 * Collects an account name and key, prefilled from the credentials stored for this logistics
 * company, and saves them through LogisticsClientHelper once both are filled. ShowWindow returns
 * true only when OK has saved them; Cancel or closing the window returns false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Logistics.ChinaPostInformation2.Properties;

namespace JSON.GTA.Logistics.ChinaPostInformation2 
{
    /// <summary>
    /// LoginWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LoginWindow : BaseWindow
    {
        public LoginWindow()
        {
            InitializeComponent();
            string[] saved = LogisticsClientHelper.Read(JSON.GTA.API.Contract.LogisticsCompany.ChinaPostInformation2);
            // Prefill happens only for a two-element record, the same shape ValidationLogin
            // accepts.
            if (saved != null && saved.Length == 2)
            {
                this.Account.Text = saved[0];
                this.key.Text = saved[1];
            }

            // Focus goes to the key box when it is still empty after prefill, so the missing key
            // can be typed at once.
            if (string.IsNullOrWhiteSpace(this.key.Text))
                this.key.Focus();
        }

        internal static bool ShowWindow()
        {
            // Off the UI thread it re-invokes itself through the dispatcher, so the window is
            // always created on the UI thread.
            return JSON.GTA.ApplicationExt.IsUIThread(System.Windows.Application.Current)
                ? new LoginWindow().ShowDialog() == true
                : (bool)System.Windows.Application.Current.Dispatcher.Invoke(new Func<bool>(ShowWindow));
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(this.Account.Text))
            {
                MessageBoxHelper.ShowMessage(Properties.Resources.BigCustomerNotNull);
                return;
            }

            if (string.IsNullOrWhiteSpace(this.key.Text))
            {
                MessageBoxHelper.ShowMessage(Properties.Resources.UserTokenNotNull);
                return;
            }

            // The account is trimmed but the key is stored exactly as typed, surrounding spaces
            // included; DialogResult true then closes the window.
            LogisticsClientHelper.Save(JSON.GTA.API.Contract.LogisticsCompany.ChinaPostInformation2, new string[] { this.Account.Text.Trim(), this.key.Text });
            this.DialogResult = true;
        }
    }
}
