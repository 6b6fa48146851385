/*
 * The plug-in's jobs: its name and window, rounds against the OLX stand-in site, the settings.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Obsalin.Tests
{
    public class PluginTests
    {
        [Fact]
        public void NameAndPluginForm()
        {
            var plugin = new AppPlugin(new Account { Code = "RO1", Id = 42 }, null);
            // Name begins with the account's code and ends with its Id.
            Assert.StartsWith("RO1", plugin.Name());
            Assert.EndsWith("42", plugin.Name());
            // The window from PluginForm holds the automation form itself.
            Assert.Contains(plugin.FrmPlugin, plugin.PluginForm().Controls.Cast<Control>());
        }

        /// <summary>
        /// Needs mono, OlxSite.exe and offers.json in the working directory.
        /// </summary>
        [Fact]
        public void RoundsCollectLeadsFromTheSite()
        {
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            var url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            var site = Process.Start(new ProcessStartInfo("mono", $"OlxSite.exe {url}/ offers.json") { UseShellExecute = false, RedirectStandardOutput = true });
            try
            {
                // The site prints its prefix once it is listening, so reading that line keeps
                // requests from racing its start.
                site.StandardOutput.ReadLine();
                Environment.SetEnvironmentVariable("OLX_URL", url);
                // The awaits in Start then resume on this thread, where the DoEvents calls in
                // Round run them.
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                var plugin = new AppPlugin(new Account { Code = "RO1", Id = 1 }, null);
                var session = plugin.FrmPlugin.Session;
                // Setting Text raises TextChanged, which stores the keyword in the session.
                plugin.FrmPlugin.Controls.Find("Keyword", true)[0].Text = "telefon";
                // A detail min of 2 above a max of 0 makes every detail wait zero seconds, and a
                // list max of 1 caps the wait between rounds at one second.
                session.Cfg = new AppSettings { FilterPhoneInitial = "+40", IsSaveOnlyHasPhone = true, FilterUrls = "spam", IntervalListMax = 1, IntervalNextPageMin = 0, IntervalNextPageMax = 0, IntervalDetailMin = 2, IntervalDetailMax = 0 };
                plugin.Start();
                // Returns once the first round's SetData swaps in new results.
                Round(session);
                // A foreign phone and no phone are ignored; the blocked URL, the title the keyword
                // misses and the unknown seller (logged) bring no lead.
                Assert.Equal("101 +40721234567 Ana Pop,102 +40745678901 Ion Ionescu", string.Join(",", session.Results.Select(l => $"{l.Id} {l.Phone} {l.SellerName}")));
                // Two inserts; the two ignored offers are the +84 phone, which fails the +40
                // prefix, and the offer with no phone under IsSaveOnlyHasPhone.
                Assert.Equal("2 0 2", $"{session.JmlInsert} {session.JmlUpdate} {session.JmlIgnored}");
                Assert.Contains("/users/99/", Assert.Single(session.Logs).Message);
                Assert.Equal(session.Logs[0].Message, session.LastProcess);

                // These are changed between rounds and apply to the second: with no prefix filter
                // the +84 phone is saved, and every phone is shown in International format.
                session.Cfg.PhoneFormat = "International";
                session.Cfg.FilterPhoneInitial = "";
                Round(session);
                Assert.Equal("101 +40 721 234 567,102 +40 745 678 901,103 +84 912 345 678", string.Join(",", session.Results.Select(l => $"{l.Id} {l.Phone}")));
                // Counters add up over rounds: 101 and 102 return as updates, 103 is the third
                // insert, and the offer with no phone is ignored again.
                Assert.Equal("3 2 3", $"{session.JmlInsert} {session.JmlUpdate} {session.JmlIgnored}");

                plugin.ResetCount();
                Assert.Equal("0 0 0", $"{session.JmlInsert} {session.JmlUpdate} {session.JmlIgnored}");
                plugin.Stop();
                Assert.False(session.IsProcessing);
            }
            finally
            {
                site.Kill();
            }
        }

        [Fact]
        public void SettingsDialog()
        {
            var session = new AppSession("RO1", "RO1", new AppSettings { PhoneFormat = "RFC3966", FilterUrls = "spam", IntervalNextPageMin = 9, IntervalDetailMax = 7 });
            var dialog = new FrmAutoRoSetting(session);
            Control Find(string name) => dialog.Controls.Find(name, true)[0];
            string Fields() => string.Join(" ", new[] { "PhoneFormat", "IntervalNextPageMin", "IntervalDetailMax", "FilterUrls" }.Select(n => Find(n).Text));
            string Cfg() => $"{session.Cfg.IntervalListMin} {session.Cfg.IntervalListMax} {session.Cfg.IntervalNextPageMin} {session.Cfg.IntervalDetailMax} {session.Cfg.FilterUrls}";
            dialog.Show();
            Assert.Equal("RFC3966 9 7 spam", Fields());
            Assert.Equal(CT.Current.GetList, Find("LblIntervalList").Text);

            ((ComboBox)Find("PhoneFormat")).SelectedIndex = 2;
            Find("FilterPhoneInitial").Text = "+40";
            Assert.Equal("International +40", $"{session.Cfg.PhoneFormat} {session.Cfg.FilterPhoneInitial}");
            Assert.StartsWith("+40", Find("FilterPhoneInitialInfo").Text);

            ((Button)Find("BtnReset")).PerformClick();
            Assert.Equal("E164 1 5 ", Fields());

            // Letters keep the dialog open and store no box.
            Find("IntervalListMin").Text = "";
            Find("IntervalNextPageMin").Text = "x";
            ((Button)dialog.AcceptButton).PerformClick();
            // Cfg keeps every earlier value, the reset ones included, since Reset only filled the
            // boxes.
            Assert.Equal("1 5 9 7 spam", Cfg());
            Assert.Equal(DialogResult.None, dialog.DialogResult);
            // The rejected OK is recorded in debug.log under the handler's name.
            Assert.Contains("btnOK_Click", File.ReadAllText("debug.log"));

            Find("IntervalNextPageMin").Text = "";
            ((Button)dialog.AcceptButton).PerformClick();
            // With no letters left, OK stores the boxes, blanks included.
            Assert.Equal("60 5 4 5 ", Cfg());
        }

        // Pumps messages until the session takes the next round's results.
        private static void Round(AppSession session)
        {
            var results = session.Results;
            // Session.Results counts as changed only when SetData gives it a new list object;
            // after 60 seconds the caller's asserts run anyway.
            for (var end = DateTime.Now.AddSeconds(60); session.Results == results && DateTime.Now < end; Thread.Sleep(10)) Application.DoEvents();
        }
    }
}
