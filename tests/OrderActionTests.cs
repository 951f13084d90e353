/*
 * These tests cover the menu actions on order rows: detail, printing, status update, cancel and
 * refund, together with the cases where an action is refused. Act selects the first row of a list,
 * clicks a menu item and pumps until the list is enabled. Where the result arrives later, the test
 * pumps again for the expected cell or message. Dialogs the action opens are answered by handlers
 * registered before Act, through Ui.Answer or the local Answer helper.
 */
using System.Linq;
using System.Windows.Forms;
using MelreRo.FenneVex.Module.MobilePay;
using MelreRo.FenneVex.Plugin.Cash;
using MelreRo.FenneVex.Plugin.Cash.Controls;
using MelreRo.FenneVex.Plugin.Cash.UI;
using Xunit;

namespace CashPlugIn.Tests
{
    public class OrderActionTests
    {
        /// <summary>Selects a row and clicks an item of the row's menu.</summary>
        static void Act(CashPlugInFrm form, string list, string menuItem)
        {
            // Only row 0 is ever selected. In these tests it is the order just paid or just
            // stored.
            var lv = Ui.Get<ListView>(form, list);
            lv.Items[0].Selected = true;
            Ui.Get<ToolStripMenuItem>(form, menuItem).PerformClick();
            // If the list never became disabled, this wait ends at once. Callers that need an
            // asynchronous result therefore pump again for it.
            Ui.Pump(() => lv.Enabled);
        }

        static void ShowWaterList(CashPlugInFrm form, int rows)
        {
            // The water list fills after the view is shown, so the helper waits until it holds the
            // given number of rows.
            Ui.Click(form, "lblWater");
            Ui.Pump(() => Ui.Get<ListView>(form, "lvWaterList").Items.Count == rows);
        }

        /// <summary>
        /// texts come in name/value pairs. For example, ("txtRefundMoney", "5", "txtReason", "退货")
        /// fills two text boxes before the button is clicked.
        /// </summary>
        static void Answer<T>(string button, params string[] texts) where T : Form
        {
            Ui.Answer<T>(dialog =>
            {
                for (int i = 0; i < texts.Length; i += 2) Ui.Find<TextBox>(dialog, texts[i]).Text = texts[i + 1];
                Ui.Find<Button>(dialog, button).PerformClick();
            });
        }

        [Fact]
        public void DetailShowsTheOrder()
        {
            Ui.Run(form =>
            {
                Ui.Pay(form, "12.5", 4);
                Act(form, "lvWaterPreview", "tsmiDetail");
                // The detail window is found among the open forms and must be the only one of its
                // type.
                var detail = System.Windows.Forms.Application.OpenForms.OfType<OrderDetailFrm>().Single();
                Assert.Equal(Ui.Cell(form, "lvWaterPreview", 0, 1), Ui.Find<Label>(detail, "lblValue0").Text);
                // lblValue2 shows the amount 12.5 with two decimals.
                Assert.Equal("12.50", Ui.Find<Label>(detail, "lblValue2").Text);
                detail.Close();
            });
        }

        [Fact]
        public void PrintWritesTheSlipAndMarksTheOrderPrinted()
        {
            Ui.Run(form =>
            {
                // The order is put straight into the store, 60 seconds old by default, without
                // going through the payment module.
                Ui.Order("PR1", "微信", 8);
                ShowWaterList(form, 1);
                // Column 8 of the water list shows whether the order has been printed.
                Assert.Equal("否", Ui.Cell(form, "lvWaterList", 0, 8));
                Act(form, "lvWaterList", "tsmiPrintShop");
                Act(form, "lvWaterList", "tsmiPrintCustom");
                // Tickets come back in file-name order. Names begin with a time stamp and a
                // counter, so the shop slip printed first comes first.
                var tickets = Ui.TicketTexts();
                Assert.Equal(2, tickets.Length);
                Assert.True(tickets[0].Contains("商户联") && tickets[0].Contains("PR1") && tickets[0].Contains("8.00"), tickets[0]);
                Assert.Contains("顾客联", tickets[1]);
                Assert.Equal("是", Ui.Cell(form, "lvWaterList", 0, 8));
                Assert.True(Ui.Store.GetOrderItemByOrderId("PR1").IsPrint);
            });
        }

        [Fact]
        public void UpdateStatusTakesTheServersState()
        {
            Ui.Run(form =>
            {
                Ui.Pay(form, "6", 4);
                string id = Ui.Cell(form, "lvWaterPreview", 0, 1);
                Act(form, "lvWaterPreview", "tsmiUpdateStatus");
                Assert.Equal("成功", Ui.Cell(form, "lvWaterPreview", 0, 6));
                // The order is cancelled in the payment module directly. Only a status update can
                // bring that state into the list.
                PayManager.Instance.CurrentMobilePay.Cancel(id);
                Act(form, "lvWaterPreview", "tsmiUpdateStatus");
                Ui.Pump(() => Ui.Cell(form, "lvWaterPreview", 0, 6) == "已撤销");
                // A cancelled order is kept with Is_Refund 1.
                Assert.Equal(1, Ui.Store.GetOrderItemByOrderId(id).Is_Refund);
            });
        }

