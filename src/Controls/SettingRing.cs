using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using MelreRo.FenneVex.Common;

namespace MelreRo.FenneVex.Plugin.Cash.Controls
{
    /// <summary>
    /// 提示音设置
    /// </summary>
    public class SettingRing : Form
    {
        private const string SettingFileName = "ring.setting";
        private static readonly object Sync = new object();
        private static bool? _isRing;

        private readonly CheckBox chkRing;
        private readonly Button btnOk;
        private readonly Button btnCancel;

        /// <summary>
        /// 收款成功时是否播放提示音
        /// </summary>
        public static bool IsRing
        {
            get
            {
                lock (Sync)
                {
                    if (!_isRing.HasValue)
                    {
                        _isRing = ReadSetting();
                    }
                    return _isRing.Value;
                }
            }
            set
            {
                lock (Sync)
                {
                    _isRing = value;
                    try
                    {
                        File.WriteAllText(GetSettingPath(), value ? "1" : "0");
                    }
                    catch (Exception ex)
                    {
                        LogUtil.BehaviorLog(string.Format("SettingRing save failed: {0}", ex.Message));
                    }
                }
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

        private static string GetSettingPath()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, SettingFileName);
        }

        private static bool ReadSetting()
        {
            try
            {
                string path = GetSettingPath();
                if (File.Exists(path))
                {
                    string value = File.ReadAllText(path).Trim();
                    if (value == "0")
                    {
                        return false;
                    }
                    if (value == "1")
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.BehaviorLog(string.Format("SettingRing read failed: {0}", ex.Message));
            }
            return true;
        }
    }
}
