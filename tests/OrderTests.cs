/*
 * Checks Order, OrderProduct and SenderAddress without the service: how a host order is turned
 * into an Order, what reset restores, how product edits change totals and which message each field
 * check gives. HostOrder also feeds ViewModelsTests.
 */
using System.Collections.Generic;
using System.Linq;
using JSON.GTA;
using JSON.GTA.Logistics.ChinaPostInformation2;
using JSON.GTA.Logistics.ChinaPostInformation2.Properties;
using Xunit;

namespace Tests
{
    public class OrderTests
    {
        /// <summary>
        /// Adds one toy of weight 0.5 and value 10 when no products are passed; callers keeping the
        /// other defaults pass products by name.
        /// </summary>
        internal static LogisticsOrder2 HostOrder(string number, string country = "US", string tel = "555-1", string mobile = "139", params LogisticsProduct2[] products)
        {
            return new LogisticsOrder2
            {
                Number = number,
                OldLogistics = new LogisticsInfo { TrackingNumber = "", ShippingWay = "e邮宝" },
                Receiver = new LogisticsReceiver { Country = new LogisticsCountry { Code = country }, City = "Belgrade", Street1 = "Street 1", Street2 = "Flat 2", Postcode = "11000", Name = "Ana", Tel = tel, Mobile = mobile },
                DeclareWeight = 0.5,
                DeclareValue = 10,
                Products = products.Length > 0 ? products.ToList() : new List<LogisticsProduct2> { new LogisticsProduct2 { TradeNameCn = "玩具", TradeNameEn = "Toy", Quantity = 1, DeclareWeight = 0.5, DeclareValue = 10 } }
            };
        }

        [Fact]
        public void HostOrderBecomesOrderAndResetUndoesEdits()
        {
            Order order = new Order(HostOrder("A100", "srb", " ", "139", new LogisticsProduct2 { TradeNameCn = "玩具", TradeNameEn = "Toy", Quantity = 2, DeclareWeight = 0.2 }, new LogisticsProduct2 { TradeNameCn = "书", TradeNameEn = "A&B", Quantity = 1, DeclareValue = 3 }));

            Assert.Equal("RS", order.Rcountry);
            Assert.Equal("Street 1,Flat 2", order.Raddress);
            // Tel is blank here, so the phone is expected to come from Mobile; the next order
            // keeps its Tel.
            Assert.Equal("139", order.Rphone);
            Assert.Equal("A100", order.LogisticsOrderId);
            Assert.Equal(new[] { "A1000", "A1001" }, order.ContainProduct.Select(p => p.ProductId));
            // Ids are expected to be the order number plus the product's index, and the ampersand
            // is dropped from the English name.
            Assert.Equal(new[] { "Toy", "AB" }, order.ContainProduct.Select(p => p.ProductNameEN));
            // The first product lacks a declared value and the second a declared weight; these
            // expected numbers are what fill those gaps.
            Assert.Equal(new[] { 2.0, 3.0 }, order.ContainProduct.Select(p => p.ProductPrice));
            Assert.Equal(new[] { 0.2, 0.1 }, order.ContainProduct.Select(p => p.ProductWeight));
            Assert.Equal(new[] { " ", "1", "false", "1", "2" }, new[] { order.Channel, order.MailKind, order.HasBattery, order.FaceType, order.UndeliveryOption }.Select(t => t.Value));
            Assert.Equal("555-1", new Order(HostOrder("A101")).Rphone);

            order.Rname = "Bob";
            order.ContainProduct[0].ProductWeight = 1;
            // Reset is expected to restore 0.5, the host order's declared weight, not 0.3, the sum
            // of its products' weights.
            order.reset();
            Assert.Equal("Ana", order.Rname);
            Assert.Equal(0.5, order.Itotleweight);
        }

        [Fact]
        public void ProductWeightOrPriceChangeRecomputesTotals()
        {
            Order order = new Order(HostOrder("A200", products: new[] { new LogisticsProduct2 { TradeNameCn = "玩具", TradeNameEn = "Toy", Quantity = 3, DeclareWeight = 1, DeclareValue = 2 }, new LogisticsProduct2 { TradeNameCn = "书", TradeNameEn = "Book", Quantity = 2, DeclareWeight = 1, DeclareValue = 1.5 } }));

            // The expected totals add weights as they stand, 0.25 + 1 = 1.25, but multiply price
            // by quantity, 3 × 2 + 2 × 1.5 = 9; a second price of 2 gives 3 × 2 + 2 × 2 = 10.
            order.ContainProduct[0].ProductWeight = 0.25;
            Assert.Equal(1.25, order.Itotleweight);
            Assert.Equal(9.0, order.Itotlevalue);

            order.ContainProduct[1].ProductPrice = 2;
            Assert.Equal(10.0, order.Itotlevalue);
        }

        [Fact]
        public void FieldChecksGiveTheirMessages()
        {
            // A blank number fails its own check, and company and ship way are unset because no
            // lists were applied; a passing field gives an empty string.
            Order order = new Order(HostOrder(" "));
            Assert.Equal(Resources.OrderIdNotNull, order["LogisticsOrderId"]);
            Assert.Equal(Resources.NotNull, order["LogisticsCompany"]);
            Assert.Equal(Resources.NotNull, order["ShipWay"]);
            Assert.Equal("", order["WhCode"]);
            order.WhCode = new string('W', 33);
            Assert.Equal(Resources.OverLength, order["WhCode"]);
            // Four failing fields, one message a line.
            Assert.Equal(4, order.Error.Split('\n').Length);

            OrderProduct product = order.ContainProduct[0];
            Assert.Equal("", product.Error);
            product.ProductQantity = 0;
            product.ProducingArea = new string('C', 17);
            product.ProductNameCN = "A&B";
            product.ProductNameEN = new string('E', 61);
            // Trim strips what the join leaves around each message; the expected order follows the
            // order of the checks.
            Assert.Equal(new[] { Resources.QuantityOverZero, Resources.OverLength, Resources.VerifySpecial, Resources.OverLength }, product.Error.Split('\n').Select(e => e.Trim()));
            product.ProducingArea = product.ProductNameCN = product.ProductNameEN = "";
            Assert.Equal(new[] { Resources.ProducingAreaNotNull, Resources.ProductNameCnNotNull, Resources.ProductNameEnNotNull }, new[] { product["ProducingArea"], product["ProductNameCN"], product["ProductNameEN"] });

            SenderAddress address = new SenderAddress { Sname = new string('N', 33), Sphone = "" };
            // An over-long name and the unset city and postcode give three messages; an empty
            // phone gives none.
            Assert.Equal(new[] { Resources.OverLength, Resources.SenderCityNotNull, Resources.SenderPostcodeNotNull }, address.Error.Split('\n').Select(e => e.Trim()));
        }
    }
}
