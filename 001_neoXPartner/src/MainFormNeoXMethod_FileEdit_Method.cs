/*
 * Runs the two document-protection dialogs that SetPassword calls. One removes protection after
 * the stored modify password is entered; the other sets the password and the preset-editing
 * option. Both end by refreshing the toolbar buttons, the read-only UI and the ribbon title, and
 * both leave the data unchanged when their dialog is not confirmed.
 */
using Infragistics.Win.UltraWinGrid;
using System.Windows.Forms;

namespace neoXPartner
{
    public partial class MainFormNeoXMethod
    {
        public partial class FileEdit
        {
            /// <summary>
            /// Returns at once when there is no password. InputPasswordForm is given the stored
            /// password, and the user is asked how to unlock only after that form returns OK.
            /// </summary>
            void Do_構成_文書保護解除 ()
            {
                MainFormNeoX mfrm = MainFormNeoX.GetForm();
                var ribbon = mfrm.GetRibbon();
                PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();

                if (pdata.passwordManager.HasPassword() == false)
                    return;

                using InputPasswordForm frmIP = new InputPasswordForm();
                frmIP.ModifyPwd = pdata.passwordManager.partnerModifyPassword;

                if (frmIP.ShowDialog(mfrm) == DialogResult.OK)
                {
                    // Yes unlocks for now and keeps the password, No also empties the password,
                    // and Cancel leaves everything as it was.
                    DialogResult result = MessageBox.Show("一時的データ保護を解除しますか？はい：一時解除 いいえ：完全解除", PartnerRes.MessageBoxAffirm, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

                    //完全解除の場合
                    if (result == DialogResult.No)
                    {
                        pdata.passwordManager.partnerModifyPassword = "";
                    }
                    if (result == DialogResult.Cancel)
                    {
                        return;
                    }

                    // Both Yes and No make the document editable and refresh the UI.
                    pdata.passwordManager.isReadOnly = false;
                    mfrm.ResetRibbonToolBarButton();
                    mfrm.SetReadOnlyUI();
                    ribbon.ResetTitle();
                }
            }

            void Do_構成_文書保護設定()
            {
                MainFormNeoX mfrm = MainFormNeoX.GetForm();
                var ribbon = mfrm.GetRibbon();
                PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();

                using SetPasswordForm frmSP = new SetPasswordForm();
                frmSP.ModifyPwd = pdata.passwordManager.partnerModifyPassword;
                frmSP.IsEnableEditPreset = pdata.passwordManager.isEnableEditPresetData;

                if (frmSP.ShowDialog() == DialogResult.OK)
                {
                    // Changes are applied only when the password or the edit-preset option differs
                    // from the stored value; confirming unchanged values does nothing.
                    bool isModifyPwdChange = pdata.passwordManager.partnerModifyPassword != frmSP.ModifyPwd;
                    bool isEnableEditPresetChange = pdata.passwordManager.isEnableEditPresetData != frmSP.IsEnableEditPreset;
                    if (isModifyPwdChange || isEnableEditPresetChange)
                    {
                        pdata.passwordManager.partnerModifyPassword = frmSP.ModifyPwd;
                        pdata.passwordManager.isEnableEditPresetData = frmSP.IsEnableEditPreset;

                        // isReadOnly is set from HasPassword after the new password is stored, so
                        // the lock state follows the stored password.
                        pdata.passwordManager.isReadOnly = pdata.passwordManager.HasPassword();

                        mfrm.ResetRibbonToolBarButton();
                        mfrm.SetReadOnlyUI();
                        ribbon.ResetTitle();
                    }
                }
            }

        }
    }
}
