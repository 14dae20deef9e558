using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// Base of the modal dialogs (the server's SendDataForm and 001's dialogs): Enter runs DoOk, Esc closes
    /// with Cancel, each while its flag is on. DoOk is the OK step the dialogs override; a dialog sets
    /// DialogResult.OK itself once its input is accepted (see OptionForm), so the base step does not close.
    /// </summary>
    public class CommonDialog : Form
    {
        public bool isKeyEsc = true;
        public bool isKeyEnter = true;

        protected virtual void DoOk()
        {
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == Keys.Escape && isKeyEsc)
            {
                DialogResult = DialogResult.Cancel;
                return true;
            }
            if (keyData == Keys.Enter && isKeyEnter)
            {
                // As an OK button's click, the boxes are validated first (focus stays in the box, so its Validated would
                // not fire; Mono's Validate() does nothing) and a cancelled validation skips DoOk. Only the enabled,
                // visible boxes: an OK button's click validates only the focused box, which is always enabled and visible.
                if (ValidateChildren(ValidationConstraints.Enabled | ValidationConstraints.Visible)) DoOk();
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }
    }
}
