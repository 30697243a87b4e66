// Stand-in for the NovelMedicalStation host's platform settings (NovelMedicalPlatformConfigNS):
// reads NovelMedicalPlatformConfig.xml beside the program; each backslash-separated part of a
// key names a nested element, starting with the root.
using System;
using System.IO;
using System.Xml.Linq;

namespace NovelMedicalPlatformConfigNS
{
    public class NovelMedicalPlatformConfig
    {
        private static readonly NovelMedicalPlatformConfig _Instance = new NovelMedicalPlatformConfig();
        private readonly XElement _Root;

        private NovelMedicalPlatformConfig()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NovelMedicalPlatformConfig.xml");
            if (File.Exists(path))
            {
                _Root = XDocument.Load(path).Root;
            }
        }

        public static NovelMedicalPlatformConfig Instance()
        {
            return _Instance;
        }

        /// <summary>
        /// 取配置值，如 "SystemConfig\\ShareDirection\\Localpath"；没有该项时返回 null
        /// </summary>
        public string GetConfigValue(string key)
        {
            string[] parts = key.Split('\\');
            XElement element = _Root != null && _Root.Name.LocalName == parts[0] ? _Root : null;
            for (int i = 1; i < parts.Length && element != null; i++)
            {
                element = element.Element(parts[i]);
            }
            return element == null ? null : element.Value;
        }
    }
}
