// Stand-in for the host's application services: the cash service (keypad amount rule, customer
// display, server calls), the in-memory order and settlement store, and the user and other services.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using MelreRo.FenneVex.Common;
using MelreRo.FenneVex.Common.Printer;
using MelreRo.FenneVex.Domain.Config;
using MelreRo.FenneVex.Domain.Enum;
using MelreRo.FenneVex.Domain.Model;
using MelreRo.FenneVex.Infrastructure.Repository;
using Newtonsoft.Json;

namespace MelreRo.FenneVex.Application
{
    public interface ICashService
    {
        void NotifyCustomerFormAction(IntPtr mainHandle, int action);
        string ComputeAmount(string money, ComputeSignEnum sign, string key);
        string NewRefund(string orderId, string refundMoney, string reason, string mid, PayTypeEnum payType, string refundMethod, string tradeNo, string addTime, string guid);
        string NewGetOrderDetailByOrderId(string orderId, PayTypeEnum payType, string tradeNo, string bankType, string addTime, string guid);
    }

    public interface ICashWaterService
    {
        OrderItem GetOrderItemByOrderId(string orderId);
        void AddOrderWaterItem(OrderItem orderItem);
        bool UpdateOrderWaterItem(OrderItem orderItem);
        List<OrderItem> GetOrderList(string orderId, string payMent, int? payStatus, int startTime, int endTime, WaterOrderInfo info, Page page);
        int GetSettlementTime();
        List<SettlementItem> GetSettlementItemList(Page page);
        SettlementItem GetSettlement(string guidValue);
        bool UpdateSettlement(SettlementItem settlementItem);
        ResultModel PrintSettlementVoucher(SettlementItem settlementItem, bool isRePrint);
        SummaryModel SummaryList(string startTime, string endTime);
    }

    public interface IOtherService
    {
    }

    public interface IUserService
    {
        string NewStaffLogin(string account, string password, string mid);
    }

    public class OtherService : IOtherService
    {
        public OtherService(OtherRespository repository)
        {
        }
    }

    public class UserService : IUserService
    {
        readonly UserRepository _repository;

        public UserService(UserRepository repository)
        {
            _repository = repository;
        }

        public string NewStaffLogin(string account, string password, string mid)
        {
            return _repository.StaffLogin(account, password);
        }
    }

    public class CashService : ICashService
    {
        /// <summary>The customer display is a device: it only logs what it is told to show.</summary>
        public void NotifyCustomerFormAction(IntPtr mainHandle, int action)
        {
            LogUtil.BehaviorLog(string.Format("customer display {0}: {1}", action, GlobalCacheService.Instance.TemporaryObject));
        }

        /// <summary>The keypad's amount rule: digits append, one dot, backspace drops the last character, Esc clears.</summary>
        public string ComputeAmount(string money, ComputeSignEnum sign, string key)
        {
            money = money ?? string.Empty;
            switch (sign)
            {
                case ComputeSignEnum.Esc:
                    return "0";
                case ComputeSignEnum.Del:
                    return money.Length > 1 ? money.Substring(0, money.Length - 1) : string.Empty;
                case ComputeSignEnum.Dot:
                    return money.Contains(".") ? money : (money == string.Empty ? "0" : money) + ".";
                case ComputeSignEnum.NULL:
                    return money == "0" || money == string.Empty ? key : money + key;
                default:
                    return money;
            }
        }

        public string NewRefund(string orderId, string refundMoney, string reason, string mid, PayTypeEnum payType, string refundMethod, string tradeNo, string addTime, string guid)
        {
            return Ask(new Dictionary<string, string>
            {
                { "service", "order.refund" }, { "order_id", orderId }, { "refund_fee", refundMoney }, { "reason", reason }, { "method", refundMethod }
            });
        }

        public string NewGetOrderDetailByOrderId(string orderId, PayTypeEnum payType, string tradeNo, string bankType, string addTime, string guid)
        {
            return Ask(new Dictionary<string, string> { { "service", "order.detail" }, { "order_id", orderId } });
        }

        static string Ask(Dictionary<string, string> parameters)
        {
            return new CommonResultRepository().Request(ServerUrlConfig.ServerUrl, parameters, true);
        }
    }

