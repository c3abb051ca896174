/*
 * Tests the helpers through the real TokenSettings.json in the test's base directory and, for
 * NumWords, through reflection. They cover the settings round trip and its empty-string fallbacks,
 * the printer key chosen for each exact printer type, the Basic header text, a start refused for
 * an empty processor key, number words, and CrudAjaxResponse messages. Two tests write the same
 * settings file that TokenSettings reads, so each of them first puts the file into the state it
 * needs.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using Daltedor.SecurityToken.Helpers;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Daltedor.SecurityToken.Tests
{
    public class HelperTests
    {
        /// <summary>
        /// The path is built the same way as TokenSettings.SettingsFile, so deleting or writing it
        /// here changes what GetSettings reads.
        /// </summary>
        static readonly string SettingsFile = AppDomain.CurrentDomain.BaseDirectory + "TokenSettings.json";

        [Fact]
        public void SettingsRoundTripThroughTheFileAndSitesIsNeverNull()
        {
            // Deleting the file sends GetSettings down its missing-file branch, which returns the
            // constructor's defaults, "" for both Sites and TEMP_DIR.
            File.Delete(SettingsFile);
            Assert.Equal("", TokenSettings.GetSettings().Sites);
            Assert.Equal("", TokenSettings.GetSettings().TEMP_DIR);

            TokenSettings.SaveSettings(new TokenSettings { ProcessorKey = "k1", Sites = "http://a/;http://b/", ServerUrl = "http://b/", TEMP_DIR = "/tmp/x/" });
            var read = TokenSettings.GetSettings();
            Assert.Equal(new[] { "k1", "http://a/;http://b/", "http://b/", "/tmp/x/" }, new[] { read.ProcessorKey, read.Sites, read.ServerUrl, read.TEMP_DIR });

            // A Sites of JSON null deserializes to null, and GetSettings replaces it with "",
            // which the next assertion checks.
            File.WriteAllText(SettingsFile, "{\"Sites\":null}");
            Assert.Equal("", TokenSettings.GetSettings().Sites);
        }

        [Fact]
        public void PrinterByTypeMapsOnlyTheThreeExactTypes()
        {
            // The lookups below are expected to read these saved keys. "invoice" in lower case and
            // null both expect "", so only the exact names "Invoice", "Receipt" and "General"
            // match.
            TokenSettings.SaveSettings(new TokenSettings { InvoicePrinterKey = "I", ReceiptPrinterKey = "R", GeneralPrinterKey = "G" });

            Assert.Equal("I", PrinterService.GetUserPrinterNameByPrinterType("Invoice"));
            Assert.Equal("R", PrinterService.GetUserPrinterNameByPrinterType("Receipt"));
            Assert.Equal("G", PrinterService.GetUserPrinterNameByPrinterType("General"));
            Assert.Equal("", PrinterService.GetUserPrinterNameByPrinterType("invoice"));
            Assert.Equal("", PrinterService.GetUserPrinterNameByPrinterType(null));
        }

        [Fact]
        public void AuthorizationHeaderIsBasicWithNameSpaceKey()
        {
            // Decoded from Base64, the Parameter is "admin k-1". Site.ServePrintProcess splits
            // this text at its last space into the name and the key.
            var header = PrinterService.GetAuthorizationHeader("admin", "k-1");

            Assert.Equal("Basic", header.Scheme);
            Assert.Equal("admin k-1", Encoding.UTF8.GetString(Convert.FromBase64String(header.Parameter)));
        }

        [Fact]
        public void AnEmptyProcessorKeyStopsTheStart()
        {
            // Any running process is stopped first, so the status and running flag checked below
            // come only from this start attempt.
            PrinterService.StopProcess();

            // The empty processor key must stop the start with the message checked below, yet
            // GetUrl still expects the URL passed in.
            PrinterService.StarProcess("", "http://localhost:1/", "admin");

            Assert.Equal("Processor Key is not configured... Please enter valid processor key.", PrinterService.GetStatus());
            Assert.False(PrinterService.IsRunning());
            Assert.Equal("http://localhost:1/", PrinterService.GetUrl());
        }

        [Fact]
        public void NumWordsNamesExactTensHundredsThousandsAndMillions()
        {
            // NumWords is private and static, so it is fetched by reflection and called with the
            // decimal boxed in an object array.
            var numWords = typeof(PrinterService).GetMethod("NumWords", BindingFlags.NonPublic | BindingFlags.Static);
            Func<decimal, string> words = n => (string)numWords.Invoke(null, new object[] { n });

            Assert.Equal("twenty", words(20));
            Assert.Equal("one hundred", words(100));
            Assert.Equal("one thousand", words(1000));
            Assert.Equal("one million", words(1000000));
            // 2500000 expects the millions and thousands parts joined by ", ", while 2000000
            // expects nothing after "two million" when the remainder is zero.
            Assert.Equal("two million, five hundred thousand", words(2500000));
            Assert.Equal("two million", words(2000000));
        }

        [Fact]
        public void CrudAjaxResponseReportsFailureUntilClearedAndNamesTheRootCause()
        {
            var json = JObject.Parse(new CrudAjaxResponse { Message = "m" }.GetResponse());
            Assert.True((bool)json["isError"]);
            Assert.Equal("m", (string)json["Message"]);

            // The exception is nested three deep, and each error message expects the innermost
            // "root" text rather than "outer" or "middle".
            var failure = new Exception("outer", new Exception("middle", new Exception("root")));
            Assert.Equal("Unable to save record, Error-root", CrudAjaxResponse.GetErrorAtSaveMessage(failure));
            Assert.Equal("Unable to delete record, Error-root", CrudAjaxResponse.GetErrorAtDeleteMessage(failure));
            Assert.Equal("Unable to update record, Error-root", CrudAjaxResponse.GetErrorAtUpdateMessage(failure));
            Assert.Equal("Record save successfully with URN - 42", CrudAjaxResponse.GetSaveMessage("42"));
            // An empty URN expects the plain message with no " with URN - " suffix.
            Assert.Equal("Record save successfully", CrudAjaxResponse.GetSaveMessage(""));
        }
    }
}
