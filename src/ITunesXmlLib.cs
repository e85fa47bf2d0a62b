/*
 * Loads the iTunes Music Library.xml plist from the user's My Music folder and finds its Tracks
 * dictionary. Each track entry becomes an ITunesXmlLibTrackNode, which reads genre, artist, album,
 * year and a local Windows path. The constructor builds every index up front: one table from track
 * key to node, and four case-insensitive tables from genre, artist, album or decade to lists of
 * nodes. Callers then look tracks up by COM track with GetTrackNode, or list category values with
 * GetKeyList and fetch their tracks with GetTracksByKey.
 */
using System;
using System.IO;
using System.Xml;
using System.Web;
using System.Collections;

namespace PlaylistExporter
{
	internal class ITunesXmlLib
	{
		private XmlDocument xml;

		/// <summary>
		/// Value node after the "Tracks" key; each key child in it names a track and is followed by
		/// that track's dict.
		/// </summary>
		private XmlNode tracksNode;

		// map the Track Database ID => ITunesXmlLibTrackNode
		private Hashtable trackIDToTrackMapping;

		// map the Genre name => list ITunesXmlLibTrackNode
		private Hashtable genreToTrackMapping;

		// map the Artist name => list ITunesXmlLibTrackNode
		private Hashtable artistToTrackMapping;

		// map the Album name => list ITunesXmlLibTrackNode
		private Hashtable albumToTrackMapping;

		// map the Decade name => list ITunesXmlLibTrackNode
		private Hashtable decadeToTrackMapping;

		/// <summary>
		/// Load throws if the file is missing or malformed, and CreatePlaylists catches that. The
		/// tables must exist before ProcessAllTrackNodes fills them, so it runs last.
		/// </summary>
		internal ITunesXmlLib()
		{
			string xmlFilename = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
			xmlFilename += @"\iTunes\iTunes Music Library.xml";

			this.xml = new XmlDocument();
			this.xml.Load(xmlFilename);

			XmlNode dictNode = this.xml.SelectSingleNode("/plist/dict");
			this.tracksNode = FindDictNode(dictNode, "Tracks");
			this.trackIDToTrackMapping = new Hashtable();
			// Case-insensitive keys merge "Rock" and "rock" into one list, keeping the spelling of
			// whichever track came first.
			this.genreToTrackMapping = new Hashtable(new CaseInsensitiveHashCodeProvider(), new CaseInsensitiveComparer());
			this.artistToTrackMapping = new Hashtable(new CaseInsensitiveHashCodeProvider(), new CaseInsensitiveComparer());
			this.albumToTrackMapping = new Hashtable(new CaseInsensitiveHashCodeProvider(), new CaseInsensitiveComparer());
			this.decadeToTrackMapping = new Hashtable(new CaseInsensitiveHashCodeProvider(), new CaseInsensitiveComparer());

			this.ProcessAllTrackNodes();
		}

		/// <summary>
		/// In a plist dict each key element is followed by its value element, so this returns the
		/// sibling after the first key whose text matches exactly, or null when none does.
		/// </summary>
		internal static XmlNode FindDictNode(XmlNode node, string key)
		{
			foreach (XmlNode innerNode in node.ChildNodes)
			{
				if ((innerNode.Name == "key") && (innerNode.InnerText == key))
				{
					return innerNode.NextSibling;
				}
			}

			return null;
		}

		private ArrayList GetOrCreateListForKey(Hashtable table, string key)
		{
			ArrayList list = (ArrayList) table[key];
			if (list == null)
			{
				list = new ArrayList();
				table[key] = list;
			}

			return list;
		}

		private void ProcessAllTrackNodes()
		{
			string trackID;
			XmlNode node;
			ITunesXmlLibTrackNode trackNode;
			string year;
			foreach (XmlNode key in this.tracksNode)
			{
				if (key.Name == "key")
				{
					// A repeated track key replaces the earlier node in this table, though both
					// nodes stay in the category lists.
					trackID = key.InnerText;
					node = key.NextSibling;

					trackNode = new ITunesXmlLibTrackNode(node);
					this.trackIDToTrackMapping[trackID] = trackNode;

					if (trackNode.Genre != null)
					{
						this.GetOrCreateListForKey(this.genreToTrackMapping, trackNode.Genre).Add(trackNode);
					}

					if (trackNode.Artist != null)
					{
						this.GetOrCreateListForKey(this.artistToTrackMapping, trackNode.Artist).Add(trackNode);
					}

					if (trackNode.Album != null)
					{
						this.GetOrCreateListForKey(this.albumToTrackMapping, trackNode.Album).Add(trackNode);
					}

					year = trackNode.Year;
					// Tracks with a missing or empty year are left out of the decade index.
					if ((year != null) && (year.Length > 0))
					{
						// "1987" keeps its first three digits and becomes "1980s"; a year of any
						// other length, such as "87", is used unchanged as its own key.
						if (year.Length == 4)
						{
							// round down to decade
							year = year.Substring(0, 3) + "0s";
						}
						this.GetOrCreateListForKey(this.decadeToTrackMapping, year).Add(trackNode);
					}
				}
			}
		}
		
