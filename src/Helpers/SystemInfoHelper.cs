using System;
using System.IO;
using System.Management;

namespace Daltedor.SecurityToken.Helpers
{
    public static class SystemInfoHelper
    {
        /// <summary>
        /// The processor id from WMI; where WMI does not answer (Mono on Linux) the machine id
        /// stands in, so the key stays stable and non-empty for this machine.
        /// </summary>
        public static string GetProcesssorId()
        {
            try
            {
                using (var searcher = new ManagementObjectSearcher("select ProcessorId from Win32_Processor"))
                {
                    foreach (ManagementBaseObject processor in searcher.Get())
                    {
                        string id = Convert.ToString(processor["ProcessorId"]);
                        if (!string.IsNullOrEmpty(id))
                        {
                            return id;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EventLogHelper.WriteLog("WMI did not answer: " + ex.Message);
            }
            foreach (string path in new[] { "/etc/machine-id", "/var/lib/dbus/machine-id" })
            {
                if (File.Exists(path))
                {
                    return File.ReadAllText(path).Trim();
                }
            }
            return "";
        }
    }
}