    /// <summary>The host's local order and settlement store, kept in memory.</summary>
    public class CashWaterService : ICashWaterService
    {
        readonly List<OrderItem> _orders = new List<OrderItem>();
        readonly List<SettlementItem> _settlements = new List<SettlementItem>();

        /// <summary>A channel is kept under its display name and cash as "cash", whichever form it is handed in.</summary>
        static readonly Dictionary<string, string> PaymentNames = new Dictionary<string, string>
        {
            { "alipay", "支付宝" }, { "wxpay", "微信" }, { "bdpay", "百度钱包" }, { "best", "翼支付" }, { "现金", "cash" }
        };

        static string PaymentName(string payment)
        {
            string name;
            return payment != null && PaymentNames.TryGetValue(payment, out name) ? name : payment;
        }

        static T Copy<T>(T value)
        {
            return value == null ? value : JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(value));
        }

        public OrderItem GetOrderItemByOrderId(string orderId)
        {
            lock (_orders)
            {
                return Copy(_orders.FirstOrDefault(o => o.OrderId == orderId));
            }
        }

        public void AddOrderWaterItem(OrderItem orderItem)
        {
            lock (_orders)
            {
                var order = Copy(orderItem);
                order.Payment = PaymentName(order.Payment);
                _orders.Add(order);
            }
        }

        /// <summary>Copies the fields that are set (not null, zero or false) into the stored order.</summary>
        public bool UpdateOrderWaterItem(OrderItem orderItem)
        {
            lock (_orders)
            {
                var stored = _orders.FirstOrDefault(o => o.OrderId == orderItem.OrderId);
                if (stored == null)
                {
                    return false;
                }
                foreach (var property in typeof(OrderItem).GetProperties())
                {
                    object value = property.GetValue(orderItem);
                    bool unset = value == null || (property.PropertyType.IsValueType && value.Equals(Activator.CreateInstance(property.PropertyType)));
                    if (!unset)
                    {
                        property.SetValue(stored, value);
                    }
                }
                stored.Payment = PaymentName(stored.Payment);
                if (orderItem.Is_Cancel == (int)OrderStatusTypeEnum.Cancel)
                {
                    stored.Is_Refund = (int)OrderStatusTypeEnum.Cancel;
                }
                if (orderItem.RefundMoney != null)
                {
                    stored.Pri_Paymoney = (float)Math.Round(stored.PayMoney - (stored.CouponDiscount ?? 0) - (stored.StoreDiscount ?? 0) - stored.RefundMoney.Value, 2);
                }
                return true;
            }
        }

        static bool MatchesStatus(OrderItem o, int? payStatus)
        {
            switch (payStatus ?? -1)
            {
                case -1: return true;
                case 0: return o.Is_Refund == 0 && (o.PayStatus ?? 0) == 0;
                case (int)AppPayStatus.Pay_Success: return o.Is_Refund == 0 && o.PayStatus == 1;
                case (int)AppPayStatus.Pay_Fail: return o.Is_Refund == 0 && o.PayStatus == 2;
                case (int)AppPayStatus.Pay_Cancel: return o.Is_Refund == 1;
                case (int)AppPayStatus.Pay_Refund_Done: return o.Is_Refund == 2;
                default: return false;
            }
        }

        static bool IsPaid(OrderItem o)
        {
            return o.PayStatus == 1 && o.Is_Refund != (int)OrderStatusTypeEnum.Cancel;
        }

        public List<OrderItem> GetOrderList(string orderId, string payMent, int? payStatus, int startTime, int endTime, WaterOrderInfo info, Page page)
        {
            lock (_orders)
            {
                var matched = _orders.Where(o => o.AddTime >= startTime && o.AddTime <= endTime
                        && (string.IsNullOrEmpty(orderId) || o.OrderId == orderId)
                        && (string.IsNullOrEmpty(payMent) || o.Payment == PaymentName(payMent))
                        && MatchesStatus(o, payStatus))
                    .OrderByDescending(o => o.AddTime).ToList();
                page.DataCount = matched.Count;
                info.OrderNum = matched.Count(IsPaid);
                info.Amount = matched.Where(IsPaid).Sum(o => (decimal)(o.Pri_Paymoney ?? 0));
                return matched.Skip((Math.Max(page.CurrentPage, 1) - 1) * page.PageSize).Take(page.PageSize).Select(Copy).ToList();
            }
        }

