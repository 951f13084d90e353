/*
 * These tests drive the cashier form through Ui.Run. Each one gets a fresh form, order store and
 * ticket folder on the shared UI thread, clicks labels by their field names and sends key events
 * straight to the form. Payments are confirmed asynchronously by the payment module, so the tests
 * pump messages until the preview list or the counters show the result. Staff rights come from the
 * job and rule arguments of Ui.Run: the default, job 2 with no rules, opens every view. The
 * assertions read list cells, labels, recorded message-box texts and the ticket files written to
 * the run's folder.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MelreRo.FenneVex.Common;
using MelreRo.FenneVex.Module.MobilePay;
using MelreRo.FenneVex.Plugin.Cash.Controls;
using Xunit;

namespace CashPlugIn.Tests
{
    public class CashViewTests
    {
        [Fact]
        public void OpensOnTheCashViewAndKeepsRunning()
        {
            Ui.Run(form =>
            {
                // A newly shown form starts on the cash view, with the water view hidden and the
                // amount at "0".
                Assert.True(Ui.Get<Panel>(form, "plCashContentContainer").Visible);
                Assert.False(Ui.Get<Panel>(form, "plWaterContentContainer").Visible);
                Assert.Equal("0", Ui.Get<Label>(form, "lblMoney").Text);
                // The scroll-bar timer ticks every 100 ms; the form outlives several ticks.
                Ui.Wait(400);
                Assert.True(form.Visible);
            });
        }

        [Fact]
        public void MenuLabelsSwitchTheViewsWithinTheStaffRights()
        {
            Ui.Run(form =>
            {
                // Each click must leave exactly one of the four content panels visible. The loop
                // ends on Cash, so the form finishes on the view it opened with.
                foreach (var view in new[] { "Water", "Account", "Summary", "Cash" })
                {
                    Ui.Click(form, "lbl" + view);
                    Assert.True(Ui.Get<Panel>(form, "pl" + view + "ContentContainer").Visible, view);
                    Assert.Equal(1, new[] { "Cash", "Water", "Account", "Summary" }.Count(v => Ui.Get<Panel>(form, "pl" + v + "ContentContainer").Visible));
                }
            });
            // Job 1 with a rule list in which key 2 has value 0. Clicking Water must raise the
            // no-right message and leave the cash view in front. The message box is answered by
            // the handler that Ui.Run installs, so the test pumps until the text has been
            // recorded.
            Ui.Run(form =>
            {
                Ui.Click(form, "lblWater");
                Ui.Pump(() => Ui.Messages.Count > 0);
                Assert.Equal("您还未拥有该权限功能！", Ui.Messages.Single());
                Assert.True(Ui.Get<Panel>(form, "plCashContentContainer").Visible);
            }, 1, Ui.Rule(1, 1), Ui.Rule(2, 0), Ui.Rule(5, 1), Ui.Rule(31, 1));
            // Job 1 with no rules at all lets Water open. The refusal above therefore comes from
            // the rule list and not from job 1 alone.
            Ui.Run(form =>
            {
                Ui.Click(form, "lblWater");
                Assert.True(Ui.Get<Panel>(form, "plWaterContentContainer").Visible);
            }, 1);
        }

        [Fact]
        public void LogOutEmptiesTheListsAndLeavesTheTillReadyForASale()
        {
            Ui.Run(form =>
            {
                Ui.Pay(form, "8", 4);
                // K5 and Enter start a second sale and open the channel chooser, so LogOut is
                // tested while a sale is half done.
                Ui.Click(form, "lblK5", "lblEnter");
                Assert.True(Ui.Get<Control>(form, "payChannelControl").Visible);
                form.LogOut();
                Assert.Empty(Ui.Get<ListView>(form, "lvWaterPreview").Items);
                Assert.False(Ui.Get<Control>(form, "payChannelControl").Visible);
                Assert.True(Ui.Get<Label>(form, "lblK1").Enabled);
                // The list was emptied, so the new sale of 3 must be its only row. Column 2 holds
                // the amount.
                Ui.Pay(form, "3", 4);
                Assert.Equal("3", Ui.Cell(form, "lvWaterPreview", 0, 2));
            });
        }

        [Fact]
        public void AColourChangeOfTheHostRecoloursTheForm()
        {
            Ui.Run(form =>
            {
                // ColorService is a singleton that outlives the form, so the test keeps the
                // current colours and sets them back at the end.
                var normal = ColorService.Instance.NormalColor;
                var click = ColorService.Instance.ClickColor;
                ColorService.Instance.ChangeColor(Color.Red, Color.DarkRed);
                Assert.Equal(Color.Red, Ui.Get<Label>(form, "lblMoney").ForeColor);
                Assert.Equal(Color.Red, Ui.Get<Label>(form, "lblCash").ForeColor);
                ColorService.Instance.ChangeColor(normal, click);
            });
        }

        [Fact]
        public void KeypadAndKeyboardEnterAnAmount()
        {
            Ui.Run(form =>
            {
                var money = Ui.Get<Label>(form, "lblMoney");
                // Worked trace: K1, K2 and K00 give "1200". Back drops one character, leaving
                // "120". The period key gives "120." and NumPad5 gives "120.5".
                Ui.Click(form, "lblK1", "lblK2", "lblK00");
                Ui.Key(form, Keys.Back);
                Ui.Key(form, Keys.OemPeriod);
                Ui.Key(form, Keys.NumPad5);
                Assert.Equal("120.5", money.Text);
                // Keys typed on another view do not reach the amount.
                Ui.Click(form, "lblWater");
                Ui.Key(form, Keys.D9);
                Assert.Equal("120.5", money.Text);
            });
        }

        [Fact]
        public void APaymentShowsInThePreviewWithTheTotals()
        {
            Ui.Run(form =>
            {
                // Entering 12.5 and pressing Enter opens the chooser. One Down and Enter then pay;
                // the stored order's payment is expected to be WeChat.
                Ui.Click(form, "lblK1", "lblK2", "lblKDot", "lblK5", "lblEnter");
                Ui.Key(form, Keys.Down);
                Ui.Click(form, "lblEnter");
                // With ConfirmDelay at 300 ms, confirmation arrives later, so the test waits for
                // the success count to reach 1.
                Ui.Pump(() => Ui.Get<Label>(form, "lblSuccessCount").Text == "1");
                // The expected texts of columns 2, 3, 6 and 7 of the newest preview row.
                Assert.Equal(new[] { "12.5", "12.5", "成功", "是" }, new[] { 2, 3, 6, 7 }.Select(c => Ui.Cell(form, "lvWaterPreview", 0, c)));
                Assert.Equal("12.5", Ui.Get<Label>(form, "lblCashAmount").Text);
                // Column 1 of the preview holds the order id, which is used to look the order up
                // in the store.
                var order = Ui.Store.GetOrderItemByOrderId(Ui.Cell(form, "lvWaterPreview", 0, 1));
                Assert.Equal("微信", order.Payment);
                // A ticket containing the order id shows that the sale printed a slip.
                Assert.Contains(Ui.TicketTexts(), t => t.Contains(order.OrderId));
            });
        }

        [Fact]
        public void TheRingChoiceIsKept()
        {
            Ui.Run(form =>
            {
                // ring is the opposite of the current setting, so the choice always changes. shown
                // starts equal to ring, so the check below fails if the dialog never opened.
                bool ring = !SettingRing.IsRing, shown = ring;
                // The answer is registered before the click. The dialog is then answered from the
                // timer that Ui.Run starts.
                Ui.Answer<SettingRing>(dialog =>
                {
                    var box = Ui.Find<CheckBox>(dialog, "chkRing");
                    shown = box.Checked;
                    box.Checked = ring;
                    Ui.Find<Button>(dialog, "btnOk").PerformClick();
                });
                Ui.Click(form, "lblRingSetting");
                // The dialog opened on the choice kept.
                Assert.Equal(!ring, shown);
                Assert.Equal(ring, SettingRing.IsRing);
                // The choice is kept as "1" or "0" in ring.setting beside the program.
                Assert.Equal(ring ? "1" : "0", File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ring.setting")));
            });
        }

        [Fact]
        public void PaymentsThatAreRefusedOrBackedOut()
        {
            Ui.Run(form =>
            {
                var channels = Ui.Get<Control>(form, "payChannelControl");
                // With the amount still 0, Enter must not open the chooser.
                Ui.Click(form, "lblEnter");
                Assert.False(channels.Visible);

                // An Alipay coupon whose minimum is above the amount.
                Ui.Click(form, "lblK1", "lblK2", "lblEnter");
                // Ui.Run configures one Alipay coupon with a minimum of 50. An amount of 12 is
                // below it, so paying is refused with that message and no row is added.
                Ui.Click(Ui.Find<Label>(channels, "lblCoupon"));
                Ui.Click(form, "lblEnter");
                Assert.Equal("付款金额小于单品优惠最低消费金额", Ui.Messages.Single());
                Assert.Empty(Ui.Get<ListView>(form, "lvWaterPreview").Items);

                // Esc while choosing backs out to a new sale.
                Ui.Key(form, Keys.Escape);
                Assert.False(channels.Visible);
                Assert.Equal("0", Ui.Get<Label>(form, "lblMoney").Text);

                // Esc while the buyer has not yet confirmed cancels the payment.
                PayManager.Instance.CurrentMobilePay.ConfirmDelay = 60000;
                // 9, Enter, Enter pays on the channel preselected in the chooser, without any
                // Down.
                Ui.Click(form, "lblK9", "lblEnter", "lblEnter");
                Ui.Pump(() => Ui.Get<ListView>(form, "lvWaterPreview").Items.Count == 1);
                Assert.Equal("待付款", Ui.Cell(form, "lvWaterPreview", 0, 6));
                Ui.Key(form, Keys.Escape);
                // The payment is cancelled, and the success count must stay at 0.
                Ui.Pump(() => Ui.Cell(form, "lvWaterPreview", 0, 6) == "已撤销");
                Assert.Equal("0", Ui.Get<Label>(form, "lblSuccessCount").Text);
            });
        }
    }
}
