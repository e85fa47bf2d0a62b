// Stand-in for the eSellerate purchase and licence service. The service is not here: nothing can
// be bought, and Validate() refuses every serial number, as a licence server that always refuses,
// so the program stays in its trial.
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace ESellerate
{
	/// <summary>
	/// Keeps the serial number under HKEY_CURRENT_USER\Software\ and the given path.
	/// </summary>
	public class RegistryKeyESellerateSerialNumberStore
	{
		private const string c_propSerialNumber = "serialNumber";
		private string regPath;

		public RegistryKeyESellerateSerialNumberStore(string path)
		{
			regPath = @"Software\" + path;
		}

		internal string SerialNumber
		{
			get
			{
				using (RegistryKey key = Registry.CurrentUser.OpenSubKey(regPath))
				{
					return (key == null) ? null : key.GetValue(c_propSerialNumber) as string;
				}
			}
			set
			{
				using (RegistryKey key = Registry.CurrentUser.CreateSubKey(regPath))
				{
					key.SetValue(c_propSerialNumber, value);
				}
			}
		}
	}

	public class ESellerateManager
	{
		private RegistryKeyESellerateSerialNumberStore store;

		public ESellerateManager(RegistryKeyESellerateSerialNumberStore store)
		{
			this.store = store;
		}

		public string PublisherID { get; set; }
		public string ActivationSetID { get; set; }
		public string WebstoreRefNum { get; set; }
		public string SkuID { get; set; }
		public string CompanyName { get; set; }
		public string ApplicationUniqueID { get; set; }

		internal RegistryKeyESellerateSerialNumberStore Store
		{
			get { return store; }
		}

		/// <summary>
		/// A blank placeholder for the missing Buy Now art.
		/// </summary>
		public static Image GetBuyNowImage()
		{
			return new Bitmap(120, 60);
		}

		/// <summary>
		/// The engine is always there.
		/// </summary>
		public bool CheckInstall()
		{
			return true;
		}

		public string SerialNumber
		{
			get { return store.SerialNumber; }
		}

		/// <summary>
		/// The licence server always refuses.
		/// </summary>
		public bool Validate()
		{
			return false;
		}

		public void Purchase()
		{
			MessageBox.Show("The purchase service can't be reached. Nothing was bought.", "Buy Now");
		}

		public void CheckForUpdate()
		{
			MessageBox.Show("The update service can't be reached.", "Check for updates");
		}
	}
}