        [Fact]
        public void CancelConfirmedMarksTheOrderCancelledUnderItsChannel()
        {
            Ui.Run(form =>
            {
                // The order is held unconfirmed, so it is still pending when Cancel is chosen.
                PayManager.Instance.CurrentMobilePay.ConfirmDelay = 60000;
                Ui.Click(form, "lblK8", "lblEnter");
                Ui.Key(form, Keys.Down);
                Ui.Click(form, "lblEnter");
                Ui.Pump(() => Ui.Get<ListView>(form, "lvWaterPreview").Items.Count == 1);
                string id = Ui.Cell(form, "lvWaterPreview", 0, 1);
                Answer<CancelFrm>("btnOk");
                Act(form, "lvWaterPreview", "tsmiCancel");
                Ui.Pump(() => Ui.Cell(form, "lvWaterPreview", 0, 6) == "已撤销");
                var order = Ui.Store.GetOrderItemByOrderId(id);
                Assert.Equal(1, order.Is_Refund);
                // The cancel reply carries a sequence number, which is stored on the order.
                Assert.False(string.IsNullOrEmpty(order.DeviceSeq));
                ShowWaterList(form, 1);
                Assert.Equal("微信", Ui.Cell(form, "lvWaterList", 0, 4));
                // Filtering the water list by the WeChat channel must still show the cancelled
                // order.
                Ui.Get<ToolStripMenuItem>(form, "toolStripMenuItemWXPay").PerformClick();
                Ui.Pump(() => Ui.Get<Label>(form, "lblWaterListCount").Text == "1" && !Ui.Get<Label>(form, "lblWaterListLoading").Visible);
                Assert.Equal(id, Ui.Cell(form, "lvWaterList", 0, 1));
            });
        }

        [Fact]
        public void RefundPaysBackPartAndPrintsBothSlips()
        {
            Ui.Run(form =>
            {
                Ui.Pay(form, "12.5", 4);
                string id = Ui.Cell(form, "lvWaterPreview", 0, 1);
                Answer<RefundFrm>("btnOk", "txtRefundMoney", "5", "txtReason", "退货");
                Act(form, "lvWaterPreview", "tsmiRefund");
                // There must be three tickets: the sale slip printed by Ui.Pay plus the customer
                // and shop refund slips.
                Ui.Pump(() => Ui.Cell(form, "lvWaterPreview", 0, 6) == "已退款" && Ui.TicketTexts().Length == 3);
                Assert.Equal("退款成功。", Ui.Messages.Single());
                var order = Ui.Store.GetOrderItemByOrderId(id);
                // Refunding 5 of 12.5 leaves 7.5 received.
                Assert.Equal(new float?[] { 5f, 7.5f }, new[] { order.RefundMoney, order.Pri_Paymoney });
                Assert.Contains(Ui.TicketTexts(), t => t.Contains("退款凭证（顾客联）") && t.Contains(id));
                Assert.Contains(Ui.TicketTexts(), t => t.Contains("退款凭证（商户联）") && t.Contains(id));
            });
        }

        [Fact]
        public void RefusedActions()
        {
            Ui.Run(form =>
            {
                Ui.Pay(form, "3", 4);
                Ui.Answer<RefundFrm>(dialog =>
                {
                    var money = Ui.Find<TextBox>(dialog, "txtRefundMoney");
                    // An empty amount, then 3.01, just above the 3 received. Each attempt is
                    // refused with a message and the dialog stays open, so the test finally clicks
                    // Cancel.
                    foreach (var text in new[] { "", "3.01" })
                    {
                        money.Text = text;
                        Ui.Find<Button>(dialog, "btnOk").PerformClick();
                    }
                    Ui.Find<Button>(dialog, "btnCancel").PerformClick();
                });
                Act(form, "lvWaterPreview", "tsmiRefund");
                Assert.Equal(new[] { "请输入退款金额！", "退款金额不能大于实收金额！" }, Ui.Messages);
                Assert.Equal("成功", Ui.Cell(form, "lvWaterPreview", 0, 6));
            });
            Ui.Run(form =>
            {
                // UNKNOWN exists only in the store, not in the payment module. The refund fails
                // with the reason the module gives, and Is_Refund stays 0.
                Ui.Order("UNKNOWN", "支付宝", 4);
                ShowWaterList(form, 1);
                Answer<RefundFrm>("btnOk");
                Act(form, "lvWaterList", "tsmiRefund");
                Ui.Pump(() => Ui.Messages.Count > 0);
                Assert.Equal("退款失败。失败原因：交易不存在", Ui.Messages.Single());
                Assert.Equal(0, Ui.Store.GetOrderItemByOrderId("UNKNOWN").Is_Refund);
            });
            Ui.Run(form =>
            {
                Ui.Order("BEST", "翼支付", 4);
                ShowWaterList(form, 1);
                // For a BestPay order no refund dialog may open; only a message is shown.
                Ui.Answer<RefundFrm>(dialog => Assert.Fail("no refund dialog for BestPay"));
                Act(form, "lvWaterList", "tsmiRefund");
                Assert.Equal("暂时不支持翼支付退款。", Ui.Messages.Single());
            });
            Ui.Run(form =>
            {
                Ui.Pay(form, "3", 4);
                // Job 1 with rule key 4 at value 0: cancelling is refused with a message before
                // any dialog opens.
                Ui.Answer<CancelFrm>(dialog => Assert.Fail("no cancel dialog without the right"));
                Act(form, "lvWaterPreview", "tsmiCancel");
                Assert.Equal("提示：您还未拥有该权限功能，请联系客服！", Ui.Messages.Single());
            }, 1, Ui.Rule(1, 1), Ui.Rule(4, 0));
        }
    }
}
