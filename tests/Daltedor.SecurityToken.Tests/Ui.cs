using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Daltedor.SecurityToken.Helpers;
using Newtonsoft.Json;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Daltedor.SecurityToken.Tests
{
    /// <summary>
    /// Drives frmLogin and its modal dialogs on the test thread as a user would, and reads what
    /// reached the printer stand-in ($HOME/PDF).
    /// </summary>
    static class Ui
    {
        const BindingFlags Members = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
        static readonly PumpedContext Context = new PumpedContext();

        /// <summary>
        /// Runs an async handler's continuations on the thread that pumps, as the program's
        /// message loop does.
        /// </summary>
        sealed class PumpedContext : SynchronizationContext
        {
            public readonly ConcurrentQueue<Action> Posted = new ConcurrentQueue<Action>();

            public override void Post(SendOrPostCallback callback, object state)
            {
                Posted.Enqueue(() => callback(state));
            }
        }

        public static frmLogin OpenLoginWindow()
        {
            SynchronizationContext.SetSynchronizationContext(Context);
            var form = new frmLogin();
            form.Show();
            Pump(() => false, 300);
            return form;
        }

        public static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, Members).GetValue(target);
        }

        public static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, Members).Invoke(target, args);
        }

        /// <summary>
        /// Pumps the message loop until done() holds or the time is up; returns done().
        /// </summary>
        public static bool Pump(Func<bool> done, int milliseconds)
        {
            var watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Action posted;
                while (Context.Posted.TryDequeue(out posted))
                {
                    posted();
                }
                Thread.Sleep(20);
            }
            return done();
        }

        /// <summary>
        /// Runs trigger and answers the dialogs it opens, in turn; a dialog past the answers is
        /// cancelled. Returns the text that each dialog showed.
        /// </summary>
        public static List<string> AnswerDialogs(Action trigger, params Action<Form>[] answers)
        {
            var shown = new List<string>();
            var answered = new HashSet<Form>();
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !(f is frmLogin) && f.Visible && !answered.Contains(f));
                if (dialog != null)
                {
                    answered.Add(dialog);
                    shown.Add(TextOf(dialog));
                    (shown.Count <= answers.Length ? answers[shown.Count - 1] : Cancel)(dialog);
                }
            };
            timer.Start();
            SynchronizationContext.SetSynchronizationContext(Context);
            trigger();
            Pump(() => shown.Count >= answers.Length, 20000);
            Pump(() => false, 300);
            timer.Stop();
            return shown;
        }

        public static readonly Action<Form> Ok = dialog => dialog.DialogResult = DialogResult.OK;
        public static readonly Action<Form> Cancel = dialog => dialog.DialogResult = DialogResult.Cancel;

        public static Action<Form> Type(string text)
        {
            return dialog =>
            {
                dialog.Controls.OfType<TextBox>().First().Text = text;
                Ok(dialog);
            };
        }

        public static Action<Form> Pick(string name)
        {
            return dialog =>
            {
                var list = dialog.Controls.OfType<ComboBox>().First();
                list.SelectedItem = list.Items.Cast<PrinterServiceDTO>().First(c => c.Name == name);
                Ok(dialog);
            };
        }

        /// <summary>
        /// The caption, the controls' texts and the text fields of a dialog (a message box draws
        /// its message itself).
        /// </summary>
        static string TextOf(Form dialog)
        {
            var texts = new List<string> { dialog.Text };
            texts.AddRange(dialog.Controls.Cast<Control>().Select(c => c.Text));
            texts.AddRange(dialog.GetType().GetFields(Members).Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(dialog)));
            return string.Join("\n", texts);
        }

        /// <summary>
        /// Puts a chrome.exe first on PATH that writes the URL it gets into the returned file.
        /// </summary>
        public static string FakeBrowser()
        {
            string dir = Path.Combine(Path.GetTempPath(), "browser-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string urls = Path.Combine(dir, "urls.txt");
            string script = Path.Combine(dir, "chrome.exe");
            File.WriteAllText(script, "#!/bin/sh\necho \"$1\" >> \"" + urls + "\"\n");
            Process.Start("chmod", "+x " + script).WaitForExit();
            Environment.SetEnvironmentVariable("PATH", dir + ":" + Environment.GetEnvironmentVariable("PATH"));
            return urls;
        }

        /// <summary>
        /// Waits for a PDF in $HOME/PDF written since the given time whose text holds text;
        /// returns its path, or null.
        /// </summary>
        public static string WaitForPrintout(DateTime since, string text, int milliseconds = 20000)
        {
            string folder = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
            string found = null;
            Pump(() =>
            {
                found = Directory.Exists(folder) ? Directory.GetFiles(folder, "*.pdf")
                    .Where(f => File.GetLastWriteTime(f) >= since.AddSeconds(-1))
                    .FirstOrDefault(f => PdfText(f).Contains(text)) : null;
                return found != null;
            }, milliseconds);
            return found;
        }

        public static string PdfText(string file, int page = 0)
        {
            string pages = page > 0 ? string.Format("-f {0} -l {0} ", page) : "";
            var info = new ProcessStartInfo("pdftotext", pages + "\"" + file + "\" -") { UseShellExecute = false, RedirectStandardOutput = true };
            using (var process = Process.Start(info))
            {
                string text = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return text;
            }
        }
    }

    /// <summary>
    /// The site stand-in (WebSite.exe) run under mono as its own process, as users run it, on a free
    /// loopback port, with the user admin:secret.
    /// </summary>
    public sealed class SiteRun : IDisposable
    {
        readonly Process site;
        readonly StringBuilder output = new StringBuilder();
        public readonly int Port;

        public SiteRun(int port = 0)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WebSite.exe");
            site = new Process { StartInfo = new ProcessStartInfo("mono", "\"" + exe + "\" " + Url + " admin:secret") { UseShellExecute = false, RedirectStandardOutput = true } };
            site.OutputDataReceived += (s, e) =>
            {
                lock (output)
                {
                    output.AppendLine(e.Data);
                }
            };
            site.Start();
            site.BeginOutputReadLine();
            Assert.True(Logged("Listening on"), Log);
        }

        public string Url
        {
            get { return "http://localhost:" + Port + "/"; }
        }

        /// <summary>
        /// What the site has written to its output so far.
        /// </summary>
        public string Log
        {
            get
            {
                lock (output)
                {
                    return output.ToString();
                }
            }
        }

        /// <summary>
        /// Pumps until the site's output matches pattern, for up to 10 s.
        /// </summary>
        public bool Logged(string pattern)
        {
            return Ui.Pump(() => Regex.IsMatch(Log, pattern), 10000);
        }

        /// <summary>
        /// Sends a hub order to every client connected to the site.
        /// </summary>
        public void Order(string method, object order)
        {
            new WebClient().UploadString(Url + "orders/" + method, JsonConvert.SerializeObject(order));
        }

        public void Dispose()
        {
            if (!site.HasExited)
            {
                site.Kill();
            }
            site.WaitForExit();
        }
    }
}
