// Stand-in for the host program's contract and order data: only the members that the plug-in calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace JSON.GTA.API.Contract
{
    public enum LogisticsCompany { ChinaPostInformation2 }

    public enum ShopType { Ebay, AliExpress }

    public interface ILogistics2 : IDisposable
    {
        LogisticsCompany Company { get; }

        bool CreateOrders(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type);
    }
}

namespace JSON.GTA
{
    public class LogisticsOrder2
    {
        public string Number { get; set; }
        public LogisticsInfo OldLogistics { get; set; }
        public LogisticsReceiver Receiver { get; set; }
        public double DeclareWeight { get; set; }
        public double DeclareValue { get; set; }
        public List<LogisticsProduct2> Products { get; set; }
    }

    public class LogisticsInfo
    {
        public string TrackingNumber { get; set; }
        public string ShippingWay { get; set; }
    }

    public class LogisticsReceiver
    {
        public LogisticsCountry Country { get; set; }
        public string Province { get; set; }
        public string City { get; set; }
        public string Street1 { get; set; }
        public string Street2 { get; set; }
        public string Postcode { get; set; }
        public string Name { get; set; }
        public string Tel { get; set; }
        public string Mobile { get; set; }
    }

    public class LogisticsCountry
    {
        public string Code { get; set; }
    }

    public class LogisticsProduct2
    {
        public string TradeNameCn { get; set; }
        public string TradeNameEn { get; set; }
        public int Quantity { get; set; }
        public double? DeclareWeight { get; set; }
        public double? DeclareValue { get; set; }
    }
}
