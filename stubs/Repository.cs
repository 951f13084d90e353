// Stand-in for the host's server and the repositories that reach it. It answers in-process from
// the payments that the payment module stand-in holds; it opens no connection.
using System;
using System.Collections.Generic;
using System.Threading;
using MelreRo.FenneVex.Common;
using MelreRo.FenneVex.Module.MobilePay;

namespace MelreRo.FenneVex.Infrastructure.Repository
{
    public class CommonResultRepository
    {
        static int _sequence;

        static readonly Dictionary<string, string> PayCodes = new Dictionary<string, string>
        {
            { "支付宝", "alipay" }, { "微信", "wxpay" }, { "百度钱包", "bdpay" }, { "翼支付", "best" }, { "cash", "cash" }
        };

        public Dictionary<string, string> GetParameters(string key, string secret)
        {
            return new Dictionary<string, string> { { "timestamp", UnixTimeUtil.GetUnixTime(DateTime.Now).ToString() } };
        }

        /// <summary>Answers a request to the server; null when no server address is set.</summary>
        public string Request(string url, Dictionary<string, string> parameters, bool isPost)
        {
            if (string.IsNullOrEmpty(url))
            {
                return null;
            }
            string service, orderId;
            parameters.TryGetValue("service", out service);
            parameters.TryGetValue("order_id", out orderId);
            var gateway = PayManager.Instance.CurrentMobilePay;
            var order = gateway.Find(orderId);
            switch (service)
            {
                case "order.detail":
                    if (order == null)
                    {
                        return JsonHelper.Serialize(new { status = "40004", message = "订单不存在" });
                    }
                    return JsonHelper.Serialize(new { status = "10000", lists = new[] { Detail(order) } });
                case "order.cancel":
                    if (!gateway.Cancel(orderId))
                    {
                        return JsonHelper.Serialize(new { result_code = 1, result_message = order == null ? "订单不存在" : "订单已退款或已撤销，不能撤销" });
                    }
                    string seq = string.Format("{0:yyyyMMddHHmmss}{1:D4}", DateTime.Now, Interlocked.Increment(ref _sequence) % 10000);
                    return JsonHelper.Serialize(new { result_code = 0, result_message = "SUCCESS", data = new { seq } });
                case "order.refund":
                    string fee;
                    parameters.TryGetValue("refund_fee", out fee);
                    var refund = gateway.Refund(new RefundInfo { OutTradeNo = orderId, RefundFee = fee, Reason = parameters["reason"] }).Result;
                    if (refund.Status != RefundStatus.SUCCESS)
                    {
                        return JsonHelper.Serialize(new { message = refund.Message });
                    }
                    return JsonHelper.Serialize(new
                    {
                        message = "SUCCESS",
                        service = parameters["method"],
                        orderid = orderId,
                        is_refund = order.IsRefund,
                        refundmoney = refund.RefundFee,
                        refundtime = order.RefundTime
                    });
                case "ping":
                    return JsonHelper.Serialize(new { status = "10000" });
                default:
                    return JsonHelper.Serialize(new { status = "40001", message = "unknown service" });
            }
        }

        static object Detail(GatewayOrder order)
        {
            string code;
            PayCodes.TryGetValue(order.Payment ?? string.Empty, out code);
            return new
            {
                m_paytype = code ?? order.Payment,
                trade_no = order.TradeNo,
                coupon_fee = order.CouponDiscount,
                paytype = code == "cash" ? 2 : 1,
                buyer_account = order.BuyerAccount,
                bank_type = code == "cash" ? string.Empty : ((int)Enum.Parse(typeof(Domain.Enum.PayTypeEnum), code == "best" ? "BestPay" : code, true)).ToString(),
                remarks = order.DisName,
                paymoney = order.Amount,
                paytime = order.PayTime,
                shopname = GlobalCacheService.Instance.ShopConfig.DeviceName,
                paystatus = order.PayStatus,
                order_time = order.AddTime,
                company = string.Empty,
                nickname = string.Empty,
                storediscount = 0,
                is_refund = order.IsRefund,
                refundmoney = order.Refunded,
                refundtime = order.RefundTime
            };
        }
    }

    public class OtherRespository
    {
        public OtherRespository(CommonResultRepository repository)
        {
        }
    }

    /// <summary>Staff sign-in is not rebuilt here: every sign-in is refused.</summary>
    public class UserRepository
    {
        public UserRepository(CommonResultRepository repository)
        {
        }

        public string StaffLogin(string account, string password)
        {
            return JsonHelper.Serialize(new { message = "FAIL", job = 0, rule_id = string.Empty, mid = string.Empty });
        }
    }
}
