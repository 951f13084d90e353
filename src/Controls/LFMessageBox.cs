/*
 * Message box in the plug-in's dialog style: the static Show overloads pick the thread, and
 * ShowCore builds, shows and disposes one box. The constructor sizes the box to the wrapped text
 * and places either an OK button or OK and Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MelreRo.FenneVex.Plugin.Cash.Controls
{
    /// <summary>
    /// 插件消息框
    /// </summary>
    public class LFMessageBox : DialogForm
    {
        private LFMessageBox(string text, string caption, MessageBoxButtons buttons) : base(caption)
        {
            TopMost = true;

            Label lblMessage = new Label();
            lblMessage.Name = "lblMessage";
            lblMessage.AutoSize = true;
            lblMessage.MaximumSize = new Size(360, 0);
            lblMessage.Location = new Point(20, 20);
            lblMessage.Text = text;
            Controls.Add(lblMessage);

            Size textSize = lblMessage.GetPreferredSize(new Size(360, 0));
            // Width is the text width plus 40, kept within 280 to 400: text 150 pixels wide gives
            // 280, and text 350 wide gives 390.
            int width = Math.Max(280, Math.Min(400, textSize.Width + 40));
            // Buttons sit 20 pixels below the text, which counts as at least 20 pixels high.
            int buttonTop = 20 + Math.Max(20, textSize.Height) + 20;

            // Any button set other than OKCancel, such as YesNo, shows only OK.
            bool withCancel = buttons == MessageBoxButtons.OKCancel;
            Button btnOk = AddButton("btnOk", "确定", new Point(width - (withCancel ? 190 : 100), buttonTop), DialogResult.OK);
            AcceptButton = btnOk;
            // With OK alone, Esc also answers OK; OKCancel replaces this below.
            CancelButton = btnOk;
            if (withCancel)
            {
                Button btnCancel = AddButton("btnCancel", "取消", new Point(width - 100, buttonTop), DialogResult.Cancel);
                CancelButton = btnCancel;
            }

            ClientSize = new Size(width, buttonTop + btnOk.Height + 15);
        }

        public static DialogResult Show(string text)
        {
            return Show(text, "提示", MessageBoxButtons.OK);
        }

        public static DialogResult Show(string text, string caption)
        {
            return Show(text, caption, MessageBoxButtons.OK);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons)
        {
            // Called off the UI thread, the box is shown on the thread of the first open form.
            FormCollection forms = System.Windows.Forms.Application.OpenForms;
            Form mainForm = forms.Count > 0 ? forms[0] : null;
            // With no open form, or one whose handle is not yet created, the box is shown on the
            // calling thread.
            if (mainForm != null && mainForm.IsHandleCreated && mainForm.InvokeRequired)
            {
                return (DialogResult)mainForm.Invoke(new Func<DialogResult>(() => ShowCore(text, caption, buttons)));
            }
            return ShowCore(text, caption, buttons);
        }

        private static DialogResult ShowCore(string text, string caption, MessageBoxButtons buttons)
        {
            using (LFMessageBox box = new LFMessageBox(text, caption, buttons))
            {
                return box.ShowDialog();
            }
        }
    }
}
