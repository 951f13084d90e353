/*
 * These tests cover settling the till on sign-out, paging and reprinting the settlement list, the
 * per-channel summary and the signature of server requests. Settle registers an answer for the
 * settlement dialog, clicks sign-out and waits until the list has the expected number of rows.
 * Orders are put straight into the store with Ui.Order, dated seconds in the past, so that they
 * fall inside or outside a settlement period as each test needs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using MelreRo.FenneVex.Common;
using MelreRo.FenneVex.Domain.Model;
using MelreRo.FenneVex.Plugin.Cash;
using MelreRo.FenneVex.Plugin.Cash.Controls;
using Xunit;

namespace CashPlugIn.Tests
{
    public class SettlementTests
    {
        static string[] Row(CashPlugInFrm form, int row)
        {
            // Row returns the six cells in columns 3 to 8 of a settlement row.
            return Enumerable.Range(3, 6).Select(c => Ui.Cell(form, "lvAccountList", row, c)).ToArray();
        }

        static void Settle(CashPlugInFrm form, string button, int rows)
        {
            Ui.Answer<AccountFrm>(dialog => Ui.Find<Button>(dialog, button).PerformClick());
            Ui.Click(form, "lblSignOut");
            Ui.Pump(() => Ui.Get<ListView>(form, "lvAccountList").Items.Count == rows);
        }

        [Fact]
        public void SettlingStoresThePeriodSinceTheLastSettlement()
        {
            Ui.Run(form =>
            {
                Ui.Order("A1", "支付宝", 10, ago: 30);
                Ui.Order("X1", "微信", 20, ago: 30);
                // C1 is a cash sale of 5 marked with Is_Refund 2. The next line records 2 refunded
                // on it, so the cash cell below expects 5 − 2 = 3 over one order.
                Ui.Order("C1", "cash", 5, isRefund: 2, ago: 30);
                Ui.Store.UpdateOrderWaterItem(new OrderItem { OrderId = "C1", RefundMoney = 2 });
                Ui.Click(form, "lblAccount");
                // Opening the list before any settlement shows no rows.
                Assert.Empty(Ui.Get<ListView>(form, "lvAccountList").Items);
                // An order paid in the second the settlement ends belongs to the next one.
                Ui.Pump(() => DateTime.Now.Millisecond < 500);
                Ui.Order("A2", "支付宝", 4, ago: 0);
                Settle(form, "btnOk", 1);
                Assert.Equal(new[] { "10/1", "20/1", "0/0", "0/0", "3/1", "已打印" }, Row(form, 0));
                Assert.Contains("结算单", Ui.TicketTexts().Single());

                // Waiting over a second makes the next period start in a later second. It then
                // holds only A2, giving "4/1", shown as the newest row 0.
                Ui.Wait(1100);
                Settle(form, "btnOk", 2);
                Assert.Equal(new[] { "4/1", "0/0", "0/0", "0/0", "0/0", "已打印" }, Row(form, 0));
                // Cancelling the dialog adds no settlement, so the store still holds two.
                Settle(form, "btnCancel", 2);
                Assert.Equal(2, Ui.Store.GetSettlementItemList(new Page { CurrentPage = 1, PageSize = 10 }).Count);
            });
        }

        [Fact]
        public void TheSettlementListPagesAndReprints()
        {
            Ui.Run(form =>
            {
                int now = UnixTimeUtil.GetUnixTime(DateTime.Now);
                for (int i = 0; i < 15; i++)
                {
                    // Fifteen settlements, one minute apart and all within the last two hours; G14
                    // is the newest.
                    Ui.Store.UpdateSettlement(new SettlementItem { GuidValue = "G" + i, StartTime = now - 7200 + i * 60, EndTime = now - 7140 + i * 60 });
                }
                Ui.Click(form, "lblAccount");
                var list = Ui.Get<ListView>(form, "lvAccountList");
                // The first page shows 14 rows, newest first, so G0 is alone on the second page.
                Ui.Pump(() => list.Items.Count == 14);
                Assert.Equal("G14", list.Items[0].Text);
                Assert.Equal("未打印", Ui.Cell(form, "lvAccountList", 0, 8));
                Ui.Click(Ui.Find<Label>(Ui.Get<Control>(form, "AccountPage"), "lblNext"));
                Ui.Pump(() => list.Items.Count == 1);
                Assert.Equal("G0", list.Items[0].Text);

                list.Items[0].Selected = true;
                Ui.Get<ToolStripMenuItem>(form, "tmsPrint").PerformClick();
                // The test waits for a single ticket and for the reprint to mark G0 as printed.
                Ui.Pump(() => Ui.TicketTexts().Length == 1 && Ui.Store.GetSettlement("G0").PrintStatus == 1);
                Assert.Contains("重打", Ui.TicketTexts()[0]);
                // The reprint shows G0's end time, now − 7140.
                Assert.Contains(UnixTimeUtil.UnixTimeToDateTime(now - 7140), Ui.TicketTexts()[0]);
            });
        }

        [Fact]
        public void TheSummaryAddsUpEachChannelAndPrints()
        {
            Ui.Run(form =>
            {
                // With the Baidu channel switched off, its section is left out of the summary,
                // though S4 still counts in the totals.
                GlobalCacheService.Instance.ShopConfig.BD_C = 0;
                Ui.Order("S1", "支付宝", 10);
                Ui.Order("S2", "支付宝", 6, isRefund: 2);
                Ui.Store.UpdateOrderWaterItem(new OrderItem { OrderId = "S2", RefundMoney = 2 });
                Ui.Order("S3", "微信", 20);
                Ui.Order("S4", "百度钱包", 7);
                Ui.Order("S5", "cash", 5, payStatus: 2);
                Ui.Order("S6", "翼支付", 3, isRefund: 1);
                Ui.Click(form, "lblSummary");
                var body = Ui.Get<Label>(form, "lblSummaryBody");
                Ui.Click(form, "lblSummarySearch");
                Ui.Pump(() => body.Text.Contains("总金额"));
                Assert.Contains("支付宝：", body.Text);
                Assert.DoesNotContain("百度钱包：", body.Text);
                // Worked sums: Alipay success is S1 + S2 = 10 + 6 = 16.00 over 2 orders. The total
                // is 10 + 6 + 20 + 7 = 43.00 over 4 orders, without the unpaid cash S5 or the
                // cancelled S6. Received is 43 − 2 = 41.00.
                Assert.Contains("成功      2       16.00", body.Text);
                Assert.Contains("已退      1       2.00", body.Text);
                Assert.Contains("总金额：43.00    成功订单：4", body.Text);
                Assert.Contains("实收总计：41.00    退款总计：2.00", body.Text);
                Ui.Click(form, "lblSummaryPrint");
                Assert.Contains("总金额：43.00", Ui.TicketTexts().Single());

                var start = Ui.Get<DateTimePicker>(form, "dtpStateTime");
                var end = Ui.Get<DateTimePicker>(form, "dtpEndTime");
                // An end date in another month is refused with a message, and the end picker is
                // set back to the start's date.
                end.Value = DateTime.Today.AddMonths(1);
                Assert.Equal("不能跨月份查询！", Ui.Messages.Single());
                Assert.Equal(start.Text, end.Text);

                start.Value = DateTime.Today.AddYears(-1);
                Assert.Equal(start.Text, end.Text);
                // After both dates move a year back, the search finds none of today's orders.
                Ui.Click(form, "lblSummarySearch");
                Ui.Pump(() => body.Text.Contains("总金额：0.00    成功订单：0"));
            });
        }

        [Fact]
        public void TheRequestSignSortsTheSetParameters()
        {
            Ui.Run(form =>
            {
                // guid is empty, so it is left out. The other keys are sorted (apikey, nonce_str,
                // time_s), joined as key=value with &, and "&key=secret" is appended. The result
                // is the upper-case hex MD5 of that string.
                var parameters = new Dictionary<string, string> { { "time_s", "2026-12-01" }, { "apikey", "k" }, { "guid", "" }, { "nonce_str", "n" } };
                // The private method is reached by reflection through Ui.Call.
                string sign = (string)Ui.Call(form, "GetParameterSignString", parameters, "secret");
                using (var md5 = MD5.Create())
                {
                    var hash = md5.ComputeHash(Encoding.UTF8.GetBytes("apikey=k&nonce_str=n&time_s=2026-12-01&key=secret"));
                    Assert.Equal(string.Concat(hash.Select(b => b.ToString("X2"))), sign);
                }
            });
        }
    }
}
