/*
 * Holds the mutable state of one scraping session as plain properties, each reading and writing a
 * private backing field with no checks, locking or change notification. The constructor sets every
 * value to a usable default. SetData swaps in new result and log lists in one call and stamps the
 * time of that swap.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Obsalin
{
    public class AppSession
    {
        /// <summary>
        /// Every backing field is hidden from debugger windows, so each value appears once, under
        /// its public property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string code;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string name;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string lastProcess;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string searchKeyword;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string category;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int targetLimit;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isDebug;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isLoadImage;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int page;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int scrollKe;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isProcessing;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isStopScroll;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private AppSettings cfg;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<LeadTarget> targets;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<Lead> results;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<Log> logs;

        /// <summary>
        /// Like ListIdsStr below, this is a plain list that accepts duplicates; nothing here keeps
        /// its entries unique.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<string> listIds;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<string> listIdsStr;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int jmlInsert;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int jmlUpdate;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int jmlIgnored;

        /// <summary>
        /// Kept in UTC, both here and in SetData, so compare it with other UTC times or convert it
        /// first.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime lastUpdate;

        public string Code
        {
            get => code;
            set => code = value;
        }

        public string Name
        {
            get => name;
            set => name = value;
        }

        public string LastProcess
        {
            get => lastProcess;
            set => lastProcess = value;
        }

        public string SearchKeyword
        {
            get => searchKeyword;
            set => searchKeyword = value;
        }

        public string Category
        {
            get => category;
            set => category = value;
        }

        /// <summary>
        /// The setter has no range check, so zero or negative limits are stored as given.
        /// </summary>
        public int TargetLimit
        {
            get => targetLimit;
            set => targetLimit = value;
        }

        public bool IsDebug
        {
            get => isDebug;
            set => isDebug = value;
        }

        public bool IsLoadImage
        {
            get => isLoadImage;
            set => isLoadImage = value;
        }

        /// <summary>
        /// Paging starts at 1 from the constructor; the setter does not enforce that lower bound
        /// afterwards.
        /// </summary>
        public int Page
        {
            get => page;
            set => page = value;
        }

        public int ScrollKe
        {
            get => scrollKe;
            set => scrollKe = value;
        }

        /// <summary>
        /// The setters of IsProcessing and IsStopScroll take no lock, so reads from another thread
        /// get no ordering guarantee from this class.
        /// </summary>
        public bool IsProcessing
        {
            get => isProcessing;
            set => isProcessing = value;
        }

        public bool IsStopScroll
        {
            get => isStopScroll;
            set => isStopScroll = value;
        }

        /// <summary>
        /// Stored exactly as passed to the constructor, with no null check.
        /// </summary>
        public AppSettings Cfg
        {
            get => cfg;
            set => cfg = value;
        }

        /// <summary>
        /// The setters of Targets and the other list properties accept null, so the empty lists
        /// created in the constructor last only until a caller replaces them.
        /// </summary>
        public List<LeadTarget> Targets
        {
            get => targets;
            set => targets = value;
        }

        public List<Lead> Results
        {
            get => results;
            set => results = value;
        }

        public List<Log> Logs
        {
            get => logs;
            set => logs = value;
        }

        public List<string> ListIds
        {
            get => listIds;
            set => listIds = value;
        }

        public List<string> ListIdsStr
        {
            get => listIdsStr;
            set => listIdsStr = value;
        }

        public int JmlInsert
        {
            get => jmlInsert;
            set => jmlInsert = value;
        }

        public int JmlUpdate
        {
            get => jmlUpdate;
            set => jmlUpdate = value;
        }

        public int JmlIgnored
        {
            get => jmlIgnored;
            set => jmlIgnored = value;
        }

        public DateTime LastUpdate
        {
            get => lastUpdate;
            set => lastUpdate = value;
        }

        /// <summary>
        /// Strings start as empty rather than null, lists start empty, counters start at zero, and
        /// TargetLimit is 10. Readers can use any member without null checks until something
        /// replaces it.
        /// </summary>
        public AppSession(string code, string name, AppSettings cfg)
        {
            Code = code;
            Name = name;
            LastProcess = "";
            SearchKeyword = "";
            Category = "";
            TargetLimit = 10;
            IsDebug = false;
            IsLoadImage = false;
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
            LastUpdate = DateTime.UtcNow;
        }

        /// <summary>
        /// Stores the caller's list references rather than copies, so later changes the caller
        /// makes to those lists show up in the session. Targets, the ID lists and the counters are
        /// left as they are, and LastUpdate moves to the time of this call.
        /// </summary>
        public void SetData(List<Lead> results, List<Log> logs)
        {
            Results = results;
            Logs = logs;
            LastUpdate = DateTime.UtcNow;
        }
    }
}
