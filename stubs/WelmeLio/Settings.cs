// Stand-in for the settings blocks of the maker's application framework (WelmeLio.Core.Settings):
// a tree of named values kept in an XML file.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace WelmeLio.Core.Settings
{
    /// <summary>A named block: a value and child blocks in the order they were added.</summary>
    public class Setting
    {
        public Setting(string name) { Name = name; }

        public string Name { get; }
        public object Value { get; set; }
        public List<KeyValuePair<string, Setting>> Children { get; } = new List<KeyValuePair<string, Setting>>();

        /// <summary>Finds or creates the block at a path such as "A\\B".</summary>
        public Setting AddPath(string path)
        {
            var current = this;
            foreach (var name in path.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var child = current.Children.FirstOrDefault(c => string.Equals(c.Key, name, StringComparison.OrdinalIgnoreCase)).Value;
                if (child == null)
                {
                    child = new Setting(name);
                    current.Children.Add(new KeyValuePair<string, Setting>(name, child));
                }
                current = child;
            }
            return current;
        }

        public object this[string path]
        {
            get { return AddPath(path).Value; }
            set { AddPath(path).Value = value; }
        }

        /// <summary>The stored value converted to T, or the default when none is stored or it does not convert.</summary>
        public T GetValue<T>(string path, T defaultValue)
        {
            var value = AddPath(path).Value;
            if (value == null) return defaultValue;
            if (value is T typed) return typed;
            try
            {
                return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(Convert.ToString(value, CultureInfo.InvariantCulture));
            }
            catch (Exception) { return defaultValue; }
        }
    }

    /// <summary>The root block of one settings file; read when made, written by Save.</summary>
    public class SettingStore : Setting
    {
        private readonly string fileName;

        public SettingStore(string fileName) : base(string.Empty)
        {
            this.fileName = fileName;
            if (File.Exists(fileName))
            {
                Read(this, XDocument.Load(fileName).Root);
            }
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(fileName));
            new XDocument(Write(this, "Settings")).Save(fileName);
        }

        private static void Read(Setting target, XElement element)
        {
            var value = element.Attribute("value");
            if (value != null) target.Value = value.Value;
            foreach (var child in element.Elements("Setting"))
            {
                Read(target.AddPath((string)child.Attribute("name")), child);
            }
        }

        private static XElement Write(Setting source, string elementName)
        {
            var element = new XElement(elementName);
            if (elementName == "Setting") element.SetAttributeValue("name", source.Name);
            if (source.Value != null)
            {
                var converter = TypeDescriptor.GetConverter(source.Value.GetType());
                element.SetAttributeValue("value", converter.ConvertToInvariantString(source.Value));
            }
            foreach (var child in source.Children)
            {
                element.Add(Write(child.Value, "Setting"));
            }
            return element;
        }
    }
}
