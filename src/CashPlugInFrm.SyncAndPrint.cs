/*
 * Partial form code that keeps the cash plug-in's stored orders in step with the payment server
 * and drives slip printing. SyncData and the status menu both fetch an order's server state
 * through GetServerOrder, store it with UpdateLocalDBDataInfo, and then use BeginInvoke to reload
 * rows on the UI thread. Cancellation builds a signed request with GetParameterSignString and
 * reads the selected row through Invoke, so it can be called from a worker thread. The
 * printService field serves every print path, and several handlers choose the water list or the
 * preview list by which content panel is visible.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using MelreRo.FenneVex.Application;
using MelreRo.FenneVex.Common;
using MelreRo.FenneVex.Common.Printer;
using MelreRo.FenneVex.Domain.Config;
using MelreRo.FenneVex.Domain.Enum;
using MelreRo.FenneVex.Domain.Model;
using MelreRo.FenneVex.Infrastructure.Repository;
using MelreRo.FenneVex.Plugin.Cash.Controls;
using MelreRo.FenneVex.PluginApi;

namespace MelreRo.FenneVex.Plugin.Cash
{
    public partial class CashPlugInFrm : BaseForm
    {
        #region 字段
        private System.Windows.Forms.Timer timer;
        private volatile bool isRefunding;
        private bool _isFirst;
        private PrintService printService;
        private SummaryModel summarymodel;
        private string summarytime_s;
        private string summarytime_e;
        #endregion

        #region 颜色设置
        /// <summary>
        /// 颜色设置：the host's colour on the open view's menu label, the amount and the summary's
        /// action labels.
        /// </summary>
        private void InitControlColor()
        {
            Color normal = ColorService.Instance.NormalColor;
            // Each menu label is paired with its content panel, and only the label whose panel is
            // visible is recoloured, so the other labels keep whatever colour they already have.
            foreach (var pair in new[] { Tuple.Create(lblCash, plCashContentContainer), Tuple.Create(lblWater, plWaterContentContainer), Tuple.Create(lblAccount, plAccountContentContainer), Tuple.Create(lblSummary, plSummaryContentContainer) })
            {
                if (pair.Item2.Visible)
                {
                    pair.Item1.ForeColor = normal;
                }
            }
            lblMoney.ForeColor = normal;
            lblSummarySearch.ForeColor = lblSummaryPrint.ForeColor = normal;
        }

        private void Instance_OnAppColorChanged(object sender, EventArgs e)
        {
            // The colour event may be raised off the UI thread, so in that case the repaint is
            // queued onto the UI thread instead of touching controls directly.
            if (InvokeRequired)
            {
                BeginInvoke(new Action(InitControlColor));
            }
            else
            {
                InitControlColor();
            }
        }
        #endregion

        #region 订单同步
        /// <summary>
        /// 同步订单：brings the day's stored orders up to date from the server, then reloads the
        /// list when an order changed or a reload was asked for.
        /// </summary>
        private void SyncData(bool isReload)
        {
            // The range covers the whole picked day in Unix seconds: for a day starting at T on a
            // 24-hour day, the query runs from T to T + 86400 - 1, which is one second before the
            // next day starts.
            DateTime day = DateTime.Parse(dtpTime.Text.Trim()).Date;
            int startTime = UnixTimeUtil.GetUnixTime(day);
            int endTime = UnixTimeUtil.GetUnixTime(day.AddDays(1)) - 1;
            // Each order costs one server call, so the loop runs on a worker task and only the
            // final reload is sent back to the form.
            Task.Factory.StartNew(() =>
            {
                bool changed = false;
                // A PageSize of int.MaxValue fetches every order of the day in a single page.
                var orders = _cashWaterService.GetOrderList(null, null, -1, startTime, endTime, new WaterOrderInfo(), new Page { CurrentPage = 1, PageSize = int.MaxValue });
                foreach (var order in orders)
                {
                    OrderItem server = GetServerOrder(order.OrderId, order.Payment);
                    // Only a difference in pay status, refund flag or refund amount counts as a
                    // change. A null refund amount equals zero on either side, which matches
                    // GetServerOrder turning a zero refund into null.
                    if (server != null && (server.PayStatus != order.PayStatus || server.Is_Refund != order.Is_Refund || (server.RefundMoney ?? 0) != (order.RefundMoney ?? 0)))
                    {
                        UpdateLocalDBDataInfo(server);
                        changed = true;
                    }
                }
                // A reload also runs when isReload is set and nothing changed. It is skipped once
                // the form is disposed, because BeginInvoke needs a live window handle.
                if ((changed || isReload) && !IsDisposed)
                {
                    BeginInvoke(new Action(SearchWaterList));
                }
            }).ContinueWith((t) =>
            {
                // This continuation runs only when the sync task faulted, and reading t.Exception
                // marks that fault as observed.
                var err = t.Exception;
            }, TaskContinuationOptions.OnlyOnFaulted);
        }

        /// <summary>
        /// The order's state as the server answers it, null when the server does not know it.
        /// </summary>
        private OrderItem GetServerOrder(string orderId, string payment)
        {
            // The order's payment name is mapped to a pay type with GetPayTypeEnum before the
            // detail query is sent.
            string detail = _cashService.NewGetOrderDetailByOrderId(orderId, GetPayTypeEnum(payment), "", "", "", "");
            dynamic detailJson = JsonHelper.Deserialize(detail);
            // A reply that fails to parse, or whose status is not the string "10000", is treated
            // as unknown and gives null, so SyncData then skips that order.
            if (detailJson == null || detailJson.status != "10000")
            {
                return null;
            }
            // Only the first entry of the reply's lists is read.
            dynamic first = (detailJson.lists as List<object>).FirstOrDefault();
            // A refund of 0 or less becomes null. For example, refundmoney "0" gives RefundMoney
            // null and "12.5" gives 12.5, so an order that was never refunded compares equal to a
            // stored null.
            float refundMoney = Convert.ToSingle(first.refundmoney);
            return new OrderItem
            {
                OrderId = orderId,
                PayStatus = Convert.ToInt32(first.paystatus),
                Is_Refund = Convert.ToInt32(first.is_refund),
                RefundMoney = refundMoney > 0 ? refundMoney : (float?)null,
                RefundTime = Convert.ToInt32(first.refundtime),
                PayTime = Convert.ToInt32(first.paytime),
                TradeNo = first.trade_no,
                Buyer_Account = first.buyer_account
            };
        }

        /// <summary>
        /// Shows the stored state of an order on its preview row, and reloads the water list when
        /// it is open.
        /// </summary>
        private void RefreshOrderRow(string orderId)
        {
            // The row is read back from the local store rather than from the server, so it shows
            // whatever UpdateLocalDBDataInfo last wrote.
            SetWaterPreviewDataInfo(_cashWaterService.GetOrderItemByOrderId(orderId));
            if (plWaterContentContainer.Visible)
            {
                SearchWaterList();
            }
        }
        #endregion

        #region 服务器请求
        /// <summary>
        /// 网络检测：whether the server answers.
        /// </summary>
        private bool CanChange()
        {
            // Any non-empty answer to the ping service counts as the server being reachable.
            return !string.IsNullOrEmpty(new CommonResultRepository().Request(ServerUrlConfig.ServerUrl, new Dictionary<string, string> { { "service", "ping" } }, false));
        }

        /// <summary>
        /// 撤销订单：sends the cancellation of the selected order to the server. onReply gets the
        /// server's reply, onDone runs last; true when the server cancelled it.
        /// </summary>
        private bool UpdateUserBalance(Action<CancelFrm.DeviceInfoRsp> onReply, Action onDone)
        {
            bool success = false;
            // The selected row and its order id are read through Invoke, which waits for the UI
            // thread, so this method can run on a worker thread.
            var item = (ListViewItem)Invoke(new Func<ListViewItem>(GetCurrentListSelectRow));
            if (item != null)
            {
                string orderId = (string)Invoke(new Func<string>(() => item.SubItems[1].Text));
                var repository = new CommonResultRepository();
                var config = GlobalCacheService.Instance.ProgramConfig;
                Dictionary<string, string> dicParams = repository.GetParameters(config.Key, config.SecretKey);
                dicParams.Add("service", "order.cancel");
                dicParams.Add("apikey", config.Key);
                dicParams.Add("order_id", orderId);
                dicParams.Add("guid", GlobalCacheService.Instance.GuidValue);
                // Every parameter is added before the sign is computed, so all of them are covered
                // by it. GetParameterSignString skips "sign" itself.
                dicParams.Add("sign", GetParameterSignString(dicParams, config.SecretKey));
                string reply = repository.Request(ServerUrlConfig.ServerUrl, dicParams, true);
                if (!string.IsNullOrEmpty(reply))
                {
                    var deviceInfo = JsonHelper.Deserialize<CancelFrm.DeviceInfoRsp>(reply);
                    // onReply sees every parsed reply, whether it failed or not. Success is judged
                    // only by result_code.
                    onReply(deviceInfo);
                    success = deviceInfo.result_code == (int)ResultCode.Success;
                    if (success)
                    {
                        // The row refresh is queued to the UI thread and reads the order from the
                        // local store, not from this reply.
                        BeginInvoke(new Action(() => RefreshOrderRow(orderId)));
                    }
                }
            }
            // onDone runs on every path, including when no row is selected and when the reply is
            // empty, so callers can always end their waiting state there.
            onDone();
            return success;
        }

        /// <summary>
        /// 参数签名：the non-empty parameters sorted by name as name=value pairs joined by '&amp;',
        /// then "&amp;key=" and the secret, hashed with MD5 in upper-case hex.
        /// </summary>
        private string GetParameterSignString(Dictionary<string, string> dicParams, string secretKey)
        {
            // Example with secret S: the parameters {service=ping, a=1, b=""} give
            // "a=1&service=ping&key=S" before hashing. b is dropped because it is empty, and
            // ordinal sorting puts upper-case names before lower-case ones.
            var pairs = dicParams.Where(p => p.Key != "sign" && !string.IsNullOrEmpty(p.Value)).OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => p.Key + "=" + p.Value);
            string plain = string.Join("&", pairs) + "&key=" + secretKey;
            using (var md5 = MD5.Create())
            {
                // BitConverter writes upper-case hex with dashes, so removing the dashes leaves 32
                // upper-case hex digits for the 16-byte MD5 hash.
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(plain))).Replace("-", string.Empty);
            }
        }
        #endregion

        #region 右键菜单
        /// <summary>
        /// 打印：the merchant slip (商户联, 退款联 or 撤销联) or the customer slip (顾客联) of the
        /// selected order; the order is then marked printed.
        /// </summary>
        private void PrintClick(object sender, EventArgs e)
        {
            ListViewItem item = GetCurrentListSelectRow();
            OrderItem order = item == null ? null : _cashWaterService.GetOrderItemByOrderId(item.SubItems[1].Text);
            if (order == null)
            {
                return;
            }
            // The clicked menu item's own text becomes the slip title, so this one handler serves
            // every print entry in the menu.
            string title = ((ToolStripItem)sender).Text;
            Image logo = GetPayTypeLogo(GetPayTypeValue(order.Payment), printService.PrintConfig);
            Func<string> ticket = () => printService.OrderTicket(order, title);
            // Only the customer-slip entry goes to the small printer, and every other entry prints
            // the big merchant slip.
            bool printed = sender == tsmiPrintCustom ? PrintSmallTicket(ticket, logo) : PrintBigTicket(ticket, logo);
            // The printed flag is stored and shown only when Print reports success.
            if (printed)
            {
                UpdateLocalDBDataInfo(new OrderItem { OrderId = order.OrderId, IsPrint = true });
                // The printed flag is in column 8 while the water list is shown and in column 7
                // otherwise.
                item.SubItems[plWaterContentContainer.Visible ? 8 : 7].Text = "是";
            }
        }

        /// <summary>
        /// 更新状态：asks the server for the selected order's state and stores it.
        /// </summary>
        private void UpdateStatusClick(object sender, EventArgs e)
        {
            ListViewItem item = GetCurrentListSelectRow();
            if (item == null)
            {
                return;
            }
            string orderId = item.SubItems[1].Text;
            // The local copy only supplies the payment name for the query; when the order is not
            // stored, null is passed as the payment.
            OrderItem local = _cashWaterService.GetOrderItemByOrderId(orderId);
            ListView lvControl = plWaterContentContainer.Visible ? lvWaterList : lvWaterPreview;
            // The progress state is set on the list currently shown and is cleared on the UI
            // thread once the query ends, whatever its result.
            StartRightKeyStatus(lvControl);
            Task.Factory.StartNew(() =>
            {
                OrderItem server = GetServerOrder(orderId, local == null ? null : local.Payment);
                UpdateLocalDBDataInfo(server);
                // Controls may only be touched on the UI thread, so the result is handled inside
                // BeginInvoke.
                BeginInvoke(new Action(() =>
                {
                    StopRightKeyStatus(lvControl);
                    if (server == null)
                    {
                        LFMessageBox.Show("未查询到该订单！", "提示");
                        return;
                    }
                    RefreshOrderRow(orderId);
                }));
            });
        }
        #endregion

        #region 打印
        /// <summary>
        /// 打印小票：the customer slip that the function returns.
        /// </summary>
        private bool PrintSmallTicket(Func<string> getTicket, Image logo = null)
        {
            return printService.Print(getTicket(), logo, "small");
        }

        /// <summary>
        /// 打印大票：the merchant slip that the function returns.
        /// </summary>
        private bool PrintBigTicket(Func<string> getTicket, Image logo = null)
        {
            return printService.Print(getTicket(), logo, "big");
        }

        /// <summary>
        /// 汇总打印：the summary shown.
        /// </summary>
        private void SummaryPrint()
        {
            // The summary label's current text is printed, so the slip matches the last summary
            // shown rather than being rebuilt.
            printService.Print(lblSummaryBody.Text, null, "summary");
        }
        #endregion

        #region 退款
        /// <summary>
        /// 银行类型名称：a numeric bank type is the code of a pay type; other names stay.
        /// </summary>
        private string GetBankTypeName(string bankType)
        {
            int code;
            // Example: "3" becomes the lower-case enum name only if 3 is a defined PayTypeEnum
            // value. An undefined number or a non-numeric text such as "9x" is returned unchanged.
            if (int.TryParse(bankType, out code) && Enum.IsDefined(typeof(PayTypeEnum), code))
            {
                return ((PayTypeEnum)code).ToString().ToLower();
            }
            return bankType;
        }

        /// <summary>
        /// 打印退款凭证：both slips of the order under the given states.
        /// </summary>
        private void PrintDataInfo(OrderItem orderItem, string shopState, string customerState)
        {
            // The merchant slip goes to the big printer and the customer slip to the small one;
            // each title is the slip name, a space and its state.
            PrintBigTicket(() => printService.OrderTicket(orderItem, "商户联 " + shopState));
            PrintSmallTicket(() => printService.OrderTicket(orderItem, "顾客联 " + customerState));
        }

        private void ShowRefundResult(ListViewItem item, OrderItem orderItem, bool isUpdated)
        {
            // Column 6 gets the status derived from the refund flag and pay status, and column 3
            // gets the order's Pri_Paymoney.
            item.SubItems[6].Text = GetOrderStatus(orderItem.Is_Refund, orderItem.PayStatus);
            item.SubItems[3].Text = orderItem.Pri_Paymoney.ToString();
            // The refund is reported as done either way; isUpdated only decides whether the
            // message adds that the local record was not updated.
            LFMessageBox.Show(isUpdated ? "退款成功。" : "退款成功，本地记录更新失败。", "提示");
        }

        private void ShowOrHideProgress(bool isShow)
        {
            // The list is chosen the same way as in UpdateStatusClick, so showing and hiding must
            // happen while the same panel is visible for both calls to target the same list.
            ListView lvControl = plWaterContentContainer.Visible ? lvWaterList : lvWaterPreview;
            if (isShow)
            {
                StartRightKeyStatus(lvControl);
            }
            else
            {
                StopRightKeyStatus(lvControl);
            }
        }
        #endregion
    }
}
