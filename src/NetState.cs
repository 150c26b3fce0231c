/*
 * NetState is the versions document that GetNetState downloads from the Net-State-URL app setting.
 * The cache is bypassed, so each call reads the server again. Version is one entry: its version
 * string, download url and MD5.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace BetaRunner
{
    /// <summary>
    /// The beta server's versions document; the property names must match its JSON fields.
    /// </summary>
    public class NetState
    {
        public string demoKey { get; set; }
        public Version runnerVersion { get; set; }
        public List<Version> agentVersions { get; set; } = new List<Version>();

        public static NetState GetNetState()
        {
            var netStateUrl = System.Configuration.ConfigurationSettings.AppSettings.Get("Net-State-URL");

            using (var client = new WebClient
            {
                CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.BypassCache)
            })
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<NetState>(client.DownloadString(netStateUrl));
            }
        }

        public bool IsVersionBeta(string version) => agentVersions.Any(v => v.version == version);
    }

    public class Version
    {
        public string version { get; set; }
        public string url { get; set; }
        public string md5 { get; set; }
    }
}
