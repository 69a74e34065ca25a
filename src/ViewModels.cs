using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.Logistics.ChinaPostInformation2.LogisticsService;

namespace JSON.GTA.Logistics.ChinaPostInformation2
{
    /// <summary>
    /// CreateOrder's model: one Order per host order, the service's lists and the saved sender.
    /// </summary>
    public class ViewModels
    {
        /// <summary>
        /// owner is the dialog; the model needs nothing of it, so it takes it as an object.
        /// </summary>
        public ViewModels(object owner, ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            this.Orders = new ObservableCollection<Order>(datas.Select(d => new Order(d)));
            ServiceClient.Datas lists = ServiceClient.GetDatas();
            this.LogisticsCompanys = lists.LogisticsCompanys;
            this.ShipWays = lists.ShipWays;
            this.RefreshAddress();
        }

        public ObservableCollection<Order> Orders { get; private set; }

        public MyTypes[] LogisticsCompanys { get; private set; }

        public MyTypes[] ShipWays { get; private set; }

        public SenderAddress address { get; private set; }

        /// <summary>
        /// Reads the saved sender again and hands it to every order.
        /// </summary>
        public void RefreshAddress()
        {
            this.address = SenderAddress.Load();
            foreach (Order order in this.Orders)
                order.Address = this.address;
        }

        /// <summary>
        /// Sets each order's ShipWay to the one that its host shipping way names, or to none.
        /// </summary>
        public void MappingWays()
        {
            foreach (Order order in this.Orders)
                order.ShipWay = this.ShipWays.FirstOrDefault(w => w.Name == order.LogisticsBiz || w.Value == order.LogisticsBiz);
        }

        public bool Submit(Order order)
        {
            return this.Submit(new Order[] { order });
        }

        /// <summary>
        /// Sends the orders not yet submitted that pass their own, their products' and the sender's
        /// checks; the others get why in ErrorMessage. True when any order is newly submitted.
        /// </summary>
        public bool Submit(Order[] orders)
        {
            List<Order> sending = new List<Order>();
            foreach (Order order in orders.Where(o => !o.IsSubmitted))
            {
                IEnumerable<string> errors = new string[] { order.Error, order.Address.Error }.Concat(order.ContainProduct.Select(p => p.Error));
                order.ErrorMessage = String.Join(Environment.NewLine, errors.Where(e => !string.IsNullOrWhiteSpace(e)));
                if (!order.HasErrorMessage)
                    sending.Add(order);
            }
            if (sending.Count == 0)
                return false;

            string[] login = LogisticsClientHelper.Read(LogisticsCompany.ChinaPostInformation2);
            ServiceClient.Result[] results = ServiceClient.Submit(login[0], login[1], sending);
            for (int i = 0; i < sending.Count; i++)
            {
                if (Helper.VerifyTrackingNumber(results[i].MailNo))
                {
                    sending[i].MailNo = results[i].MailNo;
                    sending[i].IsSubmitted = true;
                    sending[i].ErrorMessage = null;
                }
                else
                {
                    sending[i].ErrorMessage = ServiceClient.GetMessage(results[i].Code);
                }
            }
            return sending.Any(o => o.IsSubmitted);
        }
    }
}
