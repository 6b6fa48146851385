/*
 * What the automation collects: offers to visit, leads and log lines.
 */
using System;

namespace Obsalin.Entities
{
    public class LeadTarget
    {
        public string Id { get; set; }
        public string Url { get; set; }
    }

    public class Lead
    {
        public string Id { get; set; }
        public string Url { get; set; }
        public string Title { get; set; }
        public string SellerName { get; set; }
        public string Phone { get; set; }
    }

    public class Log
    {
        public DateTime Time { get; set; }
        public string Message { get; set; }
    }
}
