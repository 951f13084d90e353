using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using MelreRo.FenneVex.Common;
using MelreRo.FenneVex.Domain.Enum;

namespace MelreRo.FenneVex.Plugin.Cash.Controls
{
    /// <summary>
    /// 退款
    /// </summary>
    public class RefundFrm : Form
    {
        private readonly string _priPaymoney;
        private readonly TextBox txtRefundMoney;
        private readonly TextBox txtReason;
        private readonly TextBox txtShopAccount;
        private readonly TextBox txtShopPassword;
        private int _top = 20;

        public RefundFrm(ListViewItem item, int orderStatusIndex, PayTypeEnum payType)
        {
            _priPaymoney = GetSubText(item, 3).Trim();

            Text = "退款";
            Font = new Font("Microsoft YaHei", 9F);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;

            AddInfo("lblOrderId", "订单号：", GetSubText(item, 1));
            AddInfo("lblMoney", "金额：", GetSubText(item, 2));
            AddInfo("lblPriPaymoney", "实收金额：", _priPaymoney);
            AddInfo("lblPayType", "支付方式：", GetPayTypeName(payType));
            AddInfo("lblPayTime", "支付时间：", GetPayTime(GetSubText(item, orderStatusIndex)));
            _top += 8;
            txtRefundMoney = AddInput("txtRefundMoney", "退款金额：", _priPaymoney);
            txtReason = AddInput("txtReason", "退款原因：", string.Empty);
            txtShopAccount = AddInput("txtShopAccount", "商户账号：", string.Empty);
            txtShopPassword = AddInput("txtShopPassword", "商户密码：", string.Empty);
            txtShopPassword.PasswordChar = '*';

            Button btnOk = new Button();
            btnOk.Name = "btnOk";
            btnOk.Text = "确定";
            btnOk.Size = new Size(80, 28);
            btnOk.Location = new Point(150, _top + 10);
            btnOk.Click += btnOk_Click;
            Controls.Add(btnOk);

            Button btnCancel = new Button();
            btnCancel.Name = "btnCancel";
            btnCancel.Text = "取消";
            btnCancel.Size = new Size(80, 28);
            btnCancel.Location = new Point(240, _top + 10);
            btnCancel.DialogResult = DialogResult.Cancel;
            Controls.Add(btnCancel);

            AcceptButton = btnOk;
            CancelButton = btnCancel;
            ClientSize = new Size(350, _top + 55);
        }

        public string RefundMoney { get; private set; }

        public string Reason { get; private set; }

        public string ShopAccount { get; private set; }

        public string ShopPassword { get; private set; }

        private void AddInfo(string name, string caption, string value)
        {
            Label label = new Label();
            label.Name = name;
            label.Text = caption + value;
            label.AutoSize = true;
            label.Location = new Point(30, _top);
            Controls.Add(label);
            _top += 26;
        }

        private TextBox AddInput(string name, string caption, string value)
        {
            Label label = new Label();
            label.Text = caption;
            label.AutoSize = true;
            label.Location = new Point(30, _top + 4);
            Controls.Add(label);

            TextBox textBox = new TextBox();
            textBox.Name = name;
            textBox.Text = value;
            textBox.Location = new Point(110, _top);
            textBox.Size = new Size(210, 24);
            Controls.Add(textBox);
            _top += 32;
            return textBox;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            string refundText = txtRefundMoney.Text.Trim();
            if (refundText.Length == 0)
            {
                LFMessageBox.Show("请输入退款金额！", "提示");
                return;
            }
            decimal refundMoney;
            if (!decimal.TryParse(refundText, NumberStyles.Number, CultureInfo.InvariantCulture, out refundMoney) || refundMoney <= 0)
            {
                LFMessageBox.Show("退款金额格式不正确！", "提示");
                return;
            }
            if (refundMoney > ParseMoney(_priPaymoney))
            {
                LFMessageBox.Show("退款金额不能大于实收金额！", "提示");
                return;
            }

            RefundMoney = refundText;
            Reason = txtReason.Text.Trim();
            ShopAccount = txtShopAccount.Text.Trim();
            ShopPassword = txtShopPassword.Text.Trim();
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>The received amount; blank counts as 0.</summary>
        private static decimal ParseMoney(string text)
        {
            decimal value;
            decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out value);
            return value;
        }

        private static string GetPayTime(string text)
        {
            int unixTime;
            if (int.TryParse((text ?? string.Empty).Trim(), out unixTime) && unixTime > 0)
            {
                return UnixTimeUtil.UnixTimeToDateTime(unixTime);
            }
            return text;
        }

        private static string GetPayTypeName(PayTypeEnum payType)
        {
            switch (payType)
            {
                case PayTypeEnum.AliPay:
                    return "支付宝";
                case PayTypeEnum.WxPay:
                    return "微信";
                case PayTypeEnum.BdPay:
                    return "百度钱包";
                case PayTypeEnum.BestPay:
                    return "翼支付";
                case PayTypeEnum.Cash:
                    return "现金";
                default:
                    return payType.ToString();
            }
        }

        private static string GetSubText(ListViewItem item, int index)
        {
            if (item == null || index < 0 || index >= item.SubItems.Count)
            {
                return string.Empty;
            }
            return item.SubItems[index].Text ?? string.Empty;
        }
    }
}
