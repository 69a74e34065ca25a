using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace JSON.GTA.Logistics.ChinaPostInformation2.LogisticsService
{
    /// <summary>
    /// Talks to the postal service at Helper's two addresses.
    /// </summary>
    public static class ServiceClient
    {
        /// <summary>
        /// The lists that the data servlet serves.
        /// </summary>
        public class Datas
        {
            public MyTypes[] LogisticsCompanys { get; set; }

            public MyTypes[] ShipWays { get; set; }
        }

        /// <summary>
        /// One order's answer: the tracking number it was given, or the code of why it was refused.
        /// </summary>
        public class Result
        {
            public string MailNo { get; set; }

            public string Code { get; set; }
        }

        private class Response
        {
            public string Code { get; set; }

            public Result[] Results { get; set; }
        }

        public static Datas GetDatas()
        {
            using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
                return JsonConvert.DeserializeObject<Datas>(client.DownloadString(Helper.serviceUrlGetDatas));
        }

        /// <summary>
        /// Sends the orders as JSON with the account and the digest of the data; gives one Result per
        /// order, in their order. A refused request, or one that gets no answer (S04), gives its code
        /// to every order.
        /// </summary>
        public static Result[] Submit(string account, string token, IList<Order> orders)
        {
            string data = JsonConvert.SerializeObject(orders.Select(GetData));
            Response response;
            try
            {
                using (WebClient client = new WebClient())
                {
                    byte[] answer = client.UploadValues(Helper.serviceUrl, new NameValueCollection { { "account", account }, { "data", data }, { "digest", Helper.Encryption(data, token) } });
                    response = JsonConvert.DeserializeObject<Response>(Encoding.UTF8.GetString(answer));
                }
            }
            catch (WebException)
            {
                response = new Response { Code = "S04" };
            }
            return response.Results ?? orders.Select(o => new Result { Code = response.Code }).ToArray();
        }

        /// <summary>
        /// The text of a code: ErrorSource.xml's for the service's order errors, else the S01–S06
        /// text or the unknown-error text.
        /// </summary>
        public static string GetMessage(string code)
        {
            ErrorMessages message = Helper.GetErrorMessage().FirstOrDefault(m => m.Identity == code);
            return message != null ? message.Value : Helper.GetErrorMsgByErrorCode(code);
        }

        private static object GetData(Order order)
        {
            return new
            {
                order.EventType, order.EventTime, order.EventSource, order.EventTarget, order.BatchNo, order.MailType, order.MailClass, order.Country,
                order.LogisticsOrderId, order.TradeId, order.MailNo, order.WhCode, order.LogisticsBiz,
                LogisticsCompany = order.LogisticsCompany.Value, ShipWay = order.ShipWay.Value,
                ReceiveAgentCode = order.ReceiveAgentCode == null ? null : order.ReceiveAgentCode.Value,
                Channel = order.Channel.Value, MailKind = order.MailKind.Value, HasBattery = order.HasBattery.Value,
                FaceType = order.FaceType.Value, UndeliveryOption = order.UndeliveryOption.Value,
                order.Rcountry, order.Rprovince, order.Rcity, order.Raddress, order.Rpostcode, order.Rname, order.Rphone,
                order.Address.Sname, order.Address.Sprovince, order.Address.Scity, order.Address.Saddress, order.Address.Sphone, order.Address.Spostcode,
                order.InsureValue, order.InsuranceValue, order.Remark, order.Itotleweight, order.Itotlevalue, order.Totleweight,
                Products = order.ContainProduct.Select(p => new { p.ProductId, p.ProductNameCN, p.ProductNameEN, p.ProductCateCN, p.ProductCateEN, p.ProductQantity, p.ProductWeight, p.ProductPrice, p.ProducingArea })
            };
        }
    }
}
