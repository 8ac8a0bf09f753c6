// Stand-in for the Countly analytics SDK (not served on NuGet): the members the shell calls. Init keeps the
// server, app key, version and device id; RecordEvent sends one event to the server's /i endpoint as the
// Countly write API takes it (app_key, device_id, events as JSON) and reports whether the server took it.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace CountlySDK
{
    public class CountlyConfig
    {
        public string ServerUrl { get; set; }
        public string AppKey { get; set; }
        public string AppVersion { get; set; }
        public string DeviceId { get; set; }
    }

    /// <summary>Key/value pairs sent with an event.</summary>
    public class Segmentation
    {
        public Dictionary<string, string> Values { get; } = new Dictionary<string, string>();

        public void Add(string key, string value) => Values[key] = value;
    }

    public class Countly
    {
        private static readonly HttpClient Http = new HttpClient();
        private CountlyConfig config;

        public static Countly Instance { get; } = new Countly();

        public bool IsInitialized => config != null;

        public void Init(CountlyConfig config)
        {
            this.config = config;
        }

        public static async Task<bool> RecordEvent(string key, int count = 1, Segmentation segmentation = null)
        {
            var config = Instance.config;
            if (config == null)
            {
                return false;
            }
            var events = JsonConvert.SerializeObject(new[] { new { key, count, segmentation = segmentation?.Values, timestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() } });
            var body = new FormUrlEncodedContent(new Dictionary<string, string>
            {
                { "app_key", config.AppKey }, { "device_id", config.DeviceId ?? Environment.MachineName },
                { "app_version", config.AppVersion ?? string.Empty }, { "events", events }
            });
            try
            {
                using (var response = await Http.PostAsync(config.ServerUrl.TrimEnd('/') + "/i", body).ConfigureAwait(false))
                {
                    return response.IsSuccessStatusCode;
                }
            }
            catch (HttpRequestException)
            {
                return false;
            }
        }
    }
}
