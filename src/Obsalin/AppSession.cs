/*
 * Keeps one application's run state in mutable properties that callers read and write directly.
 * The constructor gives every field a starting value, so lists are never null on a fresh session
 * and counters begin at zero. SetData later swaps in whole result and log lists and stamps the
 * time of change.
 */
using System;
using System.Collections.Generic;
using Obsalin.Entities;

namespace Obsalin
{
    // Class untuk menyimpan state per-aplikasi
    public class AppSession
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public string LastProcess { get; set; }
        public string SearchKeyword { get; set; }
        public string Category { get; set; }
        public int TargetLimit { get; set; }
        public bool IsDebug { get; set; }
        public bool IsLoadImage { get; set; }
        public int Page { get; set; }
        public int ScrollKe { get; set; }
        public bool IsProcessing { get; set; }
        public bool IsStopScroll { get; set; }
        public AppSettings Cfg { get; set; }

        // Data koleksi per-app
        public List<LeadTarget> Targets { get; set; }
        public List<Lead> Results { get; set; }
        public List<Log> Logs { get; set; }
        public List<string> ListIds { get; set; }
        public List<string> ListIdsStr { get; set; }

        // Counters
        public int JmlInsert { get; set; }
        public int JmlUpdate { get; set; }
        public int JmlIgnored { get; set; }
        public DateTime LastUpdate { get; set; }

        public AppSession(string code, string name, AppSettings cfg)
        {
            Code = code;
            Name = name;
            LastProcess = "";
            SearchKeyword = "";
            Category = "";
            // A fresh session aims for 10 targets until a caller sets another limit.
            TargetLimit = 10;
            IsDebug = false;
            IsLoadImage = false;
            // Paging and scrolling both start at 1, not 0.
            Page = 1;
            ScrollKe = 1;
            IsProcessing = false;
            IsStopScroll = false;
            Cfg = cfg;
            Targets = new List<LeadTarget>();
            Results = new List<Lead>();
            Logs = new List<Log>();
            ListIds = new List<string>();
            ListIdsStr = new List<string>();
            JmlInsert = 0;
            JmlUpdate = 0;
            JmlIgnored = 0;
            // Stamped in UTC, the same clock SetData uses.
            LastUpdate = DateTime.UtcNow;
        }

        /// <summary>
        /// Replaces the list references rather than copying items, so the session then shares the
        /// caller's lists, while counters and ids stay as they were.
        /// </summary>
        public void SetData(List<Lead> results, List<Log> logs)
        {
            Results = results;
            Logs = logs;
            LastUpdate = DateTime.UtcNow;
        }
    }
}
