/*
 * Read-only detail view of one order: GetRows turns the order into pairs of caption and text, and
 * the constructor lays them out as a two-column table with one 26-pixel row per pair. Captions are
 * right-aligned in a 100-pixel column, and a close button sits below the table.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MelreRo.FenneVex.Application;
using MelreRo.FenneVex.Common;
using MelreRo.FenneVex.Domain.Model;
using MelreRo.FenneVex.Plugin.Cash.Controls;

namespace MelreRo.FenneVex.Plugin.Cash.UI
{
    /// <summary>
    /// 订单详情
    /// </summary>
    public class OrderDetailFrm : DialogForm
    {
        public OrderDetailFrm(ICashService cashService, IntPtr mainHandle, OrderItem order) : base("订单详情")
        {
            ClientSize = new Size(420, 470);

            List<KeyValuePair<string, string>> rows = GetRows(order);

            TableLayoutPanel table = new TableLayoutPanel();
            table.ColumnCount = 2;
            table.RowCount = rows.Count;
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            table.Location = new Point(15, 15);
            // Fifteen rows make the table 390 high, so it ends at 405 inside the 470-pixel form,
            // above the button at 430.
            table.Size = new Size(390, rows.Count * 26);

            for (int i = 0; i < rows.Count; i++)
            {
                table.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
                table.Controls.Add(CreateLabel("lblName" + i, rows[i].Key + "：", ContentAlignment.MiddleRight), 0, i);
                table.Controls.Add(CreateLabel("lblValue" + i, rows[i].Value, ContentAlignment.MiddleLeft), 1, i);
            }
            Controls.Add(table);

            // Closes through its own handler rather than a DialogResult; as CancelButton it also
            // answers Esc.
            Button btnClose = AddButton("btnClose", "关闭", new Point(ClientSize.Width - 95, ClientSize.Height - 40), DialogResult.None);
            btnClose.Click += (sender, e) => Close();
            CancelButton = btnClose;
        }

        /// <summary>
        /// Docked to fill its cell, so the alignment places the text within the full row height and
        /// column width.
        /// </summary>
        private static Label CreateLabel(string name, string text, ContentAlignment align)
        {
            Label label = new Label();
            label.Name = name;
            label.Text = text;
            label.AutoSize = false;
            label.Dock = DockStyle.Fill;
            label.TextAlign = align;
            return label;
        }

        private static List<KeyValuePair<string, string>> GetRows(OrderItem order)
        {
            List<KeyValuePair<string, string>> rows = new List<KeyValuePair<string, string>>();
            // Null values show as empty text.
            Action<string, string> add = (name, value) => rows.Add(new KeyValuePair<string, string>(name, value ?? string.Empty));
            add("订单号", order.OrderId);
            add("商户", order.ShopName);
            add("金额", FormatMoney(order.PayMoney));
            add("实收", FormatMoney(order.Pri_Paymoney));
            add("总金额", FormatMoney(order.TotalMoney));
            add("优惠券减免", FormatMoney(order.CouponDiscount));
            add("折扣减免", FormatMoney(order.StoreDiscount));
            add("活动", order.Dis_Name);
            add("支付方式", order.Payment);
            add("付款账号", order.Buyer_Account);
            add("下单时间", FormatTime(order.AddTime));
            add("支付时间", FormatTime(order.PayTime));
            add("状态", GetStatus(order));
            add("退款金额", FormatMoney(order.RefundMoney));
            add("退款原因", order.Reason);
            return rows;
        }

        private static string FormatMoney(float? money)
        {
            // Null money shows as 0.00; F2 uses the current culture's decimal mark.
            return (money ?? 0).ToString("F2");
        }

        private static string FormatTime(int? unixTime)
        {
            // A missing or non-positive time shows as empty.
            return unixTime.HasValue && unixTime.Value > 0 ? UnixTimeUtil.UnixTimeToDateTime(unixTime.Value) : string.Empty;
        }

        private static string GetStatus(OrderItem order)
        {
            // Refund flags are checked before the pay status, so a paid order that was later
            // refunded or revoked shows that state.
            if (order.Is_Refund == 1)
            {
                return "已撤销";
            }
            if (order.Is_Refund == 2)
            {
                return "已退款";
            }
            // Pay status 1 is success and 2 is failure; anything else, null included, shows as
            // awaiting payment.
            switch (order.PayStatus ?? 0)
            {
                case 1:
                    return "成功";
                case 2:
                    return "失败";
                default:
                    return "待付款";
            }
        }
    }
}
