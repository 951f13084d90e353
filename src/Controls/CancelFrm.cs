using System.Drawing;
using System.Windows.Forms;

namespace MelreRo.FenneVex.Plugin.Cash.Controls
{
    /// <summary>
    /// 撤销订单确认
    /// </summary>
    public class CancelFrm : Form
    {
        public CancelFrm(ListViewItem item)
        {
            Text = "撤销订单";
            Font = new Font("Microsoft YaHei", 9F);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(320, 170);

            AddLabel("lblOrderId", "订单号：" + GetSubText(item, 1), 20);
            AddLabel("lblMoney", "金额：" + GetSubText(item, 2), 48);
            AddLabel("lblConfirm", "确定撤销该订单吗？", 80);

            Button btnOk = new Button();
            btnOk.Name = "btnOk";
            btnOk.Text = "确定";
            btnOk.Size = new Size(80, 28);
            btnOk.Location = new Point(130, 122);
            btnOk.DialogResult = DialogResult.OK;
            Controls.Add(btnOk);

            Button btnCancel = new Button();
            btnCancel.Name = "btnCancel";
            btnCancel.Text = "取消";
            btnCancel.Size = new Size(80, 28);
            btnCancel.Location = new Point(220, 122);
            btnCancel.DialogResult = DialogResult.Cancel;
            Controls.Add(btnCancel);

            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        private void AddLabel(string name, string text, int top)
        {
            Label label = new Label();
            label.Name = name;
            label.Text = text;
            label.AutoSize = true;
            label.Location = new Point(30, top);
            Controls.Add(label);
        }

        private static string GetSubText(ListViewItem item, int index)
        {
            if (item == null || index >= item.SubItems.Count)
            {
                return string.Empty;
            }
            return item.SubItems[index].Text;
        }

        /// <summary>
        /// 设备信息返回
        /// </summary>
        public class DeviceInfoRsp
        {
            public int result_code { get; set; }
            public string result_message { get; set; }
            public DeviceData data { get; set; }
        }

        public class DeviceData
        {
            public string seq { get; set; }
        }
    }
}
