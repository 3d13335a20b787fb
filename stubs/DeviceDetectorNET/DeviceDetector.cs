// Stands in for DeviceDetector.NET (namespace DeviceDetectorNET), which no package registry here
// serves: only the members AccountController calls (through Ellano.Core.Helpers.DeviceHelper),
// working on the UAParser package.
using System.Collections.Generic;
using UAParser;

namespace DeviceDetectorNET
{
    public class DeviceDetector
    {
        private static int _versionTruncation = -1;
        private readonly string _userAgent;
        private ClientInfo _info;
        private bool _skipBotDetection;

        public DeviceDetector(string userAgent)
        {
            _userAgent = userAgent ?? string.Empty;
        }

        /// <summary>
        /// How many version parts are kept (-1: all).
        /// </summary>
        public static void SetVersionTruncation(int versionTruncation)
        {
            _versionTruncation = versionTruncation;
        }

        /// <summary>
        /// Does nothing in this stub; DeviceDetector.NET keeps the given cache for its parse
        /// results.
        /// </summary>
        public void SetCache(Cache.DictionaryCache cache)
        {
        }

        /// <summary>
        /// Ignored in this stub, so GetBot still names the bot family. In DeviceDetector.NET,
        /// discarding bot information keeps only the fact that a bot was found.
        /// </summary>
        public void DiscardBotInformation(bool discard)
        {
        }

        public void SkipBotDetection(bool skip)
        {
            _skipBotDetection = skip;
        }

        public void Parse()
        {
            _info = Parser.GetDefault().Parse(_userAgent);
        }

        public bool IsBot() => !_skipBotDetection && _info.Device.IsSpider;

        public DetectionResult GetBot() => new DetectionResult(_info.Device.IsSpider ? _info.UA.Family : null, null);

        public DetectionResult GetClient() => new DetectionResult(_info.UA.Family, Version(_info.UA.Major, _info.UA.Minor, _info.UA.Patch));

        public DetectionResult GetOs() => new DetectionResult(_info.OS.Family, Version(_info.OS.Major, _info.OS.Minor, _info.OS.Patch));

        public string GetModel() => _info.Device.Model;

        public string GetBrandName() => _info.Device.Brand;

        public bool IsTablet() => _userAgent.Contains("iPad") || _userAgent.Contains("Tablet") || (_userAgent.Contains("Android") && !_userAgent.Contains("Mobile"));

        public bool IsMobile() => !IsTablet() && (_userAgent.Contains("Mobi") || _userAgent.Contains("iPhone") || _userAgent.Contains("Android"));

        public bool IsDesktop() => !IsBot() && !IsMobile() && !IsTablet();

        private static string Version(params string[] parts)
        {
            var kept = new List<string>();
            foreach (string part in parts)
            {
                if (string.IsNullOrEmpty(part) || (_versionTruncation >= 0 && kept.Count > _versionTruncation))
                    break;
                kept.Add(part);
            }
            return string.Join(".", kept);
        }
    }

    public class DetectionResult
    {
        public DetectionResult(string name, string version)
        {
            Matches = new List<DetectionMatch>() { new DetectionMatch() { Name = name, Version = version } };
        }

        public List<DetectionMatch> Matches { get; }
    }

    public class DetectionMatch
    {
        public string Name { get; set; }
        public string Version { get; set; }
    }
}

namespace DeviceDetectorNET.Cache
{
    public class DictionaryCache
    {
    }
}
