/*
 * Watches WMI for newly created Windows logon sessions and raises LogonCreated with details of
 * each one. Start builds an event query that WMI polls at the given interval and hooks
 * EventArrived to it. For each event, EventArrived reads the new Win32_LogonSession instance and
 * converts its start time. It then finds the user name by querying Win32_LoggedOnUser and matching
 * on the logon ID. No event is raised until Start has been called and the query has started.
 */
using System;
using System.Management;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Bentley.Connect.Client
{
    public class LogonSessionWatcher
    {
        /// <summary>
        /// Carries the values read from the new session; Name stays null when no Win32_LoggedOnUser
        /// entry matches the session's logon ID.
        /// </summary>
        public class LogonEventArgs : EventArgs
        {
            public string AuthenticationPackage;
            public string LogonID;
            public LogonEventType LogonType;
            public string Name;
            public string StartTime;
        }

        #region *** Constructor ***

        /// <summary>
        /// An instance of LogonSessionWatcher should be introduced before Start() method is called.
        /// </summary>
        public LogonSessionWatcher()
        {
        }
        #endregion

        #region *** Events ***

        public delegate void LogonCreatedEventHandler(object sender, LogonEventArgs e);

        /// <summary>
        /// Raised once for each logon-session creation event the watcher delivers.
        /// </summary>
        public event LogonCreatedEventHandler LogonCreated;

        #endregion

        #region *** Private fields and methods ***

        /// <summary>
        /// Set by Start; it stays null if Start has not run or failed before the assignment.
        /// </summary>
        ManagementEventWatcher m_watcher;

        /// <summary>
        /// Starts watching for new logon sessions. Errors are shown in a message box.
        /// </summary>
        /// <param name="pollingInterval">Polling interval in seconds.</param>
        public void Start(int pollingInterval)
        {
            try
            {
                // WITHIN makes WMI check for new instances every pollingInterval seconds, e.g. 5
                // gives "WITHIN 5"; ISA limits events to Win32_LogonSession instances.
                String ql = "SELECT *  FROM __InstanceCreationEvent WITHIN " + pollingInterval + " WHERE TargetInstance ISA 'Win32_LogonSession'";

                EventQuery q = new EventQuery(ql);
                m_watcher = new ManagementEventWatcher(q);

                m_watcher.EventArrived += new EventArrivedEventHandler(EventArrived);

                // Any failure while building or starting the query lands in the catch, where it is
                // only shown, so Start always returns normally.
                m_watcher.Start();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        private void EventArrived(object sender, EventArrivedEventArgs e)
        {
            // TargetInstance is the newly created Win32_LogonSession object embedded in the
            // creation event.
            PropertyData pdA = e.NewEvent.Properties["TargetInstance"];
            ManagementBaseObject packageInstance = (ManagementBaseObject)pdA.Value;
            LogonEventArgs logonEventArgs = new LogonEventArgs();
            logonEventArgs.AuthenticationPackage = (String)packageInstance["AuthenticationPackage"];
            logonEventArgs.LogonID = (String)packageInstance["LogonID"];
            // Convert.ToInt32 accepts whatever boxed integer type WMI returns, and the cast maps
            // the number onto LogonEventType by value; numbers outside the declared members still
            // cast without error.
            logonEventArgs.LogonType = (LogonEventType)Convert.ToInt32(packageInstance["LogonType"]);
            logonEventArgs.StartTime = ConvertFileTime((String)packageInstance["StartTime"]);

            // The table is rebuilt on every event, so it reflects the users logged on when this
            // event is handled.
            var hashTable = GetLoggedOnUsersTable();

            if (hashTable.ContainsKey(logonEventArgs.LogonID))
                logonEventArgs.Name = (String)hashTable[logonEventArgs.LogonID];

            // The null check skips raising when no handler is subscribed.
            if (LogonCreated != null)
                LogonCreated(this, logonEventArgs);
        }

        private static System.Collections.Hashtable GetLoggedOnUsersTable()
        {
            // Each Win32_LoggedOnUser row links an account (Antecedent) to a session (Dependent),
            // both given as WMI object path strings.
            string query = "Select * From Win32_LoggedOnUser";
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(query);

            System.Collections.Hashtable hashTable = new System.Collections.Hashtable();

            foreach (ManagementObject mo in searcher.Get())
            {
                string userName = GetUser((String)mo["Antecedent"]);
                string logonID = GetLogonID((String)mo["Dependent"]);
                // The indexer overwrites a duplicate key, so when two entries map to the same logon
                // ID, or two empty IDs come from unmatched text, the last one is kept.
                hashTable[logonID] = userName;
            }

            return hashTable;
        }

        private static String GetLogonID(String propertyText)
        {
            // Takes the digits of LogonId="..." from the Dependent path, e.g. a path ending
            // LogonId="999" gives "999"; a path with no match yields the empty string.
            String pattern = "LogonId=\"(?<id>\\d+)\"";

            Match match = Regex.Match(propertyText, pattern);

            if (match.Success)
                return match.Groups["id"].Value;

            return String.Empty;
        }

        private static String GetUser(string propertyText)
        {
            // Domain and name take any characters up to the closing quote.
            string pattern = "Domain=\"(?<domain>[^\"]+)\"|Name=\"(?<name>[^\"]+)\"";

            string domain = string.Empty;
            string name = string.Empty;

            string type;
            // Each match is either the Domain or the Name alternative; Groups[0] is the whole
            // matched text, so its prefix tells which one matched, and a later match of the same
            // kind overwrites the earlier one.
            foreach (Match unit in Regex.Matches(propertyText, pattern))
            {
                type = unit.Groups[0].Value;

                if (type.StartsWith("Domain"))
                    domain = unit.Groups["domain"].Value;
                else
                    name = unit.Groups["name"].Value;
            }

            // Example: Domain="CORP" and Name="jdoe" give CORP\jdoe; with no domain found, only
            // the name is returned, or the empty string if neither matched.
            if (domain.Length == 0)
                return name;

            return domain + @"\" + name;
        }

        /// <summary>
        /// Converts a WMI date such as 20080111083209.0000000-300 to a local date and time string.
        /// </summary>
        private String ConvertFileTime(String time)
        {
            if(time != null)
            {
                // Drops the fractional seconds and UTC offset, e.g. 20080111083209.0000000-300
                // becomes 20080111083209; a string with no '.' makes IndexOf return -1 and
                // Substring throw.
                time = time.Substring(0, time.IndexOf("."));
                // A null format provider means the current culture, and ToString formats the
                // result with that culture's default date and time pattern.
                return DateTime.ParseExact(time, "yyyyMMddHHmmss", null).ToString();
            }

            return String.Empty;

        }
        #endregion

        #region *** Public definitions ***

        /// <summary>
        /// EventArrived's cast maps WMI's raw LogonType number onto these members purely by numeric
        /// value.
        /// </summary>
        public enum LogonEventType
        {
            System = 0,
            Interactive = 1,
            Network = 2,
            Batch = 3,
            Service = 4,
            Proxy = 5,
            Unlock = 6,
            NetworkClearText = 7,
            NewCredentials = 8,
            RemoteInteractive = 9,
            CachedInteractive = 10,
            CachedRemoteInteractive = 11,
            CachedUnlock = 12,

        }

        #endregion
    }
}
