// Stand-in for the postal service (not the real one): an HttpListener on this machine that serves
// the data servlet (the lists in datas.json) and the order servlet, which checks the account and
// token (accounts.txt: "account token" a line), the digest and the orders, and gives each accepted
// order a new tracking number. Error ids: S01-S03 as the plug-in's Helper knows them, B01-B04 as
// in the plug-in's ErrorSource.xml. What it has accepted is kept while it runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PostService
{
    public static class PostServer
    {
        private static readonly string Folder = Path.GetDirectoryName(typeof(PostServer).Assembly.Location);
        private static readonly HashSet<string> Accepted = new HashSet<string>();
        private static int lastNumber;

        public static void Main(string[] args)
        {
            Start(args.Length > 0 ? args[0] : "http://127.0.0.1:18185/");
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Serves on prefix (e.g. "http://127.0.0.1:18185/") until the process ends.
        /// </summary>
        public static void Start(string prefix)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("Postal service stand-in on " + prefix);
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext context = listener.GetContext();
                    byte[] answer = Encoding.UTF8.GetBytes(Answer(context.Request));
                    context.Response.ContentType = "application/json; charset=utf-8";
                    context.Response.OutputStream.Write(answer, 0, answer.Length);
                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();
        }

        private static string Answer(HttpListenerRequest request)
        {
            if (request.Url.AbsolutePath.EndsWith("OrderImportGetDataServlet"))
                return File.ReadAllText(Path.Combine(Folder, "datas.json"));

            string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            var form = HttpUtility.ParseQueryString(body);
            string data = form["data"] ?? "";
            string token = File.ReadAllLines(Path.Combine(Folder, "accounts.txt"))
                .Select(line => line.Split(' '))
                .Where(pair => pair.Length == 2 && pair[0] == form["account"])
                .Select(pair => pair[1]).FirstOrDefault();
            if (token == null)
                return Refuse("S02");
            using (MD5 md5 = MD5.Create())
            {
                if (Convert.ToBase64String(md5.ComputeHash(Encoding.UTF8.GetBytes(data + token))) != form["digest"])
                    return Refuse("S03");
            }
            JArray orders;
            try
            {
                orders = JArray.Parse(data);
            }
            catch (JsonReaderException)
            {
                return Refuse("S01");
            }
            return JsonConvert.SerializeObject(new { Results = orders.Select(order => Check((JObject)order)).ToArray() });
        }

        private static string Refuse(string code)
        {
            return JsonConvert.SerializeObject(new { Code = code });
        }

        private static object Check(JObject order)
        {
            Func<string, bool> empty = name => string.IsNullOrWhiteSpace((string)order[name]);
            string code = null;
            if (new[] { "Rname", "Raddress", "Rcountry" }.Any(empty))
                code = "B01";
            else if (new[] { "Scity", "Spostcode" }.Any(empty))
                code = "B02";
            else if (!(order["Products"] is JArray products) || products.Count == 0)
                code = "B03";
            lock (Accepted)
            {
                if (code == null && !Accepted.Add((string)order["LogisticsOrderId"]))
                    code = "B04";
                if (code != null)
                    return new { Code = code };
                return new { MailNo = string.Format("LK{0:D9}CN", ++lastNumber) };
            }
        }
    }
}
