#region using

using System;
using System.IO;
using System.Xml.Serialization;
using System.Reflection;

using ESellerate;

#endregion

namespace PlaylistExporter
{
	/// <summary>
	/// Static product details and the licensing manager; the private constructor prevents
	/// instances.
	/// </summary>
	public class AppSettings
	{
		# region private variables

		private const string	c_applicationUniqueID	= @"YOUR-APPLICATION-UNIQUE-ID";
		private const string	c_productLabelID		= @"PLAYEXP-M3U-1";
		private const string	c_applicationName		= @"Welmetia Playlist Exporter - iTunes-to-Tivo M3U";
		private static string	s_productUrl			= @"http://welmetia.example";
		private const string	c_version				= @"2.1.0";
		private const string	c_copyrightYear			= @"2005";
		private const int		c_revisionNumber		= 1;

		private static ESellerateManager s_esellerateManager = null;
			
		#endregion

		private AppSettings()
		{
		}

		#region public properties

		/// <summary>
		/// Returns the product and version tag.
		/// </summary>
		public static string ProductLabelID
		{
			get { return c_productLabelID; }
		}
		/// <summary>
		/// Returns the product URL.
		/// </summary>
		public static string ProductUrl
		{
			get { return s_productUrl; }
		}
		/// <summary>
		/// Returns the application name.
		/// </summary>
		public static string ApplicationName
		{
			get { return c_applicationName; }
		}
		/// <summary>
		/// Returns the product version.
		/// </summary>
		public static string Version
		{
			get { return c_version; }
		}
		/// <summary>
		/// Returns the copyright year.
		/// </summary>
		public static string CopyrightYear
		{
			get { return c_copyrightYear; }
		}
		/// <summary>
		/// Returns the revision number.
		/// </summary>
		public static int RevisionNumber
		{
			get { return c_revisionNumber; }
		}
		/// <summary>
		/// Returns the homepage URL.
		/// </summary>
		public static string HomePage
		{
			// HomePage returns the same value as ProductUrl.
			get { return ProductUrl; }
		}
		/// <summary>
		/// Returns the <see cref="ESellerateManager"/> instance.
		/// </summary>
		public static ESellerateManager ESellerateManager
		{
			get { return s_esellerateManager; }
		}
		/// <summary>
		/// Returns the application executable path.
		/// </summary>
		public static string ApplicationExePath
		{
			get
			{
				// GetEntryAssembly is read on every call here, whereas ApplicationPath caches its
				// result.
				return Path.GetFullPath(Assembly.GetEntryAssembly().Location);
			}
		}
		private static string s_applicationPath = null;
		/// <summary>
		/// Returns the application folder.
		/// </summary>
		public static string ApplicationPath
		{
			get
			{
				// Computed once and cached; there is no locking, so concurrent first calls may
				// each compute the same value.
				if(s_applicationPath == null)
				{
					string fullPath = Assembly.GetEntryAssembly().Location;
					s_applicationPath = Path.GetDirectoryName(fullPath);
				}

				return s_applicationPath;
			}
		}

		#endregion

		#region static constructor
		/// <summary>
		/// Runs before the first access to any member, so ESellerateManager is configured before
		/// any caller sees it.
		/// </summary>
		static AppSettings()
		{
			// Serial numbers are kept in the registry under this product path, separate from the
			// settings key in AppConfig.
			RegistryKeyESellerateSerialNumberStore serialNumberStore = 
				new RegistryKeyESellerateSerialNumberStore(@"Welmetia\Playlist Exporter");

			s_esellerateManager = new ESellerateManager(serialNumberStore);
			s_esellerateManager.PublisherID				= @"YOUR-PUBLISHER-ID";
			s_esellerateManager.ActivationSetID			= @"YOUR-ACTIVATION-SET-ID";
			s_esellerateManager.WebstoreRefNum			= @"YOUR-WEBSTORE-REF-NUM";
			s_esellerateManager.SkuID					= @"YOUR-SKU-ID";
			s_esellerateManager.CompanyName				= @"Welmetia, L.L.C.";
			s_esellerateManager.ApplicationUniqueID		= c_applicationUniqueID;
		}

		#endregion
	}
}
