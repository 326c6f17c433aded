/*
 * Keeps string key/value pairs in a dictionary and loads or saves them as a text file of "key:=
 * value" lines. The typed Add overloads store ints as decimal text and bools as "1" or "0", which
 * IntValue and BoolValue read back. Load replaces all entries from the file, and Save overwrites
 * the file with them.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace CustomActionLibrary
{
    public class PropertiesFile
    {
        string _filePath;
        Dictionary<string, string> _properties;
        const string NameValueDelimiter = ":= ";

        public Dictionary<string, string> Properties
        {
            get { return _properties; }
        }

        public PropertiesFile(string filePath)
        {
            _filePath = filePath;
            _properties = new Dictionary<string, string>();
        }

        /// <summary>
        /// Throws if the key is already present, because Dictionary.Add rejects duplicates.
        /// </summary>
        public void Add(string key, string value)
        {
            Properties.Add(key, value);
        }

        public void Add(string key, int value)
        {
            Properties.Add(key, value.ToString());
        }

        public void Add(string key, bool value)
        {
            Properties.Add(key, value ? "1" : "0");
        }

        public string StringValue(string propertyName)
        {
            if (!Properties.ContainsKey(propertyName))
                return string.Empty;
            else
                return Properties[propertyName];
        }

        /// <summary>
        /// A missing key gives an empty string, which fails TryParse, so missing and non-numeric
        /// values both return defaultValue.
        /// </summary>
        public int IntValue(string propertyName, int defaultValue)
        {
            string text = StringValue(propertyName);
            int value;
            if (!int.TryParse(text, out value))
                value = defaultValue;
            return value;
        }

        /// <summary>
        /// Only the exact text "1" counts as true; "true", "0" and a missing key all give false.
        /// </summary>
        public bool BoolValue(string propertyName)
        {
            string text = StringValue(propertyName);
            return text == "1";
        }

        public void Load()
        {
            if (!File.Exists(_filePath)) throw new Exception(CoordinatorText.GetText(TextId.UserProperties_FileNotExist));

            // Clearing first drops keys left by an earlier Load or Add; a key repeated in the file
            // makes Add throw partway through the read.
            _properties.Clear();
            using (var file = new StreamReader(_filePath))
            {
                string line;
                while ((line = file.ReadLine()) != null)
                {
                    ParseLine(line);
                }
            }
        }

        public void Save()
        {
            // Opening the path with StreamWriter replaces any existing file. A null value is
            // written as nothing after the delimiter, so it loads back as an empty string.
            using (var file = new StreamWriter(_filePath))
            {
                foreach (var key in _properties.Keys)
                {
                    file.WriteLine(string.Format("{0}{1}{2}", key, NameValueDelimiter, _properties[key]));
                }
            }
        }

        private void ParseLine(string line)
        {
            if (!line.Contains(NameValueDelimiter)) return;
            int equalsIndex = line.IndexOf(NameValueDelimiter);
            if (equalsIndex < 0) return;

            // The key is everything before the first delimiter and the value everything after it,
            // so "a:= b:= c" gives key "a" and value "b:= c".
            string propertyName = line.Substring(0, equalsIndex);
            string propertyValue = line.Substring(equalsIndex + NameValueDelimiter.Length);
            _properties.Add(propertyName, propertyValue);
        }
    }
}
