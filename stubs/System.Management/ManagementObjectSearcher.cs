// Stand-in for Windows' WMI (System.Management), which these machines lack. It holds only the
// members COMInfo calls and answers "Select * From <Class>" from the file <Class>.txt in the
// folder named by the environment variable WMI_STUB_DIR, or else the running program's folder:
// one object per non-empty line, its properties as Name=Value pairs separated by tabs. Lines
// starting with '#' are comments.
using System.Collections.Generic;
using System.IO;

namespace System.Management
{
    public class ManagementObjectSearcher : IDisposable
    {
        private readonly string className;

        public ManagementObjectSearcher(string query)
        {
            string[] words = query.Split(' ');
            className = words[words.Length - 1];
        }

        public IEnumerable<ManagementBaseObject> Get()
        {
            string dir = Environment.GetEnvironmentVariable("WMI_STUB_DIR") ?? AppContext.BaseDirectory;
            string path = Path.Combine(dir, className + ".txt");
            List<ManagementBaseObject> objects = new List<ManagementBaseObject>();
            if (!File.Exists(path))
            {
                return objects;
            }
            foreach (string line in File.ReadAllLines(path))
            {
                if (line.Trim().Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                ManagementBaseObject obj = new ManagementBaseObject();
                foreach (string pair in line.Split('\t'))
                {
                    int eq = pair.IndexOf('=');
                    if (eq > 0)
                    {
                        obj.Properties.Values[pair.Substring(0, eq)] = pair.Substring(eq + 1);
                    }
                }
                objects.Add(obj);
            }
            return objects;
        }

        public void Dispose()
        {
        }
    }

    public class ManagementBaseObject
    {
        public PropertyDataCollection Properties { get; } = new PropertyDataCollection();
    }

    public class PropertyDataCollection
    {
        internal Dictionary<string, string> Values = new Dictionary<string, string>();

        /// <summary>
        /// A property the object lacks has Value null.
        /// </summary>
        public PropertyData this[string name]
        {
            get
            {
                string value;
                return new PropertyData(Values.TryGetValue(name, out value) ? value : null);
            }
        }
    }

    public class PropertyData
    {
        public PropertyData(object value)
        {
            Value = value;
        }

        public object Value { get; }
    }
}
