// Example host (not the real host program): does the host's part only. It loads the plug-in's
// assembly, creates its ILogistics2 by reflection and calls CreateOrders with a few sample orders;
// App.config points the plug-in at the postal service stand-in on this machine.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using JSON.GTA;
using JSON.GTA.API.Contract;

namespace ExampleHost
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Assembly plugin = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ChinaPostInformation2.dll"));
            Type type = plugin.GetTypes().First(t => typeof(ILogistics2).IsAssignableFrom(t) && !t.IsAbstract);
            new Application { ShutdownMode = ShutdownMode.OnExplicitShutdown };

            using (ILogistics2 logistics = (ILogistics2)Activator.CreateInstance(type))
            {
                bool result = logistics.CreateOrders(new ReadOnlyCollection<LogisticsOrder2>(new[]
                {
                    Sample("T1001", "SRB", "+381 11 123", null, Product("杯子", "Cup")),
                    Sample("T1002", "US", "+1 555 0100", null, Product("玩具", "Toy"), Product("书", "Book")),
                    Sample("T1003", "DE", null, "+49 151 000", Product("帽子", "Hat"))
                }), ShopType.Ebay);
                MessageBox.Show(logistics.Company + ": CreateOrders returned " + result);
            }
        }

        private static LogisticsOrder2 Sample(string number, string country, string tel, string mobile, params LogisticsProduct2[] products)
        {
            return new LogisticsOrder2
            {
                Number = number,
                OldLogistics = new LogisticsInfo { ShippingWay = "e邮宝" },
                Receiver = new LogisticsReceiver { Country = new LogisticsCountry { Code = country }, Province = "State", City = "City", Street1 = "Main Street 1", Street2 = "Flat 2", Postcode = "10000", Name = "Receiver " + number, Tel = tel, Mobile = mobile },
                DeclareWeight = 0.3 * products.Length,
                DeclareValue = 5 * products.Length,
                Products = products.ToList()
            };
        }

        private static LogisticsProduct2 Product(string nameCn, string nameEn)
        {
            return new LogisticsProduct2 { TradeNameCn = nameCn, TradeNameEn = nameEn, Quantity = 1, DeclareWeight = 0.3, DeclareValue = 5 };
        }
    }
}
