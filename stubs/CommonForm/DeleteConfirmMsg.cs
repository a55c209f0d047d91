// Stand-in for the maker's CommonForm library (not available here): the delete confirmation dialog.
using System.Windows.Forms;

namespace CommonForm.Dialog
{
    public static class DeleteConfirmMsg
    {
        /// <summary>A Yes/No confirmation with a warning icon; true when the user answers Yes.</summary>
        public static bool Show(string title, string message)
        {
            return MessageBox.Show(message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes;
        }
    }
}
