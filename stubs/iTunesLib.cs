// Stand-in for the music player's COM interface (iTunesLib). There is no COM and no player here,
// so it serves the playlists of the library file that the player keeps, with only the members
// that the exporter calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace iTunesLib
{
	public enum ITPlaylistKind
	{
		ITPlaylistKindLibrary,
		ITPlaylistKindUser
	}

	public class iTunesAppClass
	{
		/// <summary>
		/// Reads the "Playlists" array of the library file; throws when the file can't be read,
		/// as the application does when it can't start.
		/// </summary>
		public iTunesAppClass()
		{
			string xmlFilename = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyMusic), "iTunes"), "iTunes Music Library.xml");
			XmlDocument xml = new XmlDocument();
			xml.Load(xmlFilename);

			foreach (XmlNode dict in xml.SelectNodes("/plist/dict/key[.='Playlists']/following-sibling::*[1]/dict"))
			{
				IITPlaylist playlist = new IITPlaylist();
				playlist.Name = dict.SelectSingleNode("key[.='Name']/following-sibling::*[1]").InnerText;
				// The library's own playlist is marked Master; every other one is a user playlist.
				XmlNode master = dict.SelectSingleNode("key[.='Master']/following-sibling::*[1]");
				playlist.Kind = (master != null && master.Name == "true") ? ITPlaylistKind.ITPlaylistKindLibrary : ITPlaylistKind.ITPlaylistKindUser;
				foreach (XmlNode trackID in dict.SelectNodes("key[.='Playlist Items']/following-sibling::*[1]/dict/key[.='Track ID']/following-sibling::*[1]"))
				{
					playlist.Tracks.Add(new IITTrack(int.Parse(trackID.InnerText)));
				}
				LibrarySource.Playlists.Add(playlist);
			}
		}

		public IITSource LibrarySource { get; } = new IITSource();
	}

	public class IITSource
	{
		public IITPlaylistCollection Playlists { get; } = new IITPlaylistCollection();
	}

	/// <summary>
	/// COM collections count from 1 to Count.
	/// </summary>
	public abstract class OneBasedCollection<T>
	{
		private List<T> items = new List<T>();

		internal void Add(T item)
		{
			items.Add(item);
		}

		public int Count
		{
			get { return items.Count; }
		}

		public T this[int index]
		{
			get { return items[index - 1]; }
		}
	}

	public class IITPlaylistCollection : OneBasedCollection<IITPlaylist>
	{
	}

	public class IITPlaylist
	{
		public ITPlaylistKind Kind { get; internal set; }

		public string Name { get; internal set; }

		public IITTrackCollection Tracks { get; } = new IITTrackCollection();
	}

	public class IITTrackCollection : OneBasedCollection<IITTrack>
	{
	}

	public class IITTrack
	{
		internal IITTrack(int trackDatabaseID)
		{
			TrackDatabaseID = trackDatabaseID;
		}

		/// <summary>
		/// The "Track ID" of the library file, by which ITunesXmlLib keys its tracks.
		/// </summary>
		public int TrackDatabaseID { get; }
	}
}
