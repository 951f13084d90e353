/*
 * Confirmation dialog for cancelling an order, showing the given row's entries at index 1 and 2 as
 * the order id and the amount. It also holds the types that the cancel request's reply is parsed
 * into.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MelreRo.FenneVex.Plugin.Cash.Controls
{
    /// <summary>
    /// 撤销订单确认
    /// </summary>
    public class CancelFrm : DialogForm
    {
        public CancelFrm(ListViewItem item) : base("撤销订单")
        {
            ClientSize = new Size(320, 170);

            AddLabel("lblOrderId", "订单号：" + SubText(item, 1), new Point(30, 20));
            AddLabel("lblMoney", "金额：" + SubText(item, 2), new Point(30, 48));
            AddLabel("lblConfirm", "确定撤销该订单吗？", new Point(30, 80));

            Button btnOk = AddButton("btnOk", "确定", new Point(130, 122), DialogResult.OK);
            Button btnCancel = AddButton("btnCancel", "取消", new Point(220, 122), DialogResult.Cancel);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        /// <summary>
        /// 设备信息返回
        /// </summary>
        public class DeviceInfoRsp
        {
            /// <summary>
            /// This value is compared with ResultCode.Success to decide whether the cancellation
            /// went through.
            /// </summary>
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
