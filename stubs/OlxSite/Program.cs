/*
 * Stand-in for the OLX web site, on HttpListener: serves from a data file of offers and sellers
 * the listing pages of a keyword, each offer's page and the users API, and 404 for anything else.
 * Usage: OlxSite.exe <prefix> <offers.json>
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace OlxSite
{
    public class Offer
    {
        public string Id, Url, Title, Phone;
        public int Seller;
    }

    public class SiteData
    {
        public List<Offer> Offers;
        public Dictionary<int, string> Sellers;
    }

    public static class Program
    {
        /// <summary>
        /// Two offers to a page, far fewer than the real site lists, so a small data file spans
        /// several listing pages.
        /// </summary>
        private const int PerPage = 2;

        public static void Main(string[] args)
        {
            var data = JsonConvert.DeserializeObject<SiteData>(File.ReadAllText(args[1]));
            var listener = new HttpListener();
            listener.Prefixes.Add(args[0]);
            listener.Start();
            Console.WriteLine(args[0]);
            while (true)
            {
                var context = listener.GetContext();
                var body = Answer(data, context.Request.Url.AbsolutePath, context.Request.QueryString["page"] ?? "1");
                var bytes = Encoding.UTF8.GetBytes(body ?? "");
                context.Response.StatusCode = body == null ? 404 : 200;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private static string Answer(SiteData data, string path, string page)
        {
            var offer = data.Offers.FirstOrDefault(o => o.Url == path);
            if (offer != null)
            {
                var phone = offer.Phone == "" ? "" : $"<a href=\"tel:{offer.Phone}\">{offer.Phone}</a>";
                return $"<h1>{offer.Title}</h1>{phone}<div data-user-id=\"{offer.Seller}\"></div>";
            }
            if (path.StartsWith("/oferte/q-"))
            {
                var keyword = Uri.UnescapeDataString(path.Substring(10).TrimEnd('/'));
                var cards = data.Offers.Where(o => o.Title.IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0)
                    .Skip((int.Parse(page) - 1) * PerPage).Take(PerPage)
                    .Select(o => $"<div data-cy=\"l-card\" id=\"{o.Id}\"><a href=\"{o.Url}\">{o.Title}</a></div>");
                return string.Concat(cards);
            }
            if (path.StartsWith("/api/v1/users/") && int.TryParse(path.Substring(14).TrimEnd('/'), out var id) && data.Sellers.ContainsKey(id))
            {
                return JsonConvert.SerializeObject(new { data = new { id, name = data.Sellers[id] } });
            }
            return null;
        }
    }
}
