/*
 * Exports iTunes playlists as .m3u files. CreatePlaylists starts iTunes through COM and loads the
 * library XML into an ITunesXmlLib. It writes one file per user playlist other than "Party
 * Shuffle", then category playlists into Genre, Artist, Album and Decade subfolders. Each file
 * holds the #EXTM3U header and one local path per line, filtered by the extension list in
 * s_extensions. Progress goes out through the status delegate, and errors are shown in message
 * boxes while most of the export goes on. The COM object is released in a finally block.
 */
using System.IO;
using System.Text;
using System.Runtime;
using System.Windows.Forms;
using System.Globalization;
using System.Runtime.InteropServices;

namespace PlaylistExporter
{
	/// <summary>
	/// Receives progress text while playlists are exported.
	/// </summary>
	public delegate void PlaylistExportStatusUpdate(string str);

	/// <summary>
	/// Chooses which category index of ITunesXmlLib to read.
	/// </summary>
	internal enum ITunesSongValue
	{
		Genre,
		Album,
		Artist,
		Decade
	}

	public class PlaylistExportManager
	{
		// extensions - may need to update the extensions file for file types you display
		private static string[] s_extensions;

		public static void CreatePlaylists(IWin32Window owner, string playlistFolder, PlaylistExportStatusUpdate statusUpdate)
		{
			// IncludeExtension reads this static copy, so it has to be set before any playlist is
			// written.
			s_extensions = AppConfig.Extensions;

			// create the iTunes COM interface
			iTunesLib.iTunesAppClass iTunesApp = null;
			try
			{
				try
				{
					try
					{
						statusUpdate("Loading iTunes...");
						iTunesApp = new iTunesLib.iTunesAppClass();
					}
					catch
					{
						MessageBox.Show(owner, "Unable to load iTunes.", "Error");
						// Returning inside the try still runs the finally block, so the COM object
						// is released on every early exit.
						return;
					}

					try
					{
						iTunesLib.IITSource librarySource = iTunesApp.LibrarySource;
						iTunesLib.IITPlaylistCollection playlists = librarySource.Playlists;

						// load the iTunes library xml
						ITunesXmlLib iTunesXmlLib = null;
						try
						{
							statusUpdate("Loading iTunes music library...");
							iTunesXmlLib = new ITunesXmlLib();
						}
						catch
						{
							MessageBox.Show(owner, "Unable to load iTunes Music Library.", "Error");
							return;
						}

						int playlistCount = 0;
						try
						{
							playlistCount = playlists.Count;
						}
						catch
						{
							MessageBox.Show(owner, "Unable to obtain playlist count.", "Error");
							return;
						}

						// The collection is indexed from 1 through Count inclusive.
						for (int i=1; i<=playlists.Count; i++)
						{
							try
							{
								iTunesLib.IITPlaylist playlist = playlists[i];
								// Playlists of any other kind are skipped.
								if (playlist.Kind == iTunesLib.ITPlaylistKind.ITPlaylistKindUser)
								{
									string playlistName = playlist.Name;
									if (playlistName != "Party Shuffle")
									{
										SavePlaylist(iTunesXmlLib, playlistFolder, playlist, statusUpdate);
									}
								}
							}
							catch
							{
								// A failure in one playlist is reported and the loop moves on. The
								// name is fetched again in its own try, so the message still
								// appears if that fails too.
								string playlistName = "<unknown>";
								try
								{
									iTunesLib.IITPlaylist playlist = playlists[i];
									playlistName = playlist.Name;
								}
								catch
								{
								}
								MessageBox.Show("Error exporting playlist: " + playlistName);
							}
						}

						try
						{
							// Each category has its own try, so a failure in one still lets the
							// others run.
							SavePlaylistsForKey(owner, iTunesXmlLib, playlistFolder + @"\" + "Genre", ITunesSongValue.Genre, statusUpdate);
						}
						catch
						{
							MessageBox.Show(owner, "Error exporting one of the Genre playlists.");
						}

						try
						{
							SavePlaylistsForKey(owner, iTunesXmlLib, playlistFolder + @"\" + "Artist", ITunesSongValue.Artist, statusUpdate);
						}
						catch
						{
							MessageBox.Show(owner, "Error exporting one of the Artist playlists.");
						}

						try
						{
							SavePlaylistsForKey(owner, iTunesXmlLib, playlistFolder + @"\" + "Album", ITunesSongValue.Album, statusUpdate);
						}
						catch
						{
							MessageBox.Show(owner, "Error exporting one of the Album playlists.");
						}

						try
						{
							SavePlaylistsForKey(owner, iTunesXmlLib, playlistFolder + @"\" + "Decade", ITunesSongValue.Decade, statusUpdate);
						}
						catch
						{
							MessageBox.Show(owner, "Error exporting one of the Decade playlists.");
						}
					}
					catch
					{
						MessageBox.Show(owner, "Unable to export playlists.", "Error");
						return;
					}

					statusUpdate("Successfully created playlists.");
				}
				catch
				{
					// Catches what escapes the inner handlers, such as a failing final status
					// update, then reports the failure and rethrows.
					statusUpdate("Error creating playlists.");
					throw;
				}
			}
			finally
			{
				if (iTunesApp != null && Marshal.IsComObject(iTunesApp))
				{
					Marshal.ReleaseComObject(iTunesApp);
				}
			}
		}

		/// <summary>
		/// Overwrites any existing file of the same name. A track is skipped when it has no XML
		/// node, no local path or an extension not in the list, and a failing track is passed over
		/// silently. When Form1.Instance.IsTrialVersion is true, the loop stops after five tracks,
		/// skipped ones included, so the file may hold fewer than five paths.
		/// </summary>
		private static void SavePlaylist(ITunesXmlLib iTunesXmlLib, string folder, iTunesLib.IITPlaylist playlist, PlaylistExportStatusUpdate statusUpdate)
		{
			if (!Directory.Exists(folder)) Directory.CreateDirectory(folder);
			statusUpdate("Exporting playlist '" + playlist.Name + "'...");

			string playlistFilename = folder + @"\" + GetExportFilenameForElementName(playlist.Name);
			using (StreamWriter txtWriter = new StreamWriter(playlistFilename))
			{
				txtWriter.WriteLine("#EXTM3U");

				int count = 0;
				iTunesLib.IITTrackCollection tracks = playlist.Tracks;
				for (int i=1; i<=tracks.Count; i++)
				{
					if ((Form1.Instance.IsTrialVersion) && (++count > 5)) break;
					
					try
					{
						iTunesLib.IITTrack track = tracks[i];
						ITunesXmlLibTrackNode trackNode = iTunesXmlLib.GetTrackNode(track);
						if (trackNode == null) continue;

						// only use files
						string localFile = trackNode.LocalPath;
						if (localFile == null) continue;

						// make sure file extension is OK?
						string fileExtension = Path.GetExtension(localFile);
						if (!IncludeExtension(fileExtension)) continue;

						txtWriter.WriteLine(localFile);
					}
					catch
					{
					}
				}

				txtWriter.Flush();
				txtWriter.Close();
			}
		}

		/// <summary>
		/// Writes one file per distinct category value, e.g. Genre\Rock.m3u, with the same filters
		/// and trial limit as SavePlaylist. An error on one value shows a message and moves on to
		/// the next.
		/// </summary>
		private static void SavePlaylistsForKey(IWin32Window owner, ITunesXmlLib iTunesXmlLib, string folder, ITunesSongValue key, PlaylistExportStatusUpdate statusUpdate)
		{
			if (!Directory.Exists(folder)) Directory.CreateDirectory(folder);
			statusUpdate("Exporting category playlists...");

			string[] folderValues = iTunesXmlLib.GetKeyList(key);
			foreach (string folderValue in folderValues)
			{
				string playlistFilename = folder + @"\" + GetExportFilenameForElementName(folderValue);

				try
				{
					using (StreamWriter txtWriter = new StreamWriter(playlistFilename))
					{
						txtWriter.WriteLine("#EXTM3U");

						int count = 0;
						ITunesXmlLibTrackNode[] tracks = iTunesXmlLib.GetTracksByKey(key, folderValue);
						foreach (ITunesXmlLibTrackNode trackNode in tracks)
						{
							count++;
							if ((Form1.Instance.IsTrialVersion) && (count > 5)) break;

							// only use files
							string localFile = trackNode.LocalPath;
							if (localFile == null) continue;

							// make sure file extension is OK?
							string fileExtension = Path.GetExtension(localFile);
							if (!IncludeExtension(fileExtension)) continue;

							txtWriter.WriteLine(localFile);
						}

						txtWriter.Flush();
						txtWriter.Close();
					}
				}
				catch
				{
					MessageBox.Show(owner, string.Format("Error creating {0} playlist for {1}.", key.ToString(), folderValue), "Error");
				}
			}
		}

		/// <summary>
		/// Path.GetExtension keeps the dot, e.g. ".mp3", so configured entries only match when
		/// written with it. Case is ignored, so ".MP3" matches. With no list, every track is left
		/// out and files hold only the header.
		/// </summary>
		private static bool IncludeExtension(string extension)
		{
			if (s_extensions == null) return false;

			foreach (string validExtension in s_extensions)
			{
				if (string.Compare(extension, validExtension, true, CultureInfo.InvariantCulture) == 0)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Any character outside the allowed set becomes an underscore, so "AC/DC: Live" gives
		/// "AC_DC_ Live.m3u" and different names can map to one file. The name is cut to 75
		/// characters before ".m3u" is added, so the result has at most 79.
		/// </summary>
		private static string GetExportFilenameForElementName(string name)
		{
			StringBuilder filenameBuilder = new StringBuilder();
			char currentChar;
			for (int i=0; i<name.Length; i++)
			{
				currentChar = name[i];
				// allowed: char.IsLetterOrDigit, space, -, ', !, @, $, ., ,, &, +, (, )
				if ((char.IsLetterOrDigit(currentChar)) ||
					(currentChar == ' ') ||
					(currentChar == '-') ||
					(currentChar == '\'') ||
					(currentChar == '!') ||
					(currentChar == '@') ||
					(currentChar == '$') ||
					(currentChar == '.') ||
					(currentChar == ',') ||
					(currentChar == '&') ||
					(currentChar == '+') ||
					(currentChar == '(') ||
					(currentChar == ')'))
				{
					filenameBuilder.Append(currentChar);
				}
				else
				{
					filenameBuilder.Append("_");
				}
			}

			// trim the filename, if necessary
			if (filenameBuilder.Length > 75) filenameBuilder.Length = 75;

			// add the extension
			filenameBuilder.Append(".m3u");

			// done
			return filenameBuilder.ToString();
		}
	} // class PlaylistExportManager
} // namespace PlaylistExporter
