// Stand-in for the host program's services: only the members that the plug-in calls.
using System;
using System.IO;
using System.Threading;
using System.Windows;
using System.Xml;
using JSON.GTA.API.Contract;

namespace JSON.GTA
{
    public static class ApplicationExt
    {
        public static bool IsUIThread(Application application)
        {
            return application == null || application.Dispatcher.CheckAccess();
        }
    }

    /// <summary>
    /// The host's store of each company's account and token: one line a value, in a file under the
    /// user's application data.
    /// </summary>
    public static class LogisticsClientHelper
    {
        private static string GetPath(LogisticsCompany company)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "JSON.GTA", company + ".login");
        }

        public static string[] Read(LogisticsCompany company)
        {
            string path = GetPath(company);
            return File.Exists(path) ? File.ReadAllLines(path) : null;
        }

        public static void Save(LogisticsCompany company, string[] values)
        {
            string path = GetPath(company);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllLines(path, values);
        }
    }
}

namespace JSON.GTA.Documents
{
    /// <summary>
    /// The host's declared-value rules; with no rule set up, it gives back what it is given.
    /// </summary>
    public class DeclareSetterInfo
    {
        private static readonly DeclareSetterInfo instance = new DeclareSetterInfo();

        public static DeclareSetterInfo GetInstance()
        {
            return instance;
        }

        public double GetDeclareValue(double value)
        {
            return value;
        }

        public double GetDeclareWeight(double weight)
        {
            return weight;
        }
    }
}

namespace JSON.GTA.Utilities
{
    public class ThreadProxyCallbackResult
    {
        public object Result { get; set; }
    }

    public static class ThreadProxy
    {
        /// <summary>
        /// Runs func off the calling thread, then calls callback back on the caller's context.
        /// </summary>
        public static void Execute<T, TResult>(Func<T, TResult> func, T arg, Action<ThreadProxyCallbackResult> callback)
        {
            SynchronizationContext context = SynchronizationContext.Current ?? new SynchronizationContext();
            ThreadPool.QueueUserWorkItem(state =>
            {
                ThreadProxyCallbackResult result = new ThreadProxyCallbackResult { Result = func(arg) };
                context.Post(r => callback((ThreadProxyCallbackResult)r), result);
            });
        }
    }

    public static class XmlNodeExtensions
    {
        public static string GetAttributeValue(this XmlNode node, string name)
        {
            XmlAttribute attribute = node.Attributes[name];
            return attribute == null ? null : attribute.Value;
        }
    }
}
