// Stand-in for the host's domain model library: enums, model classes and settings.
using System;
using System.Collections.Generic;

namespace MelreRo.FenneVex.Domain.Enum
{
    public enum AppPayStatus { Pay_Cancel = 1, Pay_Refund_Done = 2, Pay_Fail = 3, Pay_Success = 4 }

    public enum ComputeSignEnum { NULL, Del, Enter, Esc, UpOrDown, Dot }

    public enum PaymentProcessStatusEnum { BeginOrder = 0, Paying = 2 }

    public enum RefundStatusTypeEnum { NoRefund = 0, Success = 2 }

    public enum PayStatusTypeEnum { Pending = 0, Success = 1, Fail = 2 }

    public enum OrderStatusTypeEnum { Cancel = 1 }

    public enum PayTypeEnum { AliPay = 1, WxPay = 2, BdPay = 3, Cash = 4, BestPay = 5 }

    public enum JobTypeEnum { Manage = 2 }

    public enum PowerTypeEnum { WaterBill = 2 }

    public enum ResultCode { Success = 0, Fail = 1 }
}

namespace MelreRo.FenneVex.Domain.Model
{
    using MelreRo.FenneVex.Domain.Enum;

    public class OrderItem
    {
        public string OrderId { get; set; }
        public string ShopName { get; set; }
        public string NickName { get; set; }
        public string Company { get; set; }
        public string Payment { get; set; }
        public int PayType { get; set; }
        public string Bank_Type { get; set; }
        public string TradeNo { get; set; }
        public string TransactionId { get; set; }
        public string Buyer_Account { get; set; }
        public string Remarks { get; set; }
        public float PayMoney { get; set; }
        public float? TotalMoney { get; set; }
        public float? Pri_Paymoney { get; set; }
        public float? CouponDiscount { get; set; }
        public float? StoreDiscount { get; set; }
        public string Dis_Name { get; set; }
        public int? PayStatus { get; set; }
        public int? AddTime { get; set; }
        public int? PayTime { get; set; }
        public bool IsPrint { get; set; }
        public int? Is_Refund { get; set; }
        public float? RefundMoney { get; set; }
        public int? RefundTime { get; set; }
        public int RefundNum { get; set; }
        public string Reason { get; set; }
        public string Out_Refund_No { get; set; }
        public DateTime? Gmt_Refund { get; set; }
        public int? Is_Cancel { get; set; }
        public int? CanTime { get; set; }
        public string Cid { get; set; }
        public string ReqParam { get; set; }
        public string RspParam { get; set; }
        public float? AfterPayMoney { get; set; }
        public string DeviceSeq { get; set; }
    }

    public class Page
    {
        public int CurrentPage { get; set; }
        public int PageSize { get; set; }
        public int DataCount { get; set; }
    }

    public class WaterOrderInfo
    {
        public int OrderNum { get; set; }
        public decimal Amount { get; set; }
    }

    public class SettlementItem
    {
        public string GuidValue { get; set; }
        public int StartTime { get; set; }
        public int EndTime { get; set; }
        public int Alipay_paid_num { get; set; }
        public float Alipay_total_pri_paymoney { get; set; }
        public int Wxpay_paid_num { get; set; }
        public float Wxpay_total_pri_paymoney { get; set; }
        public int Bdpay_paid_num { get; set; }
        public float Bdpay_total_pri_paymoney { get; set; }
        public int Bestpay_paid_num { get; set; }
        public float Bestpay_total_pri_paymoney { get; set; }
        public int Cashpay_paid_num { get; set; }
        public float Cashpay_total_pri_paymoney { get; set; }
        public int PrintStatus { get; set; }
    }

    /// <summary>One channel of a summary, as the summary service writes it in JSON.</summary>
    public class SummaryItem
    {
        public string succ_count { get; set; }
        public string succ_money { get; set; }
        public string ref_count { get; set; }
        public string ref_money { get; set; }
        public string pri_money { get; set; }
    }

    /// <summary>The summary of a period: one JSON SummaryItem per channel.</summary>
    public class SummaryModel
    {
        public string alipay { get; set; }
        public string wxpay { get; set; }
        public string bdpay { get; set; }
        public string cashpay { get; set; }
        public string best { get; set; }
    }

    public class UserPowerInfo
    {
        public int Key { get; set; }
        public int Value { get; set; }
    }

    public class AliCouponInfo
    {
        public string Name { get; set; }
        public decimal MinConsume { get; set; }
        public decimal Amount { get; set; }
    }

    public class ResultModel
    {
        public ResultCode Result { get; set; }
    }
}

namespace MelreRo.FenneVex.Domain.Config
{
    public class PrintConfig
    {
        public string PrintName { get; set; }
    }

    /// <summary>Server addresses: a setting (CASH_SERVER_URL), this machine by default.</summary>
    public static class ServerUrlConfig
    {
        public static string ServerUrl
        {
            get { return Environment.GetEnvironmentVariable("CASH_SERVER_URL") ?? "http://localhost:8080/api"; }
        }

        public static string GetNewMer_SummaryList
        {
            get { return ServerUrl + "/summary.list"; }
        }
    }
}

namespace MelreRo.FenneVex.ServiceInterface.Cash.Keyboard
{
    public enum Action { KeyDown = 0, KeyUp = 1 }
}

namespace MelreRo.FenneVex.Resources
{
    using System.Drawing;

    /// <summary>The host's image resources. The art is not here: every image is a blank placeholder.</summary>
    public static class ImagesContainer
    {
        public static Image GetImage(string name)
        {
            return new Bitmap(16, 16);
        }
    }
}
