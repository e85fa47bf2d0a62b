/*
 * Runs end-to-end xUnit checks of the exporter's forms against a sample library copied into a
 * fresh temporary folder for each test. The constructor points the music folder variable at that
 * copy and resets the extensions to .mp3, and Dispose deletes the folder. Helpers read private
 * Form1 fields by reflection, run an export into a Playlists subfolder and read back the written
 * lines. The tests drive dialogs by setting their text boxes and clicking their buttons.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PlaylistExporter.UI;
using Xunit;

// The jobs share the registry, the music folder variable and Form1.Instance.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PlaylistExporter.Tests
{
	public class JobTests : IDisposable
	{
		/// <summary>
		/// The GUID gives each test its own folder, since xUnit creates a new instance for every
		/// test.
		/// </summary>
		private readonly string root = Path.Combine(Path.GetTempPath(), "playlist-exporter-" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// Collects each status message the export reports; the tests read the last one.
		/// </summary>
		private readonly List<string> status = new List<string>();

		public JobTests()
		{
			// The library file lies where ITunesXmlLib and the stand-in look for it.
			string music = Path.Combine(root, "Music");
			Directory.CreateDirectory(Path.Combine(music, "iTunes"));
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Library.xml"), Path.Combine(music, "iTunes", "iTunes Music Library.xml"));
			Environment.SetEnvironmentVariable("XDG_MUSIC_DIR", music);
			// This reset undoes the list that SavedMediaTypesAreWhatTheNextExportKeeps saves,
			// because the tests share AppConfig.
			AppConfig.Extensions = new string[] { ".mp3" };
		}

		public void Dispose()
		{
			Directory.Delete(root, true);
		}

		private static T Field<T>(Form1 form, string name)
		{
			// GetField returns null when no private instance field has that name, so a wrong name
			// ends in a NullReferenceException.
			return (T) typeof(Form1).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
		}

		private string Export()
		{
			string folder = Path.Combine(root, "Playlists");
			using (Form1 form = new Form1())
			{
				// status.Add is the callback that receives each status message.
				PlaylistExportManager.CreatePlaylists(form, folder, status.Add);
			}
			return folder;
		}

		private static string[] Lines(string folder, string file)
		{
			return File.ReadAllLines(Path.Combine(folder, file));
		}

		[Fact]
		public void StartShowsTheSavedPlaylistFolder()
		{
			AppConfig.PlaylistFolder = Path.Combine(root, "Saved");
			using (Form1 form = new Form1())
			{
				Assert.Equal(Path.Combine(root, "Saved"), Field<TextBox>(form, "textBoxPlaylistFolder").Text);
			}
		}

		[Fact]
		public void CreatePlaylistsWritesUserAndCategoryPlaylistsInTheTrial()
		{
			string folder = Export();

			Assert.Equal("Successfully created playlists.", status.Last());
			// Party Shuffle and the master playlist are not exported; '/' becomes '_'.
			Assert.Equal(new[] { "AC_DC Best.m3u", "Road Trip.m3u" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(f => f));
			// The trial counts five tracks before filtering, so the .m4a one uses up a place.
			Assert.Equal(new[] { "#EXTM3U", @"C:\Music\AC DC\Song A.mp3", @"C:\Music\Band\Track 1004.mp3", @"C:\Music\Band\Track 1005.mp3", @"C:\Music\Band\Track 1006.mp3" }, Lines(folder, "Road Trip.m3u"));
			Assert.Equal(new[] { "#EXTM3U", @"C:\Music\AC DC\Song+B.mp3", @"C:\Music\AC DC\Song A.mp3" }, Lines(folder, "AC_DC Best.m3u"));

			// "Rock" and "rock" are one genre.
			Assert.Equal(new[] { "Jazz.m3u", "Pop.m3u", "Rock.m3u" }, Directory.GetFiles(Path.Combine(folder, "Genre")).Select(Path.GetFileName).OrderBy(f => f));
			// The counts include the "#EXTM3U" header line, so 3 lines means two tracks.
			Assert.Equal(3, Lines(folder, "Genre/Rock.m3u").Length);
			Assert.Equal(new[] { "#EXTM3U" }, Lines(folder, "Genre/Jazz.m3u"));
			Assert.Equal(3, Lines(folder, "Artist/AC_DC.m3u").Length);
			Assert.Equal(6, Lines(folder, "Album/Seven.m3u").Length);
			Assert.Equal(new[] { "1950s.m3u", "1980s.m3u" }, Directory.GetFiles(Path.Combine(folder, "Decade")).Select(Path.GetFileName).OrderBy(f => f));
		}

		[Fact]
		public void SavedMediaTypesAreWhatTheNextExportKeeps()
		{
			using (IncludedMediaTypesForm form = new IncludedMediaTypesForm())
			{
				form.Show();
				// The padded " m4a " and the trailing blank lines exercise the OK handler's
				// trimming, dot adding and skipping of empty lines.
				form.Controls.OfType<TextBox>().Single().Text = ".mp3\r\n m4a \r\n\r\n";
				// PerformClick only runs the handler on a visible control, which is why the form
				// is shown first.
				form.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
			}
			Assert.Equal(new[] { ".mp3", ".m4a" }, AppConfig.Extensions);

			string folder = Export();
			Assert.Contains(@"C:\Music\Miles\Song C.m4a", Lines(folder, "Road Trip.m3u"));
			Assert.Equal(new[] { "#EXTM3U", @"C:\Music\Miles\Song C.m4a" }, Lines(folder, "Genre/Jazz.m3u"));
		}

		[Fact]
		public void AboutShowsTheVersionAndHomePage()
		{
			using (HelpAboutForm form = new HelpAboutForm())
			{
				Assert.Contains(form.Controls.Cast<Control>(), c => c.Text.Contains(AppSettings.Version));
				Assert.Equal(AppSettings.HomePage, form.Controls.OfType<LinkLabel>().Single().Text);
			}
		}

		[Fact]
		public void AKeptSerialStillLeavesTheProgramInTheTrial()
		{
			using (ESellerate.UI.ManualActivationForm activation = new ESellerate.UI.ManualActivationForm())
			{
				activation.SetESellerateManager(AppSettings.ESellerateManager);
				activation.Show();
				activation.Controls.OfType<TextBox>().Single().Text = "SERIAL-1234";
				activation.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
			}
			// This reads back, through the manager's store, the registry value that the OK handler
			// wrote.
			Assert.Equal("SERIAL-1234", AppSettings.ESellerateManager.SerialNumber);

			using (Form1 form = new Form1())
			{
				form.Show();
				Assert.True(form.IsTrialVersion);
				// With the serial kept, these checks confirm the Buy Now button, the trial label
				// and the Activate menu item all remain visible.
				Assert.True(Field<Button>(form, "buttonBuyNow").Visible);
				Assert.True(Field<Label>(form, "labelTrialVersion").Visible);
				Assert.True(Field<MenuItem>(form, "menuItemHelpActivate").Visible);
			}
		}
	}
}
