/*
 * Keeps INI-style settings in memory as a two-level map from section name to key to value, tied to
 * the path given to the constructor. Load reads that file and adds its entries through SetValue.
 * It never clears first, so a second Load merges into what is already there. Save overwrites the
 * file with every section. GetValue and GetValueOrDefault return an empty string for anything
 * absent, so a stored empty value reads the same as a missing one.
 */
namespace App.Ini {
    using System.Runtime.CompilerServices;
    using System;
    using System.IO;
    using System.Collections.Generic;
    using Resources2;

    public partial class IniFile {
        private string fileName;
        /// <summary>
        /// Outer key is the section name and inner key is the item name; both use the default
        /// string comparer, so lookups are case-sensitive.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> sections;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IniFile(string filename) {
            this.fileName = filename;
            this.sections = new Dictionary<string, Dictionary<string, string>>();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Load() {
            StreamReader streamReader;
            // Any failure to open the file, such as a missing file or denied access, returns
            // quietly and leaves the current entries unchanged.
            try {
                streamReader = new StreamReader(this.fileName);
            }
            catch (Exception) {
                return;
            }
            try {
                // An empty section means no header has been seen yet, so key lines before the
                // first header are dropped below.
                string section = "";
                while (!streamReader.EndOfStream) {
                    string text = streamReader.ReadLine();
                    // Skips blank lines and anything shorter than three characters, such as "a="
                    // or "[]".
                    if (text.Length < 3) {
                        continue;
                    }
                    if (text[0] == '[') {
                        int closeIndex = text.IndexOf(']');
                        if (closeIndex == -1) {
                            continue;
                        }
                        // For "[Main] x", closeIndex is 5 and the section is "Main"; text after
                        // ']' is ignored. "[]x" yields an empty section, so the pairs after it are
                        // skipped until the next valid header.
                        section = text.Substring(1, closeIndex - 1);
                    } else {
                        // Splits at the first '=' and trims nothing: "a = b=c" gives key "a " and
                        // value " b=c".
                        int equalsIndex = text.IndexOf('=');
                        if (equalsIndex == -1) {
                            continue;
                        }
                        if (section == "") {
                            continue;
                        }
                        string key = text.Substring(0, equalsIndex);
                        string value = text.Substring(equalsIndex + 1);
                        // SetValue overwrites, so a key repeated within a section keeps its last
                        // value.
                        this.SetValue(section, key, value);
                    }
                }
            }
            finally {
                streamReader.Close();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Save() {
            // Passing false truncates or creates the file; unlike Load, an open failure here
            // throws to the caller.
            StreamWriter streamWriter = new StreamWriter(this.fileName, false);
            try {
                foreach (KeyValuePair<string, Dictionary<string, string>> item in this.sections) {
                    // Each section is written as a header line formatted with its name, then one
                    // formatted line per key and value, then a blank line.
                    streamWriter.WriteLine(PayloadLoader.DecodePayloadText(22916), item.Key);
                    foreach (KeyValuePair<string, string> keyValuePair in item.Value) {
                        streamWriter.WriteLine(PayloadLoader.DecodePayloadText(22930), keyValuePair.Key, keyValuePair.Value);
                    }
                    streamWriter.WriteLine();
                }
            }
            finally {
                streamWriter.Close();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetValueOrDefault(string section, string item, string defaultValue) {
            string text = this.GetValue(section, item);
            // A stored empty value is replaced by the default too.
            if (text == "") {
                text = defaultValue;
            }
            return text;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetValue(string section, string item) {
            if (!this.sections.ContainsKey(section)) {
                return "";
            }
            if (!this.sections[section].ContainsKey(item)) {
                return "";
            }
            return this.sections[section][item];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetValue(string section, string item, string value) {
            // Creates the section on first use, so callers never add sections separately.
            if (!this.sections.ContainsKey(section)) {
                this.sections[section] = new Dictionary<string, string>();
            }
            this.sections[section][item] = value;
        }
    }
}
