using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace BravaTro
{
	public class Config
	{
		private readonly IDictionary<string, string> _settings;

		public string FilePath { get; private set; }

		public Config()
		{
			_settings = new Dictionary<string, string>();
			// Settings stay empty, so Get returns null for every key.
			FilePath = Guid.NewGuid().ToString();
		}

		public Config(string configPath)
		{
			if (configPath == null)
			{
				throw new ArgumentNullException("configPath");
			}

			if (!File.Exists(configPath))
			{
				throw new Exception(String.Format("Config file is not found at path '{0}'.", configPath));
			}

			_settings = ReadAppSettingsFile(configPath);
			FilePath = configPath;
		}

		/// <summary>
		/// Reads app settings file.
		/// </summary>
		/// <param name="configPath"> Path to app settings file.</param>
		/// <returns> Key-value set. </returns>
		private static IDictionary<string, string> ReadAppSettingsFile(string configPath)
		{
			var dict = new Dictionary<string, string>();

			var settingsFile = new XmlDocument();
			// With no resolver, the loader fetches no external DTDs or entities the file refers
			// to.
			settingsFile.XmlResolver = null;
			settingsFile.Load(configPath);

			XmlElement root = settingsFile.DocumentElement;
			if (root == null) return dict;

			// The path is absolute, so only add elements under a configuration root are read.
			XmlNodeList nodes = root.SelectNodes("/configuration/appSettings/add");
			if(nodes == null) return dict;

			foreach (XmlNode node in nodes)
			{
				XmlAttributeCollection atts = node.Attributes;
				if (atts != null)
				{
					// Each add element needs both key and value attributes, since GetNamedItem
					// returns null for a missing one.
					string key = atts.GetNamedItem("key").InnerText;
					string value = atts.GetNamedItem("value").InnerText;
					// Indexer assignment lets a later duplicate key overwrite an earlier one.
					dict[key] = value;
				}
			}

			return dict;
		}

		/// <summary>
		/// Finds config file path in the two most likely locations:
		/// 1. bravatro.config in the same directory as library;
		/// 2. bravatro.config two directories above it.
		/// If not found there, the same locations are tried relative to the current directory.
		/// </summary>
		/// <param name="libraryDirPath"> Path to the directory where DLL is located.</param>
		/// <returns> Full path to the config file, or null if it is not found. </returns>
		public static string FindFilePath(string libraryDirPath)
		{
			var paths = new[] { @"bravatro.config", @"..\..\bravatro.config" };
			foreach (string path in paths)
			{
				string concatPath = Path.Combine(libraryDirPath, path);
				if (File.Exists(concatPath))
				{
					return Path.GetFullPath(concatPath);
				}
			}

			// Library-relative locations win over working-directory ones.
			foreach (string path in paths)
			{
				string concatPath = Path.Combine(Environment.CurrentDirectory, path);
				if (File.Exists(concatPath))
				{
					return Path.GetFullPath(concatPath);
				}
			}

			return null;
		}

		/// <summary>
		/// Gets setting value by key.
		/// </summary>
		/// <param name="key"> Setting name. </param>
		/// <returns> Setting value. </returns>
		public string Get(string key)
		{
			// A null key throws ArgumentNullException from the dictionary.
			if (_settings.ContainsKey(key))
			{
				return _settings[key];
			}

			return null;
		}

	}
}
