// Stand-in for the eSellerate manual activation dialog: OK keeps the typed serial number in the
// manager's store, Cancel keeps nothing. Whether the serial unlocks anything is for
// ESellerateManager.Validate() to say, and it always refuses.
using System;
using System.Windows.Forms;

namespace ESellerate.UI
{
	public class ManualActivationForm : Form
	{
		private ESellerateManager manager;
		private TextBox textBoxSerialNumber = new TextBox();
		private Button buttonOK = new Button();
		private Button buttonCancel = new Button();

		public ManualActivationForm()
		{
			Label label = new Label();
			label.Text = "Serial number:";
			label.SetBounds(8, 12, 96, 20);
			textBoxSerialNumber.SetBounds(104, 8, 200, 21);
			buttonOK.Text = "OK";
			buttonOK.SetBounds(148, 40, 75, 23);
			buttonOK.DialogResult = DialogResult.OK;
			buttonOK.Click += new EventHandler(buttonOK_Click);
			buttonCancel.Text = "Cancel";
			buttonCancel.SetBounds(229, 40, 75, 23);
			buttonCancel.DialogResult = DialogResult.Cancel;

			Controls.AddRange(new Control[] { label, textBoxSerialNumber, buttonOK, buttonCancel });
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			ClientSize = new System.Drawing.Size(312, 72);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Activate manually";
		}

		public void SetESellerateManager(ESellerateManager manager)
		{
			this.manager = manager;
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			manager.Store.SerialNumber = textBoxSerialNumber.Text;
		}
	}
}
