using System;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Linq;
using JSON.GTA;
using JSON.GTA.API.Contract;
using JSON.GTA.Logistics.ChinaPostInformation2;
using JSON.GTA.Logistics.ChinaPostInformation2.LogisticsService;
using JSON.GTA.Logistics.ChinaPostInformation2.Properties;
using PostService;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Runs against the service stand-in, started here on the address that App.config gives the
    /// plug-in; the saved login and sender are the user's files, so these tests run one at a time.
    /// </summary>
    public class ViewModelsTests
    {
        static ViewModelsTests()
        {
            PostServer.Start(new Uri(ConfigurationManager.AppSettings["serviceUrl"]).GetLeftPart(UriPartial.Authority) + "/");
        }

        private static ViewModels Create(params string[] numbers)
        {
            LogisticsClientHelper.Save(LogisticsCompany.ChinaPostInformation2, new[] { "demo", "demo-token" });
            new SenderAddress { Sname = "Li", Scity = "Shenzhen", Saddress = "Road 1", Spostcode = "518000" }.Save();
            ViewModels model = new ViewModels(null, new ReadOnlyCollection<LogisticsOrder2>(numbers.Select(n => OrderTests.HostOrder(n)).ToList()), ShopType.Ebay);
            model.MappingWays();
            foreach (Order order in model.Orders)
                order.LogisticsCompany = model.LogisticsCompanys[0];
            return model;
        }

        [Fact]
        public void ListsComeFromServiceAndMappingWaysSetsShipWays()
        {
            ViewModels model = Create("M1");
            Assert.Equal(new[] { "CHINAPOST", "EMS" }, model.LogisticsCompanys.Select(c => c.Value));
            Assert.Equal("EUB", model.Orders[0].ShipWay.Value);

            // "none" matches no name or value, so ShipWay becomes null.
            model.Orders[0].LogisticsBiz = "none";
            model.MappingWays();
            Assert.Null(model.Orders[0].ShipWay);
        }

        [Fact]
        public void SavedSenderIsReadBackByRefreshAddress()
        {
            ViewModels model = Create("R1");
            new SenderAddress { Sname = "Wang", Sprovince = "GD", Scity = "", Saddress = "Road 2", Sphone = "123", Spostcode = "510000" }.Save();
            // The orders hold the earlier sender until RefreshAddress reads the file again.
            model.RefreshAddress();

            SenderAddress address = model.Orders[0].Address;
            Assert.Same(model.address, address);
            Assert.Equal(new[] { "Wang", "GD", "", "Road 2", "123", "510000" }, new[] { address.Sname, address.Sprovince, address.Scity, address.Saddress, address.Sphone, address.Spostcode });
            Assert.Equal(Resources.SenderCityNotNull, model.address.Error);
        }

        [Fact]
        public void SubmitsOneThenAllAndGivesTrackingNumbers()
        {
            ViewModels model = Create("S1", "S2", "S3");

            Assert.True(model.Submit(model.Orders[0]));
            Assert.True(model.Orders[0].IsSubmitted);
            Assert.True(Helper.VerifyTrackingNumber(model.Orders[0].MailNo));
            Assert.False(model.Orders[1].IsSubmitted);

            Assert.True(model.Submit(model.Orders.ToArray()));
            Assert.All(model.Orders, o => Assert.True(o.IsSubmitted && !o.HasErrorMessage));
            Assert.Equal(3, model.Orders.Select(o => o.MailNo).Distinct().Count());
        }

        [Fact]
        public void RefusedOrdersShowWhy()
        {
            ViewModels model = Create("E1", "E2");
            model.Orders[1].ShipWay = null;
            // E2 fails its own check and is not sent; E1 is accepted, so Submit is true.
            Assert.True(model.Submit(model.Orders.ToArray()));
            Assert.Equal(Resources.NotNull, model.Orders[1].ErrorMessage);
            Assert.False(model.Orders[1].IsSubmitted);

            ViewModels again = Create("E1", "E3");
            Assert.False(again.Submit(again.Orders[0]));
            Assert.Equal("订单已提交，不能重复提交", again.Orders[0].ErrorMessage);

            LogisticsClientHelper.Save(LogisticsCompany.ChinaPostInformation2, new[] { "demo", "wrong" });
            Assert.False(again.Submit(again.Orders[1]));
            Assert.Equal(Helper.GetErrorMsgByErrorCode("S03"), again.Orders[1].ErrorMessage);
            Assert.Equal("未知错误", ServiceClient.GetMessage("X99"));
        }
    }
}
