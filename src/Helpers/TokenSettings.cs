using System;
using System.IO;
using Newtonsoft.Json;

namespace Daltedor.SecurityToken.Helpers
{
    /// <summary>
    /// The token's local settings, kept as JSON in one file beside the program so that a choice
    /// made in one run is there in the next.
    /// </summary>
    public class TokenSettings
    {
        private static readonly object fileLock = new object();
        private static string SettingsFile => AppDomain.CurrentDomain.BaseDirectory + "TokenSettings.json";

        public TokenSettings()
        {
            Sites = "";
            TEMP_DIR = "";
        }

        public string ProcessorKey { get; set; }
        public string SystemName { get; set; }
        public string InvoicePrinterKey { get; set; }
        public string ReceiptPrinterKey { get; set; }
        public string GeneralPrinterKey { get; set; }
        /// <summary>
        /// The saved site URLs, separated by ";".
        /// </summary>
        public string Sites { get; set; }
        public string ServerUrl { get; set; }
        public string TEMP_DIR { get; set; }

        public static TokenSettings GetSettings()
        {
            lock (fileLock)
            {
                if (!File.Exists(SettingsFile))
                {
                    return new TokenSettings();
                }
                var settings = JsonConvert.DeserializeObject<TokenSettings>(File.ReadAllText(SettingsFile)) ?? new TokenSettings();
                settings.Sites = settings.Sites ?? "";
                return settings;
            }
        }

        public static void SaveSettings(TokenSettings settings)
        {
            lock (fileLock)
            {
                File.WriteAllText(SettingsFile, JsonConvert.SerializeObject(settings, Formatting.Indented));
            }
        }
    }
}
