/*
 * Reads and writes application settings as values under a fixed per-user registry key. Each public
 * property builds a default value, then passes it by ref to a GetProperty overload that opens the
 * key and overwrites the default only when the value exists and converts. A missing key, a missing
 * value or a failed conversion leaves the default in place. Setters go through SetProperty
 * overloads, which create the key when needed before writing.
 */
using System;
using Microsoft.Win32;

namespace PlaylistExporter
{
	internal class AppConfig
	{
		static AppConfig()
		{
		}

		internal static void Load()
		{
		}

		private const string c_regPath = @"Software\Welmetia\Playlist Exporter\Configuration";
		private const string c_propPlaylistFolder = "playlistFolder";
		private const string c_propExtensions = "extensions";

		private AppConfig()
		{
		}

		/// <summary>
		/// Only a stored value that converts to exactly 1 gives true, so 2 gives false; a
		/// non-numeric string throws inside the try and the caller's value is kept.
		/// </summary>
		private static void GetProperty(RegistryKey key, string name, ref bool value)
		{
			object regValue = key.GetValue(name);
			if(regValue != null)
			{
				try
				{
					int intVal = System.Convert.ToInt32(regValue);
					value = (intVal == 1);
				}
				catch(Exception)
				{
				}
			}
		}

		private static void GetProperty(string name, ref bool value)
		{
			// OpenSubKey returns null while the key has never been created, for example before any
			// setter has run.
			using(RegistryKey key = Registry.CurrentUser.OpenSubKey(c_regPath))
			{
				if(key != null)
				{
					GetProperty(key, name, ref value);
				}
			}
		}

		private static void GetProperty(RegistryKey key, string name, ref string value)
		{
			object regValue = key.GetValue(name);
			if(regValue != null)
			{
				try
				{
					value = System.Convert.ToString(regValue);
				}
				catch(Exception)
				{
				}
			}
		}

		private static void GetProperty(string name, ref string value)
		{
			using(RegistryKey key = Registry.CurrentUser.OpenSubKey(c_regPath))
			{
				if(key != null)
				{
					GetProperty(key, name, ref value);
				}
			}
		}

		private static void GetProperty(RegistryKey key, string name, ref string[] value)
		{
			object regValue = key.GetValue(name);
			if(regValue != null)
			{
				try
				{
					// The "as" cast yields null for a value that is not a string array, such as a
					// plain string, and that null is what the caller receives.
					value = regValue as string[];
				}
				catch(Exception)
				{
				}
			}
		}

		private static void GetProperty(string name, ref string[] value)
		{
			using(RegistryKey key = Registry.CurrentUser.OpenSubKey(c_regPath))
			{
				if(key != null)
				{
					GetProperty(key, name, ref value);
				}
			}
		}

		private static void GetProperty(RegistryKey key, string name, ref int value)
		{
			object regValue = key.GetValue(name);
			if(regValue != null)
			{
				try
				{
					// ToInt32 also parses numeric strings; a bad format or an overflow leaves the
					// value unchanged.
					value = System.Convert.ToInt32(regValue);
				}
				catch(Exception)
				{
				}
			}
		}

		private static void GetProperty(string name, ref int value)
		{
			using(RegistryKey key = Registry.CurrentUser.OpenSubKey(c_regPath))
			{
				if(key != null)
				{
					GetProperty(key, name, ref value);
				}
			}
		}

		private static void SetProperty(string name, int value)
		{
			// CreateSubKey opens the key writable and creates any missing part of the path.
			using(RegistryKey key = Registry.CurrentUser.CreateSubKey(c_regPath))
			{
				key.SetValue(name, value);
				key.Close();
			}
		}

		private static void SetProperty(string name, string value)
		{
			using(RegistryKey key = Registry.CurrentUser.CreateSubKey(c_regPath))
			{
				key.SetValue(name, value);
				key.Close();
			}
		}

		private static void SetProperty(string name, string[] value)
		{
			using(RegistryKey key = Registry.CurrentUser.CreateSubKey(c_regPath))
			{
				key.SetValue(name, value);
				key.Close();
			}
		}

		private static void SetProperty(string name, bool value)
		{
			using(RegistryKey key = Registry.CurrentUser.CreateSubKey(c_regPath))
			{
				// Booleans are stored as the integer 1 or 0, which the bool reader maps back.
				key.SetValue(name, (value ? 1 : 0));
				key.Close();
			}
		}

		internal static string PlaylistFolder
		{
			get
			{
				string mydocsFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				// Returned unchanged when no folder value is stored.
				string playlistFolder = mydocsFolder + @"\Playlists for Tivo";
				GetProperty(c_propPlaylistFolder, ref playlistFolder);
				return playlistFolder;
			}
			set
			{
				SetProperty(c_propPlaylistFolder, value);
			}
		}

		internal static string[] Extensions
		{
			get
			{
				// A one-element default list, returned when nothing is stored.
				string[] extensions = new string[]{".mp3"};
				GetProperty(c_propExtensions, ref extensions);
				return extensions;
			}
			set
			{
				SetProperty(c_propExtensions, value);
			}
		}
	}
}
