using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using Microsoft.Win32;

namespace ProppFrexx
{
	// A settings store of named sections holding named entries; read whole at the start, written back after each change
	// (or once at EndSave when the changes are bracketed by BeginSave/EndSave).
	public abstract class Profile
	{
		protected readonly Dictionary<string, Dictionary<string, string>> sections = new Dictionary<string, Dictionary<string, string>>();
		/// <summary>
		/// Nesting depth of BeginSave calls; while it is above zero, changes are kept in memory and
		/// Save is held back.
		/// </summary>
		private int saveLevel;

		public string Name { get; protected set; }

		public T GetValue<T>(string section, string entry, T defaultValue)
		{
			Dictionary<string, string> s;
			string v;
			if (!sections.TryGetValue(section, out s) || !s.TryGetValue(entry, out v))
				return defaultValue;
			// Enums are parsed by name or number and all other types with the invariant culture.
			// Any value that fails to parse returns defaultValue instead of throwing.
			try { return typeof(T).IsEnum ? (T)Enum.Parse(typeof(T), v) : (T)Convert.ChangeType(v, typeof(T), CultureInfo.InvariantCulture); }
			catch { return defaultValue; }
		}

		public void SetValue(string section, string entry, object value)
		{
			Dictionary<string, string> s;
			if (!sections.TryGetValue(section, out s))
			{
				// Removing from a section that does not exist is a no-op, so no empty section is
				// created and nothing is saved.
				if (value == null)
					return;
				sections[section] = s = new Dictionary<string, string>();
			}
			if (value == null)
				s.Remove(entry);
			else
				s[entry] = value is IFormattable f ? f.ToString(value is DateTime ? "o" : null, CultureInfo.InvariantCulture) : value.ToString();
			if (saveLevel == 0)
				Save();
		}

		public bool HasSection(string section) { return sections.ContainsKey(section); }

		public string[] GetSectionNames() { return sections.Keys.ToArray(); }

		public string[] GetEntryNames(string section)
		{
			Dictionary<string, string> s;
			return sections.TryGetValue(section, out s) ? s.Keys.ToArray() : new string[0];
		}

		public void RemoveSection(string section)
		{
			// A save happens only if the section existed.
			if (sections.Remove(section) && saveLevel == 0)
				Save();
		}

		public void BeginSave() { saveLevel++; }

		public void EndSave()
		{
			// An EndSave without a matching BeginSave leaves the level at zero and does not save.
			if (saveLevel > 0 && --saveLevel == 0)
				Save();
		}

		protected abstract void Save();
	}

	// A profile kept in an XML file: <profile><section name=".."><entry name="..">value</entry></section></profile>;
	// one without a file name (no rule-set file chosen yet) is kept in memory only.
	public class ProfileConfig : Profile
	{
		public ProfileConfig(string fileName)
		{
			Name = fileName;
			if (!File.Exists(fileName))
				return;
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.Load(fileName);
				foreach (XmlElement section in doc.DocumentElement.SelectNodes("section"))
				{
					// If a name appears twice, the later section replaces the earlier one, and the
					// last entry of a given name wins.
					Dictionary<string, string> s = sections[section.GetAttribute("name")] = new Dictionary<string, string>();
					foreach (XmlElement entry in section.SelectNodes("entry"))
						s[entry.GetAttribute("name")] = entry.InnerText;
				}
			}
			catch
			{
			}
		}

		protected override void Save()
		{
			// A profile without a file name lives in memory only.
			if (string.IsNullOrEmpty(Name))
				return;
			// The folder is created first, so the first save to a new path does not fail.
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(Name)));
			using (XmlWriter w = XmlWriter.Create(Name, new XmlWriterSettings { Indent = true }))
			{
				w.WriteStartElement("profile");
				foreach (KeyValuePair<string, Dictionary<string, string>> section in sections)
				{
					w.WriteStartElement("section");
					w.WriteAttributeString("name", section.Key);
					foreach (KeyValuePair<string, string> entry in section.Value)
					{
						w.WriteStartElement("entry");
						w.WriteAttributeString("name", entry.Key);
						w.WriteString(entry.Value);
						w.WriteEndElement();
					}
					w.WriteEndElement();
				}
				w.WriteEndElement();
			}
		}
	}

	// A profile kept in the current user's registry, one key per section under Software\<program name>.
	public class ProfileRegistry : Profile
	{
		public ProfileRegistry()
		{
			Name = @"Software\" + Path.GetFileNameWithoutExtension(System.Windows.Forms.Application.ExecutablePath);
			using (RegistryKey root = Registry.CurrentUser.OpenSubKey(Name))
			{
				if (root == null)
					return;
				foreach (string section in root.GetSubKeyNames())
				{
					using (RegistryKey key = root.OpenSubKey(section))
					{
						Dictionary<string, string> s = sections[section] = new Dictionary<string, string>();
						foreach (string entry in key.GetValueNames())
							s[entry] = Convert.ToString(key.GetValue(entry), CultureInfo.InvariantCulture);
					}
				}
			}
		}

		protected override void Save()
		{
			// The whole key tree is deleted and rewritten, so removed sections and entries also
			// disappear from the registry. With false, a missing key is not an error.
			Registry.CurrentUser.DeleteSubKeyTree(Name, false);
			using (RegistryKey root = Registry.CurrentUser.CreateSubKey(Name))
			{
				foreach (KeyValuePair<string, Dictionary<string, string>> section in sections)
				{
					using (RegistryKey key = root.CreateSubKey(section.Key))
					{
						foreach (KeyValuePair<string, string> entry in section.Value)
							key.SetValue(entry.Key, entry.Value);
					}
				}
			}
		}
	}
}

namespace ProppFrexx
{
	// The kind of change a ProfileChangedArgs reports (no profile here raises the events).
	public enum ProfileChangeType
	{
	}
}
