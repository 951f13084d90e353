/*
 * Settlement dialog that totals each payment channel's orders from a start time up to the moment
 * it opens, shows those totals, and on confirm stores them as a settlement record and prints its
 * voucher. The constructor fixes the period and fills two arrays indexed like ChannelNames and
 * ChannelPayments. InitControls lays out one label per channel from those arrays, and btnOk_Click
 * copies the same arrays into the record, so indexes 0 to 4 must keep the same channel order
 * everywhere.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MelreRo.FenneVex.Application;
using MelreRo.FenneVex.Common;
using MelreRo.FenneVex.Domain.Enum;
using MelreRo.FenneVex.Domain.Model;

namespace MelreRo.FenneVex.Plugin.Cash.Controls
{
    /// <summary>
    /// 结算
    /// </summary>
    public class AccountFrm : DialogForm
    {
        private static readonly string[] ChannelNames = { "支付宝", "微信", "百度钱包", "翼支付", "现金" };
        /// <summary>
        /// These are the payment values used in the query. They match the display names except for
        /// cash, which is queried as "cash" and shown as 现金.
        /// </summary>
        private static readonly string[] ChannelPayments = { "支付宝", "微信", "百度钱包", "翼支付", "cash" };

        private readonly ICashWaterService _cashWaterService;
        private readonly int _startTime;
        private readonly int _endTime;
        private readonly int[] _paidNums = new int[5];
        private readonly decimal[] _amounts = new decimal[5];

        public AccountFrm(string date, ICashWaterService cashWaterService, ICashService cashService) : base("结算")
        {
            _cashWaterService = cashWaterService;

            DateTime start = DateTime.Parse(date);
            // The period ends at the moment the dialog is built, not when the user confirms.
            DateTime end = DateTime.Now;
            _startTime = UnixTimeUtil.GetUnixTime(start);
            _endTime = UnixTimeUtil.GetUnixTime(end);

            // A period runs up to the second before its end: the next one starts there.
            for (int i = 0; i < ChannelPayments.Length; i++)
            {
                WaterOrderInfo info = new WaterOrderInfo();
                // Only the totals written into info are used, so a page size of 1 keeps the
                // fetched list small. Example: a start of 08:00:00 with the dialog opened at
                // 18:00:00 counts orders through 17:59:59, while the record stores 18:00:00 as its
                // end.
                _cashWaterService.GetOrderList(null, ChannelPayments[i], -1, _startTime, _endTime - 1, info, new Page { CurrentPage = 1, PageSize = 1 });
                _paidNums[i] = info.OrderNum;
                _amounts[i] = info.Amount;
            }

            InitControls(start.ToString("yyyy-MM-dd HH:mm:ss"), end.ToString("yyyy-MM-dd HH:mm:ss"));
        }

        private void InitControls(string startText, string endText)
        {
            ClientSize = new Size(320, 290);

            int top = 20;
            AddLabel("lblStartTime", "开始时间：" + startText, new Point(30, top));
            top += 28;
            AddLabel("lblEndTime", "结束时间：" + endText, new Point(30, top));
            top += 38;
            // Each channel label sits 28 pixels below the previous one, and the buttons are placed
            // 12 pixels below the last label.
            for (int i = 0; i < ChannelNames.Length; i++)
            {
                AddLabel("lblChannel" + i, string.Format("{0}：{1}元 / {2}笔", ChannelNames[i], _amounts[i].ToString("F2"), _paidNums[i]), new Point(30, top));
                top += 28;
            }

            // DialogResult.None keeps this button from closing the dialog by itself; btnOk_Click
            // closes it only after the record is stored.
            Button btnOk = AddButton("btnOk", "确认结算", new Point(110, top + 12), DialogResult.None);
            btnOk.Size = new Size(90, 30);
            btnOk.Click += btnOk_Click;
            Button btnCancel = AddButton("btnCancel", "取消", new Point(210, top + 12), DialogResult.Cancel);
            btnCancel.Size = new Size(90, 30);

            CancelButton = btnCancel;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            SettlementItem item = new SettlementItem
            {
                GuidValue = Guid.NewGuid().ToString(),
                StartTime = _startTime,
                EndTime = _endTime,
                Alipay_paid_num = _paidNums[0],
                Alipay_total_pri_paymoney = (float)_amounts[0],
                Wxpay_paid_num = _paidNums[1],
                Wxpay_total_pri_paymoney = (float)_amounts[1],
                Bdpay_paid_num = _paidNums[2],
                Bdpay_total_pri_paymoney = (float)_amounts[2],
                Bestpay_paid_num = _paidNums[3],
                Bestpay_total_pri_paymoney = (float)_amounts[3],
                Cashpay_paid_num = _paidNums[4],
                Cashpay_total_pri_paymoney = (float)_amounts[4],
                PrintStatus = 0
            };

            _cashWaterService.UpdateSettlement(item);
            // The record is first saved with PrintStatus 0 and saved again as 1 only when printing
            // succeeds, so a failed print still leaves the settlement stored. Reading .Result
            // makes the UI thread wait for the print.
            if (_cashWaterService.PrintSettlementVoucher(item, false).Result == ResultCode.Success)
            {
                item.PrintStatus = 1;
                _cashWaterService.UpdateSettlement(item);
            }

            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
