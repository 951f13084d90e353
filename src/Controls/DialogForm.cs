/*
 * Base for the plug-in's modal dialogs: it sets the font and a fixed border, centers the dialog on
 * its owner, and gives subclasses helpers that add buttons and labels straight to the form.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MelreRo.FenneVex.Plugin.Cash.Controls
{
    /// <summary>
    /// 插件对话框：the look that the plug-in's dialogs share, and the parts they are made of.
    /// </summary>
    public class DialogForm : Form
    {
        protected DialogForm(string title)
        {
            Text = title;
            Font = new Font("Microsoft YaHei", 9F);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
        }

        protected Button AddButton(string name, string text, Point location, DialogResult result)
        {
            // A result other than None closes a modal dialog with that result when clicked; None
            // leaves closing to the subclass's own handler.
            Button button = new Button { Name = name, Text = text, Size = new Size(80, 28), Location = location, DialogResult = result };
            Controls.Add(button);
            return button;
        }

        protected Label AddLabel(string name, string text, Point location)
        {
            Label label = new Label { Name = name, Text = text, AutoSize = true, Location = location };
            Controls.Add(label);
            return label;
        }

        /// <summary>The text of a row's cell.</summary>
        protected static string SubText(ListViewItem item, int index)
        {
            // Throws if the row has fewer cells than index + 1.
            return item.SubItems[index].Text;
        }
    }
}
