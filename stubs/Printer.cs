// Stand-in for the host's print service and ticket printer: each ticket is written as a text file
// to the folder named by CASH_TICKET_DIR (default: "tickets" beside the program).
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using MelreRo.FenneVex.Application;
using MelreRo.FenneVex.Common;
using MelreRo.FenneVex.Domain.Config;
using MelreRo.FenneVex.Domain.Model;

namespace MelreRo.FenneVex.Common.Printer
{
    public static class Printer
    {
        static int _count;

        public static string Folder
        {
            get { return Environment.GetEnvironmentVariable("CASH_TICKET_DIR") ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "tickets"); }
        }

        /// <summary>Prints one ticket; returns the file it went to.</summary>
        public static string Print(string kind, string text)
        {
            Directory.CreateDirectory(Folder);
            string path = Path.Combine(Folder, string.Format("{0:yyyyMMddHHmmssfff}-{1:D4}-{2}.txt", DateTime.Now, Interlocked.Increment(ref _count), kind));
            File.WriteAllText(path, text, Encoding.UTF8);
            return path;
        }
    }

    public class PrintService
    {
        readonly ICashWaterService _store;

        public PrintService(ICashWaterService store)
        {
            _store = store;
        }

        public PrintConfig PrintConfig { get; } = new PrintConfig { PrintName = Environment.GetEnvironmentVariable("CASH_PRINTER") ?? "POS58" };

        /// <summary>The text of an order's ticket under the given title; null for an unknown order.</summary>
        public string OrderTicket(OrderItem order, string title)
        {
            if (order == null)
            {
                return null;
            }
            var text = new StringBuilder();
            text.AppendLine(title);
            text.AppendLine("商户：" + (order.ShopName ?? GlobalCacheService.Instance.ShopConfig.DeviceName));
            text.AppendLine("订单号：" + order.OrderId);
            text.AppendLine("支付方式：" + order.Payment);
            text.AppendLine("付款账号：" + order.Buyer_Account);
            text.AppendLine(string.Format("金额：{0:F2}", order.PayMoney));
            text.AppendLine(string.Format("实收：{0:F2}", order.Pri_Paymoney ?? 0));
            if (order.RefundMoney > 0)
            {
                text.AppendLine(string.Format("退款：{0:F2}", order.RefundMoney));
                text.AppendLine("退款原因：" + order.Reason);
            }
            text.AppendLine("时间：" + (order.AddTime > 0 ? UnixTimeUtil.UnixTimeToDateTime(order.AddTime.Value) : string.Empty));
            return text.ToString();
        }

        public string PrintCustomerRefundOrder(string orderId)
        {
            return OrderTicket(_store.GetOrderItemByOrderId(orderId), "退款凭证（顾客联）");
        }

        public string PrintRefundOrder(string orderId)
        {
            return OrderTicket(_store.GetOrderItemByOrderId(orderId), "退款凭证（商户联）");
        }

        /// <summary>Prints a ticket with the channel's logo on top; false when there is nothing to print.</summary>
        public bool Print(string ticket, Image logo, string kind)
        {
            if (string.IsNullOrEmpty(ticket))
            {
                return false;
            }
            string header = logo == null ? string.Empty : string.Format("[logo {0}x{1}]{2}", logo.Width, logo.Height, Environment.NewLine);
            return Printer.Print(kind, header + ticket) != null;
        }
    }
}
