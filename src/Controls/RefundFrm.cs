/*
 * Refund dialog for one row of the order list. The constructor reads the order id, amount and
 * received amount from cells 1 to 3 and the pay time from the given cell, stacks read-only lines
 * and four text boxes down the form, and sizes the form to fit. OK validates the refund amount and
 * fills the four properties with trimmed input only when it passes, so the caller reads them after
 * a DialogResult of OK.
 */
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
    public class RefundFrm : DialogForm
    {
        private readonly string _priPaymoney;
        private readonly TextBox txtRefundMoney;
        private readonly TextBox txtReason;
        private readonly TextBox txtShopAccount;
        private readonly TextBox txtShopPassword;
        /// <summary>
        /// Running y of the next row: each info line adds 26 and each input 32. Five lines and the
        /// 8-pixel gap give 158 and four inputs give 286, so the buttons sit at 296 and the form is
        /// 341 high.
        /// </summary>
        private int _top = 20;

        public RefundFrm(ListViewItem item, int orderStatusIndex, PayTypeEnum payType) : base("退款")
        {
            _priPaymoney = SubText(item, 3).Trim();


            AddInfo("lblOrderId", "订单号：", SubText(item, 1));
            AddInfo("lblMoney", "金额：", SubText(item, 2));
            AddInfo("lblPriPaymoney", "实收金额：", _priPaymoney);
            AddInfo("lblPayType", "支付方式：", GetPayTypeName(payType));
            AddInfo("lblPayTime", "支付时间：", GetPayTime(SubText(item, orderStatusIndex)));
            _top += 8;
            // Prefilled with the received amount, so pressing OK without editing asks for a full
            // refund.
            txtRefundMoney = AddInput("txtRefundMoney", "退款金额：", _priPaymoney);
            txtReason = AddInput("txtReason", "退款原因：", string.Empty);
            txtShopAccount = AddInput("txtShopAccount", "商户账号：", string.Empty);
            txtShopPassword = AddInput("txtShopPassword", "商户密码：", string.Empty);
            txtShopPassword.PasswordChar = '*';

            // No DialogResult, so the form stays open until btnOk_Click passes every check.
            Button btnOk = AddButton("btnOk", "确定", new Point(150, _top + 10), DialogResult.None);
            btnOk.Click += btnOk_Click;
            Button btnCancel = AddButton("btnCancel", "取消", new Point(240, _top + 10), DialogResult.Cancel);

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
            AddLabel(name, caption + value, new Point(30, _top));
            _top += 26;
        }

        private TextBox AddInput(string name, string caption, string value)
        {
            AddLabel(string.Empty, caption, new Point(30, _top + 4));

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
            // Parsed with the invariant culture, so the decimal mark is a dot; zero and negative
            // amounts are refused.
            if (!decimal.TryParse(refundText, NumberStyles.Number, CultureInfo.InvariantCulture, out refundMoney) || refundMoney <= 0)
            {
                LFMessageBox.Show("退款金额格式不正确！", "提示");
                return;
            }
            // With 15.00 received, 15.01 is refused and 15 is accepted.
            if (refundMoney > ParseMoney(_priPaymoney))
            {
                LFMessageBox.Show("退款金额不能大于实收金额！", "提示");
                return;
            }

            // The text as typed is kept, not the parsed value: "15" stays "15".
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
            // A failed parse leaves 0, so any received amount that does not parse makes every
            // positive refund too large.
            decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out value);
            return value;
        }

        private static string GetPayTime(string text)
        {
            int unixTime;
            // Only a positive whole number is read as Unix seconds; any other cell text, including
            // null, is shown unchanged.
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
                    // Values without a case show their enum name, or the number if the value has
                    // no name.
                    return payType.ToString();
            }
        }
    }
}
