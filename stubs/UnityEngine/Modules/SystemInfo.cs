// Stand-in for the Unity engine: SystemInfo, facts about the device.
using System;
using System.IO;

namespace UnityEngine
{
    public static class SystemInfo
    {
        static string s_DeviceId;

        // An id made once and kept in a file in the temp folder.
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (s_DeviceId != null) return s_DeviceId;
                string file = Path.Combine(Path.GetTempPath(), "unity-standin-device-id");
                if (File.Exists(file))
                {
                    string stored = File.ReadAllText(file).Trim();
                    if (stored.Length > 0) return s_DeviceId = stored;
                }
                string id = Guid.NewGuid().ToString("N");
                File.WriteAllText(file, id);
                return s_DeviceId = id;
            }
        }
    }
}
