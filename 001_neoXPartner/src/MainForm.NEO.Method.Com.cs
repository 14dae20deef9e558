/*
 * Lets the user pick one APK file and copies it to a fixed temp.apk under a per-user program path.
 * Both paths go to Adb.SetupApp. If it returns a non-empty msg, that is shown as an error;
 * otherwise a non-empty err is shown as a notice.
 */
using System.Windows.Forms;
using System.IO;
using Ionic.Zip;


namespace neoXPartner {
	public partial class MainFormNeoXMethod {
		public partial class Com {
			public void InstallApp() {
				MainFormNeoX mfrm = MainFormNeoX.GetForm();
				mfrm.GetLayoutControl().HideAllSelectLayout();

				OpenFileDialog ofd = new OpenFileDialog();
				ofd.Multiselect = false;
				ofd.Filter = "APK File(*.apk)|*.apk";
				if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
					mfrm.Cursor = Cursors.WaitCursor;
					string file = ofd.FileName;
					string temp_file = PartnerPath.GetUserProgramGUIDPath() + @"\temp.apk";
					// A failed delete is ignored, and File.Copy without overwrite then throws
					// because the old temp file still exists.
					if (File.Exists(temp_file)) {
						try { File.Delete(temp_file); } catch { }
					}
					File.Copy(file, temp_file);
					string msg;
					string err = Adb.SetupApp(temp_file, file, out msg);

					mfrm.Cursor = Cursors.Default;
					if (!string.IsNullOrEmpty(msg)) {
						MessageBox.Show(mfrm, msg,
								PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					else if (!string.IsNullOrEmpty(err)) {
						MessageBox.Show(mfrm, err,
								PartnerRes.MessageBoxNotice, MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
				}
			}
		}
	}
}
