/*
 * Enumerates three file-closing outcomes: Save, NoSave and Cancel.
 */
namespace neoXPartner {
    public partial class MainFormNeoXMethod {
        public partial class FileEdit {
            public enum CloseFileEnum {
                Save,
                NoSave,
                Cancel
            }
        }
    }
}
