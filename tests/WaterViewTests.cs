/*
 * Drives the cash plug-in form's order list ("water" list) through the Ui helper: each test seeds
 * orders with Ui.Order, opens the list by clicking lblWater, then waits with Ui.Pump for the
 * expected rows before it asserts. Ids and Pager read the list and the pager back as plain
 * strings, so the assertions compare arrays. The list shows 13 rows per page and five pager boxes,
 * which is where the page counts below come from.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using MelreRo.FenneVex.Module.MobilePay;
using Xunit;

namespace CashPlugIn.Tests
{
    public class WaterViewTests
    {
        /// <summary>
        /// Column 1 of every row holds the order id, so this returns the ids in display order.
        /// </summary>
        static string[] Ids(MelreRo.FenneVex.Plugin.Cash.CashPlugInFrm form)
        {
            return Ui.Get<ListView>(form, "lvWaterList").Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).ToArray();
        }

        /// <summary>
        /// Reads the five pager boxes lblNum1 to lblNum5 left to right; unused boxes read as "".
        /// </summary>
        static string[] Pager(MelreRo.FenneVex.Plugin.Cash.CashPlugInFrm form)
        {
            return Enumerable.Range(1, 5).Select(i => Ui.Get<Label>(form, "lblNum" + i).Text).ToArray();
        }

        [Fact]
        public void TheDaysOrdersShowNewestFirstWithTheirTotals()
        {
            Ui.Run(form =>
            {
                // ago spaces the orders so the newest-first order is W3, W2, W1; OLD is three days
                // back and falls outside the day's list.
                Ui.Order("W1", "支付宝", 10, ago: 300);
                Ui.Order("W2", "cash", 2.5f, ago: 200);
                Ui.Order("W3", "微信", 7, payStatus: 2, ago: 100);
                Ui.Order("OLD", "微信", 9, ago: 3 * 86400);
                Ui.Click(form, "lblWater");
                Ui.Pump(() => Ids(form).Length == 3);
                Assert.Equal(new[] { "W3", "W2", "W1" }, Ids(form));
                // Index 2 is the oldest row, W1. Column 3 shows the amount net of refunds, so it
                // also reads "10" here.
                var row = Ui.Get<ListView>(form, "lvWaterList").Items[2];
                Assert.Equal(new[] { "10", "10", "支付宝", "成功" }, new[] { 2, 3, 4, 6 }.Select(c => row.SubItems[c].Text));
                Assert.Equal("失败", Ui.Cell(form, "lvWaterList", 0, 6));
                Assert.Equal("3", Ui.Get<Label>(form, "lblWaterListCount").Text);
                // W3 failed, so only W1 and W2 count toward the total: 10 + 2.5 = "12.50" across 2
                // orders. The label's Tag holds the format string.
                Assert.Equal(string.Format(Ui.Get<Label>(form, "lblTotalEffectiveOrder").Tag.ToString(), "12.50", 2), Ui.Get<Label>(form, "lblTotalEffectiveOrder").Text);
            });
        }

        [Fact]
        public void PaymentStatusAndOrderIdFilters()
        {
            Ui.Run(form =>
            {
                Ui.Order("F1", "支付宝", 1);
                Ui.Order("F2", "微信", 2, payStatus: 2);
                Ui.Order("F3", "支付宝", 3, isRefund: 1);
                Ui.Click(form, "lblWater");
                Ui.Pump(() => Ids(form).Length == 3);
                Ui.Get<ToolStripMenuItem>(form, "toolStripMenuItemAliPay").PerformClick();
                // F1 and F3 are both Alipay; the refund flag on F3 does not remove it from the
                // channel filter.
                Ui.Pump(() => Ids(form).Length == 2);
                Assert.Equal(new[] { "F1", "F3" }, Ids(form).OrderBy(i => i));
                Ui.Get<ToolStripMenuItem>(form, "toolStripMenuItemAll").PerformClick();
                Ui.Pump(() => Ids(form).Length == 3);

                var status = Ui.Get<ComboBox>(form, "cbPayStatus");
                // Index 3 selects orders whose payStatus is 2 (F2 only). Index 4 selects refunded
                // orders with isRefund 1 (F3 only).
                status.SelectedIndex = 3;
                Ui.Click(form, "lblSearch");
                Ui.Pump(() => Ids(form).SequenceEqual(new[] { "F2" }));
                status.SelectedIndex = 4;
                Ui.Click(form, "lblSearch");
                Ui.Pump(() => Ids(form).SequenceEqual(new[] { "F3" }));
                status.SelectedIndex = 0;

                Ui.Get<TextBox>(form, "txtOrderId").Text = "F1";
                Ui.Click(form, "lblSearch");
                Ui.Pump(() => Ids(form).SequenceEqual(new[] { "F1" }));
                Ui.Get<TextBox>(form, "txtOrderId").Text = "NONE";
                Ui.Click(form, "lblSearch");
                // An id that matches nothing empties the list and shows the no-data tip.
                Ui.Pump(() => Ids(form).Length == 0);
                Assert.True(Ui.Get<Label>(form, "lblWaterListNodataTip").Visible);
            });
        }

        [Fact]
        public void ThePagerMovesThroughTwelvePages()
        {
            Ui.Run(form =>
            {
                // 156 orders at 13 per page make 12 pages. Later orders are newer, so page 1
                // starts at P155, page 2 at P142 and page 3 at P129.
                for (int i = 0; i < 13 * 12; i++) Ui.Order("P" + i, "cash", 1, ago: 1000 - i);
                Ui.Click(form, "lblWater");
                Ui.Pump(() => Ids(form).Length == 13);
                Assert.Equal(new[] { "1", "2", "...", "11", "12" }, Pager(form));
                Ui.Click(form, "lblNext");
                Ui.Pump(() => Ids(form)[0] == "P142");
                Assert.Equal(new[] { "1", "2", "...", "11", "12" }, Pager(form));
                Ui.Click(form, "lblNext");
                Ui.Pump(() => Ids(form)[0] == "P129");
                Assert.Equal(new[] { "3", "4", "...", "11", "12" }, Pager(form));
                Ui.Click(form, "lblPre");
                Ui.Pump(() => Ids(form)[0] == "P142");
                // Going back to page 2 keeps the current page inside the leading pair of boxes.
                Assert.Equal(new[] { "2", "3", "...", "11", "12" }, Pager(form));
                // With the pager at "2","3","...","11","12", box 4 is page 11, which starts at 155
                // - 13*10 = P25.
                Ui.Click(form, "lblNum4");
                Ui.Pump(() => Ids(form)[0] == "P25");
                Ui.Click(form, "lblLast");
                // Page 12 starts at P12, and the last five page numbers then fill all the boxes.
                Ui.Pump(() => Ids(form)[0] == "P12");
                Assert.Equal(new[] { "8", "9", "10", "11", "12" }, Pager(form));
            });
        }

        [Fact]
        public void AChannelFilterPagesAndANewSearchStartsOnPageOne()
        {
            Ui.Run(form =>
            {
                Ui.Order("C", "cash", 1, ago: 2000);
                // One cash order plus 15 Alipay orders make 16 rows, so there are 2 pages. A14
                // alone has isRefund 2.
                for (int i = 0; i < 15; i++) Ui.Order("A" + i, "支付宝", 1, isRefund: i == 14 ? 2 : 0, ago: 1000 - i);
                Ui.Click(form, "lblWater");
                Ui.Pump(() => Ids(form).Length == 13);
                Assert.Equal(new[] { "1", "2", "", "", "" }, Pager(form));
                // A blank pager box does nothing.
                Ui.Click(form, "lblNum3");
                Ui.Get<ToolStripMenuItem>(form, "toolStripMenuItemAliPay").PerformClick();
                Ui.Pump(() => Ui.Get<Label>(form, "lblWaterListCount").Text == "15");
                Ui.Click(form, "lblNext");
                // Page 2 of the 15 Alipay rows holds the two oldest, A1 and A0.
                Ui.Pump(() => Ids(form).SequenceEqual(new[] { "A1", "A0" }));
                Ui.Get<ComboBox>(form, "cbPayStatus").SelectedIndex = 5;
                Ui.Click(form, "lblSearch");
                // Index 5 selects the isRefund 2 order. The result has one row, which shows the
                // new search started again on page 1.
                Ui.Pump(() => Ids(form).SequenceEqual(new[] { "A14" }));
            });
        }

        [Fact]
        public void AFutureDateIsRefused()
        {
            Ui.Run(form =>
            {
                var picker = Ui.Get<DateTimePicker>(form, "dtpTime");
                // The picker rejects a date after today, posts this message and snaps back to
                // today.
                picker.Value = DateTime.Today.AddDays(2);
                Ui.Pump(() => Ui.Messages.Count > 0);
                Assert.Equal("只能选择小于今天日期！", Ui.Messages[0]);
                Assert.Equal(DateTime.Today, picker.Value.Date);
            });
        }

        [Fact]
        public void RefreshBringsTheStoreUpToDateFromTheServer()
        {
            Ui.Run(form =>
            {
                var gateway = PayManager.Instance.CurrentMobilePay;
                string id = "S" + Guid.NewGuid().ToString("N");
                // The gateway pays 20 and refunds 5 before the list is opened, so the local order
                // still shows the unrefunded amount.
                Assert.True(gateway.Pay(id, "支付宝", 20, null).Result.Success);
                Ui.Order(id, "支付宝", 20);
                Assert.Equal(RefundStatus.SUCCESS, gateway.Refund(new RefundInfo { OutTradeNo = id, RefundFee = "5" }).Result.Status);
                Ui.Click(form, "lblWater");
                Ui.Pump(() => Ids(form).Length == 1);
                Ui.Click(form, "lblRefreshData");
                // Refresh pulls the server state into the store: the row shows the refunded
                // status, the net 20 - 5 = 15 in column 3, and RefundMoney 5.
                Ui.Pump(() => Ui.Cell(form, "lvWaterList", 0, 6) == "已退款");
                Assert.Equal("15", Ui.Cell(form, "lvWaterList", 0, 3));
                Assert.Equal(5f, Ui.Store.GetOrderItemByOrderId(id).RefundMoney);
            });
        }
    }
}
