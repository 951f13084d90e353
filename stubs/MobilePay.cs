// Stand-in for the host's mobile payment module and the payment gateway behind it: it keeps the
// payments it took and answers payments, cancellations and refunds from them.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Threading.Tasks;
using MelreRo.FenneVex.Common;
using MelreRo.FenneVex.Domain.Model;

namespace MelreRo.FenneVex.Module.MobilePay
{
    public enum RefundStatus { SUCCESS, FAIL }

    public class RefundInfo
    {
        public string OutTradeNo { get; set; }
        public string DeskCode { get; set; }
        public string DeskPasswrod { get; set; }
        public string RefundFee { get; set; }
        public string TransactionId { get; set; }
        public string Reason { get; set; }
    }

    public class RefundResponse
    {
        public RefundStatus Status { get; set; }
        public string Message { get; set; }
        public string BuyerAccount { get; set; }
        /// <summary>What the order has had refunded in all.</summary>
        public float? RefundFee { get; set; }
        public string OutRefundNo { get; set; }
        public DateTime GmtRefund { get; set; }
        public float? CouponDiscount { get; set; }
        public float? StoreDiscount { get; set; }
        public string DisName { get; set; }
    }

    public class PayResponse
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public string TradeNo { get; set; }
        public string BuyerAccount { get; set; }
        public int PayTime { get; set; }
        public float CouponDiscount { get; set; }
        public string DisName { get; set; }
    }

    /// <summary>A payment as the gateway keeps it. PayStatus 0 pending, 1 paid, 2 failed; IsRefund 0, 1 cancelled, 2 refunded.</summary>
    public class GatewayOrder
    {
        public string OrderId { get; set; }
        public string Payment { get; set; }
        public float Amount { get; set; }
        public float CouponDiscount { get; set; }
        public string DisName { get; set; }
        public string TradeNo { get; set; }
        public string BuyerAccount { get; set; }
        public int AddTime { get; set; }
        public int PayTime { get; set; }
        public int PayStatus { get; set; }
        public int IsRefund { get; set; }
        public float Refunded { get; set; }
        public int RefundTime { get; set; }
        public int RefundCount { get; set; }
        internal readonly TaskCompletionSource<bool> Cancelled = new TaskCompletionSource<bool>();
    }

    public class MobilePay
    {
        readonly ConcurrentDictionary<string, GatewayOrder> _orders = new ConcurrentDictionary<string, GatewayOrder>();

        /// <summary>How long a buyer takes to confirm a mobile payment.</summary>
        public int ConfirmDelay { get; set; } = 300;

        public GatewayOrder Find(string orderId)
        {
            GatewayOrder order;
            return orderId != null && _orders.TryGetValue(orderId, out order) ? order : null;
        }

        /// <summary>Cash is taken at once; a mobile channel answers once the buyer has confirmed.</summary>
        public Task<PayResponse> Pay(string orderId, string payment, float amount, AliCouponInfo coupon)
        {
            var order = new GatewayOrder
            {
                OrderId = orderId,
                Payment = payment,
                Amount = amount,
                CouponDiscount = coupon == null ? 0 : (float)coupon.Amount,
                DisName = coupon == null ? null : coupon.Name,
                AddTime = UnixTimeUtil.GetUnixTime(DateTime.Now)
            };
            if (amount <= 0 || !_orders.TryAdd(orderId, order))
            {
                return Task.FromResult(new PayResponse { Message = amount <= 0 ? "金额无效" : "订单号重复" });
            }
            if (payment == "cash")
            {
                return Task.FromResult(Complete(order, "现金支付"));
            }
            // The buyer confirms after the delay, unless the payment is cancelled before.
            return Task.WhenAny(Task.Delay(ConfirmDelay), order.Cancelled.Task).ContinueWith(t => Complete(order, string.Format("{0}****{1}", 130 + Math.Abs(orderId.GetHashCode() % 60), orderId.Substring(Math.Max(0, orderId.Length - 4)))));
        }

        PayResponse Complete(GatewayOrder order, string buyer)
        {
            lock (order)
            {
                if (order.IsRefund == 1)
                {
                    order.PayStatus = 2;
                    return new PayResponse { Message = "支付已取消" };
                }
                order.PayStatus = 1;
                order.BuyerAccount = buyer;
                order.PayTime = UnixTimeUtil.GetUnixTime(DateTime.Now);
                order.TradeNo = order.Payment == "cash" ? string.Empty : DateTime.Now.ToString("yyyyMMdd") + order.OrderId;
                return new PayResponse { Success = true, TradeNo = order.TradeNo, BuyerAccount = buyer, PayTime = order.PayTime, CouponDiscount = order.CouponDiscount, DisName = order.DisName };
            }
        }

        /// <summary>Cancels a payment that was not refunded; false for an unknown or refunded one.</summary>
        public bool Cancel(string orderId)
        {
            var order = Find(orderId);
            if (order == null)
            {
                return false;
            }
            lock (order)
            {
                if (order.IsRefund != 0)
                {
                    return false;
                }
                order.IsRefund = 1;
                order.Cancelled.TrySetResult(true);
                return true;
            }
        }

        public Task<RefundResponse> Refund(RefundInfo info)
        {
            return Task.Run(() =>
            {
                var order = Find(info.OutTradeNo);
                if (order == null)
                {
                    return new RefundResponse { Status = RefundStatus.FAIL, Message = "交易不存在" };
                }
                float fee;
                lock (order)
                {
                    float remaining = order.Amount - order.CouponDiscount - order.Refunded;
                    if (order.PayStatus != 1 || order.IsRefund == 1)
                    {
                        return new RefundResponse { Status = RefundStatus.FAIL, Message = "交易未支付或已撤销" };
                    }
                    if (!float.TryParse(info.RefundFee, NumberStyles.Float, CultureInfo.InvariantCulture, out fee) || fee <= 0 || fee > remaining + 0.001f)
                    {
                        return new RefundResponse { Status = RefundStatus.FAIL, Message = "退款金额超过可退金额" };
                    }
                    order.Refunded = (float)Math.Round(order.Refunded + fee, 2);
                    order.IsRefund = 2;
                    order.RefundTime = UnixTimeUtil.GetUnixTime(DateTime.Now);
                    order.RefundCount++;
                    return new RefundResponse
                    {
                        Status = RefundStatus.SUCCESS,
                        BuyerAccount = order.BuyerAccount,
                        RefundFee = order.Refunded,
                        OutRefundNo = order.OrderId + "R" + order.RefundCount,
                        GmtRefund = DateTime.Now,
                        CouponDiscount = order.CouponDiscount,
                        StoreDiscount = 0,
                        DisName = order.DisName
                    };
                }
            });
        }
    }

    public class PayManager
    {
        public static PayManager Instance { get; } = new PayManager();

        public MobilePay CurrentMobilePay { get; } = new MobilePay();
    }
}
