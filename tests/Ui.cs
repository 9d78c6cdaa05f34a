using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using FENDARIA;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FENDARIA.Tests
{
    /// <summary>Drives the program's windows as a user does: waits, answers dialogs, clicks.</summary>
    static class Ui
    {
        /// <summary>The language Program.Main starts in.</summary>
        public static void English()
        {
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");
            LanguageManager.SetLanguage("en-US");
        }

        public static T Get<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null) return (T)f.GetValue(o);
            }
            throw new MissingFieldException(o.GetType().Name, name);
        }

        public static object Call(object o, string name, params object[] args) =>
            o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);

        /// <summary>A click on a control that has no PerformClick (labels).</summary>
        public static void Click(Control c) => Call(c, "OnClick", EventArgs.Empty);

        /// <summary>Runs the window messages until the condition holds.</summary>
        public static bool Pump(Func<bool> until, int timeoutMs = 8000)
        {
            var watch = Stopwatch.StartNew();
            while (!until())
            {
                if (watch.ElapsedMilliseconds > timeoutMs) return false;
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return true;
        }

        public static void Wait(int ms) => Pump(() => false, ms);

        public static Form Open(Func<Form, bool> match) =>
            Application.OpenForms.Cast<Form>().ToList().FirstOrDefault(f => f.Visible && !f.IsDisposed && match(f));

        /// <summary>Once a matching window is shown (modal ones too), acts on it; disposing the timer stops waiting.</summary>
        public static System.Windows.Forms.Timer When(Func<Form, bool> match, Action<Form> act)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form form = Open(match);
                if (form == null) return;
                timer.Stop();
                timer.Dispose();
                act(form);
            };
            timer.Start();
            return timer;
        }

        public static bool IsMessageBox(Form f) => f.GetType().Name == "MessageBoxForm";
        public static string MessageText(Form f) => Get<string>(f, "msgbox_text");

        /// <summary>Answers the next message box, keeping its text.</summary>
        public static List<string> AnswerMessage(DialogResult answer)
        {
            var seen = new List<string>();
            When(IsMessageBox, f => { seen.Add(MessageText(f)); f.DialogResult = answer; });
            return seen;
        }

        /// <summary>The text of the non-blocking notices on screen (Utils.ShowNonBlockingMessage).</summary>
        public static IEnumerable<string> Notices() =>
            Application.OpenForms.Cast<Form>().ToList().Where(f => f.Visible && f.FormBorderStyle == FormBorderStyle.FixedToolWindow)
                .SelectMany(f => f.Controls.Cast<Control>().Select(c => c.Text));

        public static T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true).FirstOrDefault();

        /// <summary>Starts Form1 as Program does: the port dialog first (seen by onDialog), answered by opening the port.</summary>
        public static Form1 StartMain(string port, Action<Form> onDialog = null)
        {
            When(f => f is Form3, f =>
            {
                onDialog?.Invoke(f);
                var ports = Find<ComboBox>(f, "comports");
                ports.SelectedItem = port;
                Find<Button>(f, "OpenPortButton").PerformClick();
            });
            var main = new Form1();
            return main;
        }

        /// <summary>Closes Form1 as a user does: the close confirmation answered Yes.</summary>
        public static void CloseMain(Form1 main)
        {
            AnswerMessage(DialogResult.Yes);
            main.Close();
            Wait(300);
            main.Dispose();
        }

        public static string Root
        {
            get
            {
                string dir = AppDomain.CurrentDomain.BaseDirectory;
                while (!File.Exists(Path.Combine(dir, "stubs", "device.py"))) dir = Path.GetDirectoryName(dir);
                return dir;
            }
        }
    }

    /// <summary>The device stand-in (stubs/device.py) on a pseudo-terminal, as the fixture of a test.</summary>
    sealed class Line : IDisposable
    {
        public const string Port = "/dev/ttyUSB7";
        /// <summary>The sample device file of the README.</summary>
        public static string Sample => File.ReadAllText(Path.Combine(Ui.Root, "stubs", "devices.json"));

        private readonly Process process;
        private readonly string file = Path.GetTempFileName();

        public Line(string json = null)
        {
            File.WriteAllText(file, json ?? Sample);
            process = Process.Start(new ProcessStartInfo("python3", $"stubs/device.py --devices {file} --port {Port}")
            {
                WorkingDirectory = Ui.Root,
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            process.StandardOutput.ReadLine();
        }

        /// <summary>A port of the program's own serial manager, opened on the stand-in.</summary>
        public SerialManager Open()
        {
            var serial = new SerialManager();
            serial.Open(Port, 9600);
            return serial;
        }

        /// <summary>Stops the stand-in where it is: the line stays, nothing answers.</summary>
        public void Pause() => Process.Start("kill", $"-STOP {process.Id}").WaitForExit();

        public void Dispose()
        {
            if (!process.HasExited) process.Kill();
            process.WaitForExit();
            File.Delete(file);
        }
    }
}

namespace FENDARIA.Tests
{
    static class Sites
    {
        /// <summary>A first start: no sites.dat, default settings, English as Program.Main sets it.</summary>
        public static void Fresh(params SiteData[] sites)
        {
            Ui.English();
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sites.dat");
            File.Delete(file);
            var settings = FENDARIA.Properties.Settings.Default;
            settings.SiteNum = sites.Length;
            settings.ColumnNum = 7;
            settings.OfficeInfo = "";
            settings.TelePhoneNumber = "";
            if (sites.Length == 0) return;
            using (var fs = File.Create(file))
                new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(fs, sites.ToList());
        }

        public static SiteData Site(int versionCode) => new SiteData { SiteName = "", IUnit = "mA", VersionCode = versionCode };
    }
}