        public int GetSettlementTime()
        {
            lock (_settlements)
            {
                return _settlements.Count == 0 ? UnixTimeUtil.GetUnixTime(DateTime.Today) : _settlements.Max(s => s.EndTime);
            }
        }

        public List<SettlementItem> GetSettlementItemList(Page page)
        {
            lock (_settlements)
            {
                page.DataCount = _settlements.Count;
                return _settlements.OrderByDescending(s => s.EndTime).Skip((Math.Max(page.CurrentPage, 1) - 1) * page.PageSize).Take(page.PageSize).Select(Copy).ToList();
            }
        }

        public SettlementItem GetSettlement(string guidValue)
        {
            lock (_settlements)
            {
                return Copy(_settlements.FirstOrDefault(s => s.GuidValue == guidValue));
            }
        }

        /// <summary>Stores the settlement, replacing the one with the same GUID.</summary>
        public bool UpdateSettlement(SettlementItem settlementItem)
        {
            lock (_settlements)
            {
                bool found = _settlements.RemoveAll(s => s.GuidValue == settlementItem.GuidValue) > 0;
                _settlements.Add(Copy(settlementItem));
                return found;
            }
        }

        public ResultModel PrintSettlementVoucher(SettlementItem item, bool isRePrint)
        {
            var text = new StringBuilder();
            text.AppendLine(isRePrint ? "结算单（重打）" : "结算单");
            text.AppendLine("收款终端：" + GlobalCacheService.Instance.ShopConfig.DeviceName);
            text.AppendLine("开始时间：" + UnixTimeUtil.UnixTimeToDateTime(item.StartTime));
            text.AppendLine("结束时间：" + UnixTimeUtil.UnixTimeToDateTime(item.EndTime));
            text.AppendLine(string.Format("支付宝：{0:F2}/{1}", item.Alipay_total_pri_paymoney, item.Alipay_paid_num));
            text.AppendLine(string.Format("微信：{0:F2}/{1}", item.Wxpay_total_pri_paymoney, item.Wxpay_paid_num));
            text.AppendLine(string.Format("百度钱包：{0:F2}/{1}", item.Bdpay_total_pri_paymoney, item.Bdpay_paid_num));
            text.AppendLine(string.Format("翼支付：{0:F2}/{1}", item.Bestpay_total_pri_paymoney, item.Bestpay_paid_num));
            text.AppendLine(string.Format("现金：{0:F2}/{1}", item.Cashpay_total_pri_paymoney, item.Cashpay_paid_num));
            bool printed = Printer.Print("settlement", text.ToString()) != null;
            return new ResultModel { Result = printed ? ResultCode.Success : ResultCode.Fail };
        }

        /// <summary>Per channel, over whole days from the start date to the end date.</summary>
        public SummaryModel SummaryList(string startTime, string endTime)
        {
            int from = UnixTimeUtil.GetUnixTime(DateTime.Parse(startTime).Date);
            int to = UnixTimeUtil.GetUnixTime(DateTime.Parse(endTime).Date.AddDays(1)) - 1;
            List<OrderItem> orders;
            lock (_orders)
            {
                orders = _orders.Where(o => o.AddTime >= from && o.AddTime <= to).ToList();
            }
            Func<string, string> channel = payment =>
            {
                var paid = orders.Where(o => o.Payment == payment && IsPaid(o)).ToList();
                var refunded = paid.Where(o => o.Is_Refund == (int)RefundStatusTypeEnum.Success).ToList();
                return JsonHelper.Serialize(new SummaryItem
                {
                    succ_count = paid.Count.ToString(),
                    succ_money = paid.Sum(o => o.PayMoney).ToString("F2", CultureInfo.InvariantCulture),
                    ref_count = refunded.Count.ToString(),
                    ref_money = refunded.Sum(o => o.RefundMoney ?? 0).ToString("F2", CultureInfo.InvariantCulture),
                    pri_money = paid.Sum(o => o.Pri_Paymoney ?? 0).ToString("F2", CultureInfo.InvariantCulture)
                });
            };
            return new SummaryModel { alipay = channel("支付宝"), wxpay = channel("微信"), bdpay = channel("百度钱包"), cashpay = channel("cash"), best = channel("翼支付") };
        }
    }
}
