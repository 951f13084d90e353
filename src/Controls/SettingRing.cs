using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace MelreRo.FenneVex.Plugin.Cash.Controls
{
    /// <summary>
    /// 提示音设置
    /// </summary>
    public class SettingRing : Form
    {
        private static readonly string SettingPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ring.setting");
        private static bool? _isRing;

        private readonly CheckBox chkRing;
        private readonly Button btnOk;
        private readonly Button btnCancel;

        /// <summary>
        /// 收款成功时是否播放提示音：kept in ring.setting beside the program, "1" or "0"; on by default.
        /// </summary>
        public static bool IsRing
        {
            get
            {
                if (!_isRing.HasValue)
                {
                    _isRing = !File.Exists(SettingPath) || File.ReadAllText(SettingPath).Trim() != "0";
                }
                return _isRing.Value;
            }
            set
            {
                _isRing = value;
                File.WriteAllText(SettingPath, value ? "1" : "0");
            }
        }

        public SettingRing()
        {
            Text = "提示音设置";
            Font = new Font("Microsoft YaHei", 9F);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(300, 120);

            chkRing = new CheckBox();
            chkRing.Name = "chkRing";
            chkRing.Text = "收款成功时播放提示音";
            chkRing.AutoSize = true;
            chkRing.Location = new Point(30, 25);
            chkRing.Checked = IsRing;
            Controls.Add(chkRing);

            btnOk = new Button();
            btnOk.Name = "btnOk";
            btnOk.Text = "确定";
            btnOk.Size = new Size(80, 28);
            btnOk.Location = new Point(110, 75);
            btnOk.Click += btnOk_Click;
            Controls.Add(btnOk);

            btnCancel = new Button();
            btnCancel.Name = "btnCancel";
            btnCancel.Text = "取消";
            btnCancel.Size = new Size(80, 28);
            btnCancel.Location = new Point(200, 75);
            btnCancel.DialogResult = DialogResult.Cancel;
            Controls.Add(btnCancel);

            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            IsRing = chkRing.Checked;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