		internal ITunesXmlLibTrackNode GetTrackNode(iTunesLib.IITTrack track)
		{
			// The lookup only matches when the plist track key equals the decimal text of the
			// track's TrackDatabaseID.
			string trackID = track.TrackDatabaseID.ToString();
			return (ITunesXmlLibTrackNode) this.trackIDToTrackMapping[trackID];
		}

		/// <summary>
		/// Returns the distinct values of the chosen category in hashtable order, which is
		/// unsorted.
		/// </summary>
		internal string[] GetKeyList(ITunesSongValue key)
		{
			ArrayList list = null;
			switch (key)
			{
				case ITunesSongValue.Genre:
					list = new ArrayList(this.genreToTrackMapping.Keys);
					break;

				case ITunesSongValue.Artist:
					list = new ArrayList(this.artistToTrackMapping.Keys);
					break;

				case ITunesSongValue.Album:
					list = new ArrayList(this.albumToTrackMapping.Keys);
					break;

				case ITunesSongValue.Decade:
					list = new ArrayList(this.decadeToTrackMapping.Keys);
					break;
			}

			return (string[]) list.ToArray(typeof(string));
		}

		internal ITunesXmlLibTrackNode[] GetTracksByKey(ITunesSongValue key, string keyValue)
		{
			ArrayList list = null;
			switch (key)
			{
				case ITunesSongValue.Genre:
					list = (ArrayList) this.genreToTrackMapping[keyValue];
					break;

				case ITunesSongValue.Artist:
					list = (ArrayList) this.artistToTrackMapping[keyValue];
					break;

				case ITunesSongValue.Album:
					list = (ArrayList) this.albumToTrackMapping[keyValue];
					break;

				case ITunesSongValue.Decade:
					list = (ArrayList) this.decadeToTrackMapping[keyValue];
					break;
			}

			if (list == null) return new ITunesXmlLibTrackNode[0];
			return (ITunesXmlLibTrackNode[]) list.ToArray(typeof(ITunesXmlLibTrackNode));
		}
	}

	internal class ITunesXmlLibTrackNode
	{
		private XmlNode node;
		private string genre;
		private string artist;
		private string album;
		private string year;
		private string localPath;
		private string fileExtension;

		/// <summary>
		/// Reads each key child together with its next sibling. Other keys are ignored, a repeated
		/// key keeps its last value, and a field stays null when its key is absent.
		/// </summary>
		internal ITunesXmlLibTrackNode(XmlNode node)
		{
			this.node = node;
			string currentKey;
			foreach (XmlNode keyNode in this.node)
			{
				if (keyNode.Name == "key")
				{
					currentKey = keyNode.InnerText.Trim();
					switch (currentKey)
					{
						case "Genre":
							this.genre = keyNode.NextSibling.InnerText.Trim();
							break;

						case "Artist":
							this.artist = keyNode.NextSibling.InnerText.Trim();
							break;

						case "Album":
							this.album = keyNode.NextSibling.InnerText.Trim();
							break;

						case "Year":
							this.year = keyNode.NextSibling.InnerText.Trim();
							break;

						case "Location":
							this.localPath = this.ParseLocalPath(keyNode.NextSibling.InnerText.Trim());
							break;
					}
				}
			}

			try
			{
				if (this.localPath != null)
				{
					this.fileExtension = Path.GetExtension(this.localPath);
				}
			}
			catch
			{
			}
		}

		private string ParseLocalPath(string path)
		{
			if (path.StartsWith("file://localhost/"))
			{
				path = path.Replace("+", "%" + ((int) '+').ToString("x"));
				path = HttpUtility.UrlDecode(path);
				path = path.Substring("file://localhost/".Length);
				path = path.Replace("/", @"\");
				if (path.EndsWith(@"\"))
				{
					path = path.Substring(0, path.Length - 1);
				}

				return path;
			}
			return null;
		}

		internal string Genre
		{
			get
			{
				return this.genre;
			}
		}

		internal string Artist
		{
			get
			{
				return this.artist;
			}
		}

		internal string Album
		{
			get
			{
				return this.album;
			}
		}

		internal string Year
		{
			get
			{
				return this.year;
			}
		}

		internal string LocalPath
		{
			get
			{
				return this.localPath;
			}
		}
	}
}
