/*
 * Static helpers used by the order window and login flow: ValidationLogin reads the credentials
 * LoginWindow stores and opens that window when they are missing. The other helpers validate or
 * clean strings, load error texts from an XML file beside the assembly, and compute digests.
 * Endpoint addresses come from appSettings and fall back to built-in values.
 */
using System;
using System.Text.RegularExpressions;
using System.IO;
using System.Reflection;
using System.Xml;
using JSON.GTA.Utilities;
using System.Security.Cryptography;
using System.Configuration;

namespace JSON.GTA.Logistics.ChinaPostInformation2 
{
    public static class Helper
    {
        /// <summary>
        /// The fallback applies only when the key is missing; an empty configured value is kept.
        /// </summary>
        public static readonly string serviceUrl = ConfigurationManager.AppSettings["serviceUrl"] ?? "http://shipping.11185.cn:9000/produceWeb/barCodesAssgineServlet";
        public static readonly string serviceUrlGetDatas = ConfigurationManager.AppSettings["serviceUrlGetDatas"] ?? "http://shipping.11185.cn:8000/mqrysrv/OrderImportGetDataServlet";

        /// <summary>
        /// Example: ("A", "B") gives "A,B" and ("A", " ") gives "A"; when street1 is blank, street2
        /// is returned unchanged, even if it is null or blank.
        /// </summary>
        public static string GetStreet(string street1, string street2)
        {
            bool b1 = !string.IsNullOrWhiteSpace(street1);
            bool b2 = !string.IsNullOrWhiteSpace(street2);

            if (b1 && b2)
                return string.Join(",", street1, street2);
            if (b1)
                return street1;
            return street2;
        }

        public static bool VerifyTrackingNumber(string value)
        {
            if (string.IsNullOrEmpty(value))
                return false;

            // Needs two capital letters, nine digits, then two capital letters, so "AB123456789CD"
            // passes while lowercase or longer values fail.
            return Regex.IsMatch(value, "^[A-Z]{2}\\d{9}[A-Z]{2}$");
        }

        public static bool VerifySpecialStr(string value)
        {
            if (string.IsNullOrEmpty(value))
                return false;
            // Passes only non-empty strings that contain no ampersand.
            return Regex.IsMatch(value, @"^[^&]+$");
        }

        public static string ReplaceSpecialString(this string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;
            // Strips every ampersand, so "A&B" becomes "AB"; null or empty input is returned as
            // is.
            return Regex.Replace(value, "&", string.Empty);
        }

        private static string GetDataPath()
        {
            return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "ChinaPostInformation");
        }

        public static ErrorMessages[] GetErrorMessage()
        {
            string path = Path.Combine(GetDataPath(), "ErrorSource.xml");

            XmlDocument doc = new XmlDocument();
            // A null resolver keeps the load from fetching external DTDs or entities; a missing
            // file makes Load throw.
            doc.XmlResolver = null;
            doc.Load(path);

            XmlNodeList list = doc.GetElementsByTagName("Error");

            ErrorMessages[] result = new ErrorMessages[list.Count];

            // One entry per Error element anywhere in the tree, in document order.
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = new ErrorMessages();
                result[i].Identity = list[i].GetAttributeValue("id");
                result[i].Value = list[i].GetAttributeValue("value");
            }

            return result;
        }


        /// <summary>
        /// MD5 of the UTF-8 bytes of data followed by input; Base64 turns the 16-byte digest into a
        /// 24-character string.
        /// </summary>
        public static string Encryption(string data, string input)
        {
            //定义md5加密算法的类对象
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            //将传入的字符串转换成字符数组
            return Convert.ToBase64String(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(data + input)));
        }

        public static bool ValidationLogin()
        {
            string[] saved = LogisticsClientHelper.Read(JSON.GTA.API.Contract.LogisticsCompany.ChinaPostInformation2);
            // Stored credentials count only as exactly two non-blank entries; otherwise the login
            // window's result decides.
            if (saved != null && saved.Length == 2 && !string.IsNullOrWhiteSpace(saved[0]) && !string.IsNullOrWhiteSpace(saved[1]))
            {
                return true;
            }
            return LoginWindow.ShowWindow();
        }

        /// <summary>
        /// Unrecognised codes, null included, fall through to the generic unknown-error text.
        /// </summary>
        public static string GetErrorMsgByErrorCode(string code)
        {
            switch (code)
            {
                case "S01":
                    return "非法的JSON格式";
                case "S02":
                    return "非法的授权验证";
                case "S03":
                    return "非法的数字签名";
                case "S04":
                    return "网络超时，请重试";
                case "S05":
                    return "系统异常，请重试";
                case "S06":
                    return "非法版本号";
                default:
                    return "未知错误";
            }
        }
    }
}
