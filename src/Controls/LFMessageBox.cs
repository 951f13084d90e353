using System;
using System.Drawing;
using System.Windows.Forms;

namespace MelreRo.FenneVex.Plugin.Cash.Controls
{
    /// <summary>
    /// 插件消息框
    /// </summary>
    public class LFMessageBox : Form
    {
        private readonly Label lblMessage;
        private readonly Button btnOk;
        private readonly Button btnCancel;

        private LFMessageBox(string text, string caption, MessageBoxButtons buttons)
        {
            Message = text ?? string.Empty;
            Text = caption ?? string.Empty;
            Font = new Font("Microsoft YaHei", 9F);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            TopMost = true;

            lblMessage = new Label();
            lblMessage.Name = "lblMessage";
            lblMessage.AutoSize = true;
            lblMessage.MaximumSize = new Size(360, 0);
            lblMessage.Location = new Point(20, 20);
            lblMessage.Text = Message;
            Controls.Add(lblMessage);

            Size textSize = lblMessage.GetPreferredSize(new Size(360, 0));
            int width = Math.Max(280, Math.Min(400, textSize.Width + 40));
            int buttonTop = 20 + Math.Max(20, textSize.Height) + 20;

            btnOk = new Button();
            btnOk.Name = "btnOk";
            btnOk.Text = "确定";
            btnOk.Size = new Size(80, 28);
            btnOk.DialogResult = DialogResult.OK;
            Controls.Add(btnOk);
            AcceptButton = btnOk;
            CancelButton = btnOk;

            if (buttons == MessageBoxButtons.OKCancel)
            {
                btnCancel = new Button();
                btnCancel.Name = "btnCancel";
                btnCancel.Text = "取消";
                btnCancel.Size = new Size(80, 28);
                btnCancel.DialogResult = DialogResult.Cancel;
                btnCancel.Location = new Point(width - 20 - btnCancel.Width, buttonTop);
                btnOk.Location = new Point(btnCancel.Left - 10 - btnOk.Width, buttonTop);
                Controls.Add(btnCancel);
                CancelButton = btnCancel;
            }
            else
            {
                btnOk.Location = new Point(width - 20 - btnOk.Width, buttonTop);
            }

            ClientSize = new Size(width, buttonTop + btnOk.Height + 15);
        }

        /// <summary>
        /// 显示的消息
        /// </summary>
        public string Message { get; private set; }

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
