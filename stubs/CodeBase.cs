// Stand-in for the host program's CodeBase: its message box is a Windows Forms MessageBox.
using System.Windows.Forms;

namespace CodeBase {
	public class ODMessageBox {
		public static DialogResult Show(string text,string caption,MessageBoxButtons buttons,MessageBoxIcon icon) {
			return MessageBox.Show(text,caption,buttons,icon);
		}
	}
}
