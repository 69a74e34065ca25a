/*
 * Plugs the order window into the ILogistics2 contract: it reports its company and creates orders
 * by showing CreateOrder modally, returning that dialog's result.
 */
using System.Collections.ObjectModel;
using JSON.GTA.API.Contract;

namespace JSON.GTA.Logistics.ChinaPostInformation2 
{
    partial class ChinaPostInformation2Logistics : ILogistics2
    {
        public LogisticsCompany Company
        {
            get { return LogisticsCompany.ChinaPostInformation2; }
        }

        public bool CreateOrders(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            return CreateOrder.ShowDialog(datas, type);
        }

        public void Dispose()
        {
        }
    }
}
