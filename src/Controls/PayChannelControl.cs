/*
 * Payment panel of the cash plug-in. Active builds the channel list from the shop's flags, with
 * cash always last, and resets the choice; Up, Down, clicks and the coupon label change the choice
 * while _step is 1. Enter turns the amount into an order, starts the payment and sets _step to 2.
 * Paid then records the outcome: it adds the record once when the payment finished at once, or
 * else updates the pending record that Enter added first. Esc cancels a pending payment and sets
 * _step to 0, so Enter does nothing until Active runs again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Media;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using MelreRo.FenneVex.Application;
using MelreRo.FenneVex.Common;
using MelreRo.FenneVex.Common.Printer;
using MelreRo.FenneVex.Domain.Enum;
using MelreRo.FenneVex.Domain.Model;
using MelreRo.FenneVex.Module.MobilePay;

namespace MelreRo.FenneVex.Plugin.Cash.Controls
{
    /// <summary>
    /// Shows the shop's pay channels for an amount and takes the payment through the chosen one.
    /// Each outcome reaches the cash form as message 1126: WParam 0 for a new record (LParam zero,
    /// the record is GetResult()), 1 when a pending payment is paid and its ticket printed, 2 when
    /// it failed or was cancelled (LParam the order id).
    /// </summary>
    public class PayChannelControl : UserControl
    {
        internal const int WM_NEWORDER = 1126;
        /// <summary>
        /// Shared by all instances; its last four digits end every order id, so ids from the same
        /// second differ for up to 10000 orders.
        /// </summary>
        private static int _orderCount;

        private readonly Label lblAmount = new Label { Dock = DockStyle.Top, Height = 50, TextAlign = ContentAlignment.MiddleCenter, Font = new Font("Microsoft YaHei", 16F, FontStyle.Bold) };
        private readonly Label lblCoupon = new Label { Name = "lblCoupon", Dock = DockStyle.Bottom, Height = 36, TextAlign = ContentAlignment.MiddleCenter, Cursor = Cursors.Hand, Visible = false };
        private readonly FlowLayoutPanel plChannels = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false };
        private readonly List<string> _channels = new List<string>();
        private ICashWaterService _cashWaterService;
        private PrintService _printService;
        private string _amount;
        private int _selected;
        /// <summary>
        /// Index of the chosen coupon in the shop's AliCoupons; -1 means none.
        /// </summary>
        private int _coupon = -1;
        /// <summary>
        /// 1 while a channel is being chosen, 2 once a payment has started, 0 after Esc.
        /// </summary>
        private int _step;
        private OrderItem _result;
        /// <summary>
        /// The order still waiting for the buyer; Esc cancels it and Paid clears it.
        /// </summary>
        private OrderItem _pending;

        public PayChannelControl()
        {
            BackColor = Color.White;
            Controls.Add(plChannels);
            Controls.Add(lblCoupon);
            Controls.Add(lblAmount);
            lblCoupon.Click += (sender, e) =>
            {
                // Each click moves to the next coupon, then back to none.
                var coupons = GlobalCacheService.Instance.ShopConfig.AliCoupons;
                // With two coupons the index goes -1, 0, 1, -1.
                _coupon = _coupon + 1 < coupons.Count ? _coupon + 1 : -1;
                ShowChannels();
            };
        }

        /// <summary>The store that paid orders go to and the service that prints their tickets.</summary>
        public void Init(ICashWaterService cashWaterService, PrintService printService)
        {
            _cashWaterService = cashWaterService;
            _printService = printService;
        }

        public void Active(string amount)
        {
            var shop = GlobalCacheService.Instance.ShopConfig;
            _channels.Clear();
            if (shop.Ali_C == 1) _channels.Add("支付宝");
            if (shop.WX_C == 1) _channels.Add("微信");
            if (shop.BD_C == 1) _channels.Add("百度钱包");
            if (shop.Best_C == 1) _channels.Add("翼支付");
            // Cash is always added, so the list is never empty, which both MoveChoice's modulo and
            // _channels[_selected] rely on.
            _channels.Add("cash");
            _amount = amount;
            _selected = 0;
            _coupon = -1;
            _step = 1;
            ShowChannels();
            Visible = true;
            BringToFront();
        }

        public void UnActive()
        {
            Visible = false;
        }

        public void Up()
        {
            MoveChoice(-1);
        }

        public void Down()
        {
            MoveChoice(1);
        }

        private void MoveChoice(int by)
        {
            if (_step != 1) return;
            // Wraps at both ends: with three channels, Up from 0 gives (0 - 1 + 3) % 3 = 2.
            _selected = (_selected + by + _channels.Count) % _channels.Count;
            ShowChannels();
        }

        public AliCouponInfo GetSelectedAliCouponInfo()
        {
            var coupons = GlobalCacheService.Instance.ShopConfig.AliCoupons;
            // Null unless channels are still being chosen, Alipay is selected and the coupon index
            // is within the list.
            return _step == 1 && _channels[_selected] == "支付宝" && _coupon >= 0 && _coupon < coupons.Count ? coupons[_coupon] : null;
        }

        public OrderItem GetResult()
        {
            return _result;
        }

        /// <summary>Pays through the chosen channel; returns 1 when the payment was started, else 0.</summary>
        public new int Enter()
        {
            decimal amount;
            // Returns 0 and changes nothing when not choosing, or when the amount is not a
            // positive invariant-culture number: "12.50" passes, while "0" and "" do not.
            if (_step != 1 || !decimal.TryParse(_amount, NumberStyles.Number, CultureInfo.InvariantCulture, out amount) || amount <= 0)
            {
                return 0;
            }
            string payment = _channels[_selected];
            // Read before _step becomes 2, since after that it always gives null.
            AliCouponInfo coupon = GetSelectedAliCouponInfo();
            // The id is the local time to the second plus four counter digits: the 10001st order
            // gives the suffix 0001.
            var order = new OrderItem
            {
                OrderId = DateTime.Now.ToString("yyyyMMddHHmmss") + (Interlocked.Increment(ref _orderCount) % 10000).ToString("D4"),
                ShopName = GlobalCacheService.Instance.ShopConfig.DeviceName,
                Payment = payment,
                PayType = payment == "cash" ? 2 : 1,
                PayMoney = (float)amount,
                TotalMoney = (float)amount,
                CouponDiscount = coupon == null ? 0 : (float)coupon.Amount,
                StoreDiscount = 0,
                Dis_Name = coupon == null ? null : coupon.Name,
                PayStatus = (int)PayStatusTypeEnum.Pending,
                Is_Refund = (int)RefundStatusTypeEnum.NoRefund,
                AddTime = UnixTimeUtil.GetUnixTime(DateTime.Now)
            };
            // Set before Pay, so a second Enter returns 0 and Esc can cancel while the buyer pays.
            _step = 2;
            var task = PayManager.Instance.CurrentMobilePay.Pay(order.OrderId, payment, (float)amount, coupon);
            if (task.IsCompleted)
            {
                // The payment already finished, so Paid adds the record once, with its outcome.
                Paid(order, task.Result, false);
            }
            else
            {
                // Otherwise the order is stored as pending and announced now, then updated when
                // the task completes.
                _cashWaterService.AddOrderWaterItem(order);
                _result = order;
                _pending = order;
                Post(0, null);
                lblAmount.Text = "等待买家付款…";
                task.ContinueWith(t => Paid(order, t.Result, true));
            }
            return 1;
        }

        /// <summary>Backs out: returns how many steps it undid. A payment still pending is cancelled.</summary>
        public int Esc()
        {
            // The step being undone: 1 while choosing, 2 while paying, 0 if already closed.
            int undone = _step;
            OrderItem pending = _pending;
            if (_step == 2 && pending != null)
            {
                PayManager.Instance.CurrentMobilePay.Cancel(pending.OrderId);
            }
            _step = 0;
            Visible = false;
            return undone;
        }

        private void Paid(OrderItem order, PayResponse response, bool wasPending)
        {
            if (response.Success)
            {
                order.PayStatus = (int)PayStatusTypeEnum.Success;
                order.PayTime = response.PayTime;
                order.TradeNo = response.TradeNo;
                order.Buyer_Account = response.BuyerAccount;
                order.Remarks = order.Payment == "cash" ? "现金消费" : null;
                // Received amount after the gateway's coupon deduction: 20 paid with 5 off gives
                // 15.
                order.Pri_Paymoney = (float)Math.Round(order.PayMoney - response.CouponDiscount, 2);
                // IsPrint records whether the customer ticket printed.
                order.IsPrint = _printService.Print(_printService.OrderTicket(order, "收款凭证（顾客联）"), null, "payment");
                if (SettingRing.IsRing)
                {
                    SystemSounds.Asterisk.Play();
                }
            }
            else
            {
                order.PayStatus = (int)PayStatusTypeEnum.Fail;
                // A payment cancelled before the buyer confirmed it shows as cancelled.
                GatewayOrder payment = PayManager.Instance.CurrentMobilePay.Find(order.OrderId);
                if (payment != null && payment.IsRefund == (int)OrderStatusTypeEnum.Cancel)
                {
                    order.Is_Cancel = (int)OrderStatusTypeEnum.Cancel;
                }
                LogUtil.BehaviorLog(string.Format("pay {0} failed: {1}", order.OrderId, response.Message));
            }
            // A pending order already has a record, so it is updated by order id and announced
            // with that id; otherwise the record is added now.
            if (wasPending)
            {
                _pending = null;
                _cashWaterService.UpdateOrderWaterItem(order);
                Post(response.Success ? 1 : 2, order.OrderId);
            }
            else
            {
                _cashWaterService.AddOrderWaterItem(order);
                _result = order;
                Post(0, null);
            }
        }

        private static void Post(int wParam, string orderId)
        {
            IntPtr handle;
            // Without a registered cash form, nothing is posted.
            if (!GlobalCacheService.Instance.WindFrmIntPtrs.TryGetValue("CashPlugInFrm", out handle))
            {
                return;
            }
            // The order id crosses as an ANSI string in unmanaged memory, which must be freed
            // exactly once.
            IntPtr lParam = orderId == null ? IntPtr.Zero : Marshal.StringToHGlobalAnsi(orderId);
            Control form = Control.FromHandle(handle);
            // The order id is freed once the form's queue has handled the message ahead of it.
            if (WinApi.PostMessage(handle, WM_NEWORDER, (IntPtr)wParam, lParam) && lParam != IntPtr.Zero)
            {
                form.BeginInvoke(new Action(() => Marshal.FreeHGlobal(lParam)));
            }
            else if (lParam != IntPtr.Zero)
            {
                // The message was not queued, so nothing will read the string, and it is freed
                // now.
                Marshal.FreeHGlobal(lParam);
            }
        }

        private void ShowChannels()
        {
            lblAmount.Text = string.Format("收款金额：{0}", _amount);
            // Rebuilt on every call, so the highlight follows _selected and each label's click
            // selects its own index.
            plChannels.Controls.Clear();
            for (int i = 0; i < _channels.Count; i++)
            {
                int index = i;
                var label = new Label
                {
                    Text = _channels[i] == "cash" ? "现金" : _channels[i],
                    Size = new Size(Width - 20, 40),
                    TextAlign = ContentAlignment.MiddleCenter,
                    Cursor = Cursors.Hand,
                    BackColor = i == _selected ? ColorService.Instance.NormalColor : Color.Transparent,
                    ForeColor = i == _selected ? Color.White : Color.FromArgb(49, 54, 42)
                };
                label.Click += (sender, e) => { _selected = index; ShowChannels(); };
                plChannels.Controls.Add(label);
            }
            var coupons = GlobalCacheService.Instance.ShopConfig.AliCoupons;
            lblCoupon.Visible = _channels[_selected] == "支付宝" && coupons.Count > 0;
            // With _coupon at -1 the label says no coupon is used; otherwise it names the coupon
            // and its minimum spend.
            lblCoupon.Text = _coupon < 0 ? "优惠券：不使用" : string.Format("优惠券：{0}（满{1}可用）", coupons[_coupon].Name, coupons[_coupon].MinConsume);
        }
    }
}
