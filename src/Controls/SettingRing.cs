/*
 * Setting for a sound on payment: a static IsRing that PayChannelControl reads, loaded from a file
 * once and cached, and a dialog whose checkbox edits it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace MelreRo.FenneVex.Plugin.Cash.Controls
{
    /// <summary>
    /// 提示音设置
    /// </summary>
    public class SettingRing : DialogForm
    {
        private static readonly string SettingPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ring.setting");
        /// <summary>
        /// Null until the first read; after that the file is only written, never read again.
        /// </summary>
        private static bool? _isRing;

        private readonly CheckBox chkRing;

        /// <summary>
        /// 收款成功时是否播放提示音：kept in ring.setting beside the program, "1" or "0"; on by default.
        /// </summary>
        public static bool IsRing
        {
            get
            {
                if (!_isRing.HasValue)
                {
                    // A missing file means on, and so does any content other than 0 after
                    // trimming, even empty content.
                    _isRing = !File.Exists(SettingPath) || File.ReadAllText(SettingPath).Trim() != "0";
                }
                return _isRing.Value;
            }
            set
            {
                _isRing = value;
                // Writes the file at once on every set, even when the value is unchanged.
                File.WriteAllText(SettingPath, value ? "1" : "0");
            }
        }

        public SettingRing() : base("提示音设置")
        {
            ClientSize = new Size(300, 120);

            chkRing = new CheckBox();
            chkRing.Name = "chkRing";
            chkRing.Text = "收款成功时播放提示音";
            chkRing.AutoSize = true;
            chkRing.Location = new Point(30, 25);
            chkRing.Checked = IsRing;
            Controls.Add(chkRing);

            Button btnOk = AddButton("btnOk", "确定", new Point(110, 75), DialogResult.None);
            btnOk.Click += btnOk_Click;
            Button btnCancel = AddButton("btnCancel", "取消", new Point(200, 75), DialogResult.Cancel);

            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Cancel skips this, so neither the cache nor the file changes.
            IsRing = chkRing.Checked;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
