// Stand-in for the phone's IsolatedStorageSettings: a dictionary kept in a file of the app's
// isolated store, read on first use and written by Save. The file records the value types on its
// first line, then holds the dictionary as DataContractSerializer writes it. Not the phone's code.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;

namespace System.IO.IsolatedStorage
{
    /// <summary>
    /// Only the indexer, Contains and Save are kept here, unlike the phone's class, which also has
    /// Add, Remove, TryGetValue and Clear.
    /// </summary>
    public sealed class IsolatedStorageSettings
    {
        const string FileName = "__ApplicationSettings";

        static IsolatedStorageSettings applicationSettings;

        Dictionary<string, object> values = new Dictionary<string, object>();

        public static IsolatedStorageSettings ApplicationSettings
        {
            get
            {
                if (applicationSettings == null)
                {
                    applicationSettings = new IsolatedStorageSettings();
                    applicationSettings.Read();
                }
                return applicationSettings;
            }
        }

        public object this[string key]
        {
            get { return values[key]; }
            set { values[key] = value; }
        }

        public bool Contains(string key)
        {
            return values.ContainsKey(key);
        }

        void Read()
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (!store.FileExists(FileName))
                    return;
                using (var reader = new StreamReader(store.OpenFile(FileName, FileMode.Open)))
                {
                    var types = reader.ReadLine().Split('\t', StringSplitOptions.RemoveEmptyEntries).Select(t => Type.GetType(t, true));
                    var xml = new MemoryStream(Encoding.UTF8.GetBytes(reader.ReadToEnd()));
                    values = (Dictionary<string, object>)new DataContractSerializer(values.GetType(), types).ReadObject(xml);
                }
            }
        }

        public void Save()
        {
            var types = values.Values.Where(v => v != null).Select(v => v.GetType()).Distinct().ToList();
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            using (var stream = store.CreateFile(FileName))
            {
                var header = Encoding.UTF8.GetBytes(string.Join("\t", types.Select(t => t.AssemblyQualifiedName)) + "\n");
                stream.Write(header, 0, header.Length);
                new DataContractSerializer(values.GetType(), types).WriteObject(stream, values);
            }
        }
    }
}
