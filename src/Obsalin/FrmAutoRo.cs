/*
 * One account's automation window: it collects leads from OLX for the session's keyword in
 * rounds, as the session's settings say, and shows them with the counters.
 */
using AngleSharp.Html.Parser;
using Newtonsoft.Json;
using Obsalin.Entities;
using PhoneNumbers;
using Sunny.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Obsalin
{
    public class FrmAutoRo : Form
    {
        public AppSession Session;

        /// <summary>
        /// One client serves every window; GetStringAsync throws on a non-success status such as
        /// 404, which Read turns into a logged null.
        /// </summary>
        private static readonly HttpClient Http = new HttpClient();
        private static readonly HtmlParser Parser = new HtmlParser();
        private static readonly Random Rnd = new Random();
        private readonly DataGridView Grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true };
        private readonly UILabel Status = new UILabel { Dock = DockStyle.Bottom };

        public FrmAutoRo(Account account, dynamic frmMenu)
        {
            Session = new AppSession(account.Code, account.Code, new AppSettings());
            var keyword = new UITextBox { Name = "Keyword", Dock = DockStyle.Fill };
            // Start reads SearchKeyword for every listing request, so typing takes effect from the
            // next page fetched.
            keyword.TextChanged += (s, e) => Session.SearchKeyword = keyword.Text;
            var options = new UISymbolButton { Text = CT.Current.Options, Dock = DockStyle.Right };
            options.Click += (s, e) => new FrmAutoRoSetting(Session).ShowDialog();
            var top = new Panel { Dock = DockStyle.Top, Height = 28 };
            top.Controls.AddRange(new Control[] { keyword, options });
            Controls.AddRange(new Control[] { Grid, top, Status });
            // Closing the window stops the loop at its next IsProcessing check, which comes before
            // each target or after a round's SetData.
            Disposed += (s, e) => Session.IsProcessing = false;
            ShowData();
        }

        /// <summary>
        /// A call while a run is going returns at once. Each round gathers targets from listing
        /// pages, visits each target's page and the seller API, hands the updated results and logs
        /// to the session in one SetData call, then waits for the next round.
        /// </summary>
        public async void Start()
        {
            if (Session.IsProcessing) return;
            Session.IsProcessing = true;
            var site = Environment.GetEnvironmentVariable("OLX_URL") ?? "https://www.olx.ro";
            while (Session.IsProcessing)
            {
                var cfg = Session.Cfg;
                // Entries split at commas or line breaks and empty ones are dropped, so an empty
                // setting blocks nothing; a card is skipped when its URL contains any entry.
                var blocked = cfg.FilterUrls.Split(new[] { ',', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                var prefixes = cfg.FilterPhoneInitial.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                var results = Session.Results.ToList();
                var logs = Session.Logs.ToList();
                Session.Page = 1;
                // Targets and seen card ids are kept per round, so a card listed on two pages of
                // one round is visited once.
                Session.Targets.Clear();
                Session.ListIds.Clear();
                while (true)
                {
                    var html = await Read($"{site}/oferte/q-{Uri.EscapeDataString(Session.SearchKeyword)}/?page={Session.Page}", logs);
                    // A failed listing page ends paging, but targets already gathered are still
                    // visited.
                    if (html == null) break;
                    var taken = 0;
                    foreach (var card in Parser.ParseDocument(html).QuerySelectorAll("[data-cy=l-card]"))
                    {
                        var url = new Uri(new Uri(site), card.QuerySelector("a").GetAttribute("href")).ToString();
                        // This is continue, not break, so cards after the limit is reached are
                        // only skipped.
                        if (Session.Targets.Count >= Session.TargetLimit || Session.ListIds.Contains(card.Id) || blocked.Any(url.Contains)) continue;
                        Session.ListIds.Add(card.Id);
                        Session.Targets.Add(new LeadTarget { Id = card.Id, Url = url });
                        taken++;
                    }
                    // Paging stops when a page adds no new target or the limit is reached; for
                    // example, a page whose cards are all blocked ends paging even if later pages
                    // hold more.
                    if (taken == 0 || Session.Targets.Count >= Session.TargetLimit) break;
                    Session.Page++;
                    await Wait(cfg.IntervalNextPageMin, cfg.IntervalNextPageMax);
                }
                // IsProcessing is checked before each target, so Stop ends the visits early; the
                // partial results are still stored below.
                foreach (var target in Session.Targets.TakeWhile(t => Session.IsProcessing))
                {
                    await Wait(cfg.IntervalDetailMin, cfg.IntervalDetailMax);
                    var html = await Read(target.Url, logs);
                    if (html == null) continue;
                    var page = Parser.ParseDocument(html);
                    var phone = FormatPhone(page.QuerySelector("a[href^='tel:']")?.TextContent ?? "", cfg.PhoneFormat);
                    // No phone is ignored only when IsSaveOnlyHasPhone is set; a phone is ignored
                    // when prefixes are given and none starts it. Prefixes are compared with the
                    // formatted phone, so +40 matches +40 721 234 567 in International but not
                    // tel:+40-721-234-567 in RFC3966.
                    if (phone == "" ? cfg.IsSaveOnlyHasPhone : prefixes.Length > 0 && !prefixes.Any(phone.StartsWith))
                    {
                        Session.JmlIgnored++;
                        continue;
                    }
                    // A failed seller lookup, such as an unknown id, skips the target without
                    // counting it as ignored; only the log shows it.
                    var json = await Read($"{site}/api/v1/users/{page.QuerySelector("[data-user-id]")?.GetAttribute("data-user-id")}/", logs);
                    if (json == null) continue;
                    var lead = new Lead { Id = target.Id, Url = target.Url, Title = page.QuerySelector("h1")?.TextContent, SellerName = JsonConvert.DeserializeObject<OlxUser>(json).data.name, Phone = phone };
                    // Offers are matched by Id across all stored results, so an offer met again in
                    // a later round replaces its entry and counts as an update.
                    var index = results.FindIndex(r => r.Id == lead.Id);
                    if (index >= 0)
                    {
                        results[index] = lead;
                        Session.JmlUpdate++;
                    }
                    else
                    {
                        results.Add(lead);
                        Session.JmlInsert++;
                    }
                }
                // Results are stored even when the run is stopped mid-round, so leads already read
                // are kept.
                Session.SetData(results, logs);
                if (!Session.IsProcessing) break;
                ShowData();
                await Wait(cfg.IntervalListMin, cfg.IntervalListMax);
            }
        }

        public void ResetCount()
        {
            Session.JmlInsert = Session.JmlUpdate = Session.JmlIgnored = 0;
            ShowData();
        }

        private void ShowData()
        {
            Grid.DataSource = Session.Results.ToList();
            Status.Text = $"Insert: {Session.JmlInsert}   Update: {Session.JmlUpdate}   Ignored: {Session.JmlIgnored}   {Session.LastProcess}";
        }

        // A page that fails to load is logged and read as null.
        private async Task<string> Read(string url, List<Log> logs)
        {
            try
            {
                return await Http.GetStringAsync(url);
            }
            catch (Exception ex)
            {
                Session.LastProcess = $"{url}: {ex.Message}";
                logs.Add(new Log { Time = DateTime.Now, Message = Session.LastProcess });
                return null;
            }
        }

        private static Task Wait(int min, int max)
        {
            // Waits a whole number of seconds from the range, both ends included; when min exceeds
            // max the range becomes max to max, so min 2 and max 0 give Next(0, 1), which is
            // always 0 seconds.
            return Task.Delay(1000 * Rnd.Next(Math.Min(min, max), max + 1));
        }

        // Original, or a format libphonenumber does not know, keeps the phone as read.
        private static string FormatPhone(string phone, string format)
        {
            // Original is not a PhoneNumberFormat member, so TryParse fails and the phone stays as
            // read.
            if (phone == "" || !Enum.TryParse(format, true, out PhoneNumberFormat numberFormat)) return phone;
            var util = PhoneNumberUtil.GetInstance();
            return util.Format(util.Parse(phone, "RO"), numberFormat);
        }
    }
}
