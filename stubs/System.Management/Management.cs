// Replacement for WMI (System.Management), written from this project's callers: Mono has no WMI, so
// "SELECT * FROM Win32_Printer" is answered from this machine's installed printers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Text.RegularExpressions;

namespace System.Management
{
    public partial class ManagementScope
    {
        /// <summary>Only the local namespace (e.g. \\root\\cimv2) exists here.</summary>
        public ManagementScope(string path)
        {
        }

        /// <summary>There is nothing to connect to: the local machine is always reachable.</summary>
        public void Connect()
        {
        }
    }

    public partial class ManagementObject
    {
        private readonly string ClassName;
        private readonly Dictionary<string, object> Properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        internal ManagementObject(string className, IDictionary<string, object> properties)
        {
            ClassName = className;
            foreach (KeyValuePair<string, object> lvProperty in properties)
            {
                Properties[lvProperty.Key] = lvProperty.Value;
            }
        }

        public object this[string propertyName]
        {
            get { return GetPropertyValue(propertyName); }
        }

        public object GetPropertyValue(string propertyName)
        {
            object lvValue;
            if (!Properties.TryGetValue(propertyName, out lvValue))
            {
                // Here a missing property throws KeyNotFoundException, but System.Management
                // throws ManagementException (not found), so code that catches ManagementException
                // does not see it.
                throw new KeyNotFoundException("Not found: " + ClassName + "." + propertyName);
            }
            return lvValue;
        }
    }

    public partial class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> Items;

        internal ManagementObjectCollection(List<ManagementObject> items)
        {
            Items = items;
        }

        public IEnumerator GetEnumerator()
        {
            return Items.GetEnumerator();
        }
    }

    public partial class ManagementObjectSearcher
    {
        private readonly string Query;

        public ManagementObjectSearcher(string queryString)
        {
            Query = queryString;
        }

        /// <summary>Runs "SELECT * FROM class": Win32_Printer gives one object per installed printer (Name, Default); other classes none.</summary>
        public ManagementObjectCollection Get()
        {
            List<ManagementObject> lvItems = new List<ManagementObject>();
            Match lvMatch = Regex.Match(Query ?? "", @"^\s*SELECT\s+\*\s+FROM\s+(\w+)\s*$", RegexOptions.IgnoreCase);
            if (!lvMatch.Success)
            {
                // Here a query that does not match throws ArgumentException, but System.Management
                // throws ManagementException (invalid query) from Get.
                throw new ArgumentException("Invalid query: " + Query);
            }
            if (string.Equals(lvMatch.Groups[1].Value, "Win32_Printer", StringComparison.OrdinalIgnoreCase))
            {
                string lvDefault = new PrinterSettings().PrinterName;
                foreach (string lvPrinter in PrinterSettings.InstalledPrinters)
                {
                    lvItems.Add(new ManagementObject("Win32_Printer", new Dictionary<string, object>
                    {
                        { "Name", lvPrinter },
                        { "Default", lvPrinter == lvDefault },
                    }));
                }
            }
            return new ManagementObjectCollection(lvItems);
        }
    }
}
