// Stand-in for the host's WMI (System.Management), which Mono does not have: it is built in place
// of the framework's assembly on this machine. It knows one class, Win32_LogicalDisk. This machine
// has no removable drives, so each folder named in the environment variable
// STUB_WMI_REMOVABLE_DISKS, separated by ';', is a removable disk (DriveType 2) whose Name is that
// folder. A query is "SELECT ... FROM class", optionally with a WHERE clause of
// "Property = 'value'" and "Property != 'value'" tests joined by AND.
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ObjectQuery
    {
        public ObjectQuery(string queryString)
        {
            QueryString = queryString;
        }

        public string QueryString { get; private set; }
    }

    public class ManagementObject
    {
        private readonly Dictionary<string, object> properties;

        internal ManagementObject(Dictionary<string, object> properties)
        {
            this.properties = properties;
        }

        public object this[string propertyName]
        {
            get { return properties[propertyName]; }
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            this.objects = objects;
        }

        public IEnumerator GetEnumerator()
        {
            return objects.GetEnumerator();
        }
    }

    public class ManagementObjectSearcher
    {
        private readonly ObjectQuery query;

        public ManagementObjectSearcher(ObjectQuery query)
        {
            this.query = query;
        }

        public ManagementObjectCollection Get()
        {
            Match select = Regex.Match(query.QueryString, @"^\s*SELECT\s+.+?\s+FROM\s+(\w+)(?:\s+WHERE\s+(.+?))?\s*$", RegexOptions.IgnoreCase);
            if (!select.Success)
            {
                throw new NotSupportedException("Query not supported: " + query.QueryString);
            }

            List<ManagementObject> found = new List<ManagementObject>();
            if (string.Equals(select.Groups[1].Value, "Win32_LogicalDisk", StringComparison.OrdinalIgnoreCase))
            {
                string folders = Environment.GetEnvironmentVariable("STUB_WMI_REMOVABLE_DISKS") ?? string.Empty;
                foreach (string folder in folders.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    Dictionary<string, object> disk = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                    disk["Name"] = folder;
                    disk["DriveType"] = 2u;
                    if (Matches(disk, select.Groups[2].Value))
                    {
                        found.Add(new ManagementObject(disk));
                    }
                }
            }
            return new ManagementObjectCollection(found);
        }

        private static bool Matches(Dictionary<string, object> properties, string where)
        {
            if (where.Length == 0)
            {
                return true;
            }
            foreach (string test in Regex.Split(where, @"\s+AND\s+", RegexOptions.IgnoreCase))
            {
                Match condition = Regex.Match(test, @"^\s*(\w+)\s*(!=|=)\s*'([^']*)'\s*$");
                if (!condition.Success)
                {
                    throw new NotSupportedException("Condition not supported: " + test);
                }
                bool equal = string.Equals(Convert.ToString(properties[condition.Groups[1].Value]), condition.Groups[3].Value, StringComparison.OrdinalIgnoreCase);
                if (equal != (condition.Groups[2].Value == "="))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
