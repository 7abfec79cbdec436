using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;

namespace AlleTia.Commons
{
    /// <summary>
    /// The texts the backup processes show, by key, from the embedded file Texts.json; {0}, {1}…
    /// take the arguments.
    /// </summary>
    public static class TextProvider
    {
        private static readonly Dictionary<string, string> texts = Load();

        private static Dictionary<string, string> Load()
        {
            using (var reader = new StreamReader(typeof(TextProvider).Assembly.GetManifestResourceStream("AlleTia.Commons.Texts.json")))
                return JsonConvert.DeserializeObject<Dictionary<string, string>>(reader.ReadToEnd());
        }

        public static string Get(string key, params object[] args) => string.Format(texts[key], args);
    }
}
