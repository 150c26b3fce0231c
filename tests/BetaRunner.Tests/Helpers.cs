using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

// The tests share the registry, the documents folder and the agent folder.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BetaRunner.Tests
{
    static class Helpers
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        public static object Call(object obj, string method, params object[] args) => obj.GetType().GetMethod(method, Members).Invoke(obj, args);

        public static T Get<T>(object obj, string field) => (T)obj.GetType().GetField(field, Members).GetValue(obj);

        public static void Set(object obj, string field, object value) => obj.GetType().GetField(field, Members).SetValue(obj, value);

        /// <summary>
        /// Runs the upload and returns the zip that it left in the stand-in beta server's uploads
        /// folder (named by run.sh).
        /// </summary>
        public static string UploadedZip(Action upload, string action)
        {
            string uploadsDir = Environment.GetEnvironmentVariable("BETA_SERVER_UPLOADS");
            var before = Directory.GetFiles(uploadsDir);
            upload();
            return Directory.GetFiles(uploadsDir).Except(before).Single(f => f.EndsWith(" - " + action + ".zip"));
        }
    }
}
