/*
 * Runs the order actions of the cash-register form. It refreshes rows in the order preview list,
 * maps payment labels between display names and codes, and runs cancel and refund requests for the
 * selected order row. It also lists and prints settlement records, builds the per-channel summary
 * text, and runs the filtered order search against the local store. Slow work starts through
 * Task.Factory.StartNew, and its results go back to the UI thread through BeginInvoke or Invoke
 * before controls change. Cancel and refund mark the list busy with StartRightKeyStatus and
 * release it with StopRightKeyStatus. Searches run DoSearch, then SearchWaterList, then
 * GetLocalDBDataList, reading the fields _orderId, _payMent, _payStatus and page set along the
 * way.
 */
using System;
using System.Windows.Forms;
using MelreRo.FenneVex.PluginApi;
using MelreRo.FenneVex.Domain.Model;
using MelreRo.FenneVex.Domain.Enum;
using MelreRo.FenneVex.Application;
using MelreRo.FenneVex.Domain;
using MelreRo.FenneVex.Common;
using MelreRo.FenneVex.Domain.Config;
using MelreRo.FenneVex.Infrastructure.Repository;
using MelreRo.FenneVex.Plugin.Cash.Controls;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using System.Drawing;
using System.Linq;
using MelreRo.FenneVex.Module.MobilePay;

namespace MelreRo.FenneVex.Plugin.Cash
{
    public partial class CashPlugInFrm : BaseForm
    {
        /// <summary>
        /// 更新本地数据库数据状态
        /// </summary>
        /// <returns></returns>
        void UpdateLocalDBDataInfo(OrderItem orderItem = null)
        {
            //更新本地数据库状态
            if (orderItem != null)
            {
                //更新本地订单数据
                _cashWaterService.UpdateOrderWaterItem(orderItem);
            }
        }
        /// <summary>
        /// 更新本地数据库数据状态
        /// </summary>
        /// <returns></returns>
        bool TryUpdateLocalDBDataInfo(OrderItem orderItem = null)
        {
            // Starts as true, so a null order counts as success and nothing is written; otherwise
            // the service's own result is returned.
            bool result = true;
            //更新本地数据库状态
            if (orderItem != null)
            {
                //更新本地订单数据
                result = _cashWaterService.UpdateOrderWaterItem(orderItem);
            }

            return result;
        }

        /// <summary>
        /// 设置预览订单信息
        /// </summary>
        /// <param name="orderItem"></param>
        /// <param name="isAddWaterPreview"></param>
        void SetWaterPreviewDataInfo(OrderItem orderItem = null,bool isAddWaterPreview = false)
        {
            // Scans every row of the preview list. The loop does not stop at the first match, so
            // every row whose column 1 equals the order id is selected and refreshed.
            ListView.ListViewItemCollection items = lvWaterPreview.Items;
            bool result = false;
            for (int i = 0; i < items.Count; i++)
            {
                ListViewItem item = items[i];
                // Column 1 is trimmed before the compare, but OrderId is not, so the id must
                // already be free of surrounding spaces.
                if (orderItem != null && item.SubItems[1].Text.Trim().Equals(orderItem.OrderId))
                {
                    result=true;
                    item.Selected = true;

                    // The shop name is stored in the Tag of the order-id cell rather than shown as
                    // text.
                    item.SubItems[1].Tag = orderItem.ShopName ?? string.Empty;
                    item.SubItems[8].Text = orderItem.NickName ?? string.Empty;
                    // The paid amount is blank for an order that has no refund and is still
                    // pending, and also when Pri_Paymoney or PayStatus is null; otherwise it shows
                    // Pri_Paymoney.
                    item.SubItems[3].Text = (orderItem.Is_Refund == (int)RefundStatusTypeEnum.NoRefund && orderItem.PayStatus == (int)PayStatusTypeEnum.Pending) ? "" : ((orderItem.Pri_Paymoney != null && orderItem.PayStatus != null) ? orderItem.Pri_Paymoney.ToString() : "");
                    item.SubItems[4].Text = orderItem.Buyer_Account ?? string.Empty;
                    // ConvertTimeToString is called twice here. Substring(5) drops the first five
                    // characters of its text, and an empty or whitespace result shows "0" instead.
                    item.SubItems[5].Text = !string.IsNullOrWhiteSpace(ConvertTimeToString(orderItem.AddTime)) ? ConvertTimeToString(orderItem.AddTime).Substring(5) : "0";
                    // The status column gets the text chosen by GetOrderStatus from the refund and
                    // pay status pair.
                    string orderStatus = GetOrderStatus(orderItem.Is_Refund, orderItem.PayStatus);
                    item.SubItems[6].Text = orderStatus;
                    item.SubItems[12].Text = orderItem.Is_Refund.ToString();
                    item.SubItems[13].Text = orderItem.RefundMoney.ToString();
                    item.SubItems[14].Text = orderItem.RefundTime.ToString();
                    // The discount and total columns pass through ConvertToType<float>, so they
                    // show a float rendering of the stored values.
                    item.SubItems[16].Text = ConvertToType<float>(orderItem.CouponDiscount).ToString();
                    item.SubItems[17].Text = ConvertToType<float>(orderItem.StoreDiscount).ToString();
                    item.SubItems[18].Text = orderItem.Dis_Name;
                    item.SubItems[19].Text = ConvertToType<float>(orderItem.TotalMoney).ToString();
                }
            }
            // A row already shown for this order means it is only refreshed. The order is added to
            // the store and to the payment records only when no row matched and isAddWaterPreview
            // is set.
            if (result)
                return;

            if (isAddWaterPreview)
            {
                // If orderItem is null, no row can match, so a null order reaches these calls
                // whenever isAddWaterPreview is true.
                _cashWaterService.AddOrderWaterItem(orderItem);
                // AddPayRecord receives the same order object right after the store has been asked
                // to add it.
                AddPayRecord(orderItem);
            }
        }


        /// <summary>
        /// 获取订单状态
        /// </summary>
        /// <param name="ordStatus"></param>
        /// <param name="payStatus"></param>
        /// <returns></returns>
        string GetOrderStatus(int? ordStatus = 0, int? payStatus = 0,Action action = null)
        {
            // This default text is also the result when either status is null or no case matches.
            // For example, no refund with a pending pay status falls through the inner switch and
            // keeps the default.
            string result = "待付款";//订单状态
            if(ordStatus==null || payStatus==null)
                return result;
            // The first argument is compared against constants from both RefundStatusTypeEnum and
            // OrderStatusTypeEnum, so one integer field carries the no-refund, cancelled and
            // refunded states.
            switch (ordStatus)
            {
                case (int)RefundStatusTypeEnum.NoRefund:
                    switch (payStatus)
                    {
                        case (int)PayStatusTypeEnum.Success:
                            result = "成功";
                            // The optional callback runs only in the no-refund, successful case.
                            // It runs synchronously on the caller's thread, before the text is
                            // returned.
                            if(null!=action) action();
                            break;
                        case (int)PayStatusTypeEnum.Fail:
                            result = "失败";
                            break;
                    }
                    break;
                case (int)OrderStatusTypeEnum.Cancel:
                    result = "已撤销";
                    break;
                case (int)RefundStatusTypeEnum.Success:
                    result = "已退款";
                    break;
            }

            return result;
        }
        /// <summary>
        /// 获取支付类型编号
        /// </summary>
        /// <param name="payType"></param>
        /// <returns></returns>
        PayTypeEnum GetPayTypeEnum(string payType)
        {
            // Accepts either the display name or the code of a channel, and cash also under a
            // second display name. Any other text, null included, falls to the default, so an
            // unknown label comes back as AliPay.
            switch (payType)
            {
                case "支付宝":
                case "alipay":
                    return PayTypeEnum.AliPay;
                case "百度钱包":
                case "bdpay":
                    return PayTypeEnum.BdPay;
                case "微信":
                case "wxpay":
                    return PayTypeEnum.WxPay;
                case "现金":
                case "cash":
                case "现金支付":
                    return PayTypeEnum.Cash;
                case "翼支付":
                case "best":
                    return PayTypeEnum.BestPay;
                default:
                    return PayTypeEnum.AliPay;
            }
        }

        /// <summary>
        /// 取用户支付方式名称
        /// </summary>
        /// <param name="payType"></param>
        /// <returns></returns>
        string GetPayTypeName(string payType)
        {
            // Turns a channel code into its display name. For example, "wxpay" gives "微信";
            // anything not listed, including a name that is already a display name, is returned
            // unchanged.
            switch (payType)
            {
                case "alipay":
                    return "支付宝";
                case "bdpay":
                    return "百度钱包";
                case "wxpay":
                    return "微信";
                case "cash":
                    return "现金";
                case "best":
                    return "翼支付";
                default:
                    return payType;
            }
        }

        /// <summary>
        /// 取用户支付方式值
        /// </summary>
        /// <param name="payType"></param>
        /// <returns></returns>
        string GetPayTypeValue(string payType)
        {
            // The inverse of GetPayTypeName: a display name becomes its code. Text not listed,
            // such as the second cash name "现金支付", passes through unchanged.
            switch (payType)
            {
                case "支付宝":
                    return "alipay";
                case "百度钱包":
                    return "bdpay";
                case "微信":
                    return "wxpay";
                case "现金":
                    return "cash";
                case "翼支付":
                    return "best";
                default:
                    return payType;
            }
        }

        /// <summary>
        /// 获取撤销指令
        /// </summary>
        /// <returns></returns>
        string GetCancelNewType(string bankType,string payMent)
        {
            return "";
        }

        /// <summary>
        /// 退出登录
        /// </summary>
        public void LogOut()
        {
            // All three lists are emptied first. Then the action registered under "CancelPay" in
            // _payProcessActionDic runs, and the payment channel control is deactivated.
            lvWaterPreview.Items.Clear();
            lvWaterList.Items.Clear();
            lvAccountList.Items.Clear();

            _payProcessActionDic["CancelPay"]();
            payChannelControl.UnActive();
        }

        //撤销支付
        void CancelClick(object sender, EventArgs e)
        {

            // The row comes from GetCurrentListSelectRow; when it returns null the click does
            // nothing.
            ListViewItem item = GetCurrentListSelectRow();
            if (item != null)
            {
                // The modal dialog receives the whole row, and only an OK result goes on to the
                // cancel request.
                CancelFrm cancelFrm = new CancelFrm(item) { TopMost=true};
                DialogResult result = cancelFrm.ShowDialog();
                if (result == DialogResult.OK)
                {
                    //取得当前订单列表 预览以列表为主
                    ListView lvControl = plWaterContentContainer.Visible ? lvWaterList : lvWaterPreview;
                    //支付方式索引
                    int payTypeIndex = plWaterContentContainer.Visible ? 4 : 10;
                    // The list is marked busy on the UI thread before the background task starts;
                    // the branches below release it through StopRightKeyStatus.
                    StartRightKeyStatus(lvControl);
                    Task.Factory.StartNew(() =>
                    {
                        // The request is attempted only when CanChange returns true. Otherwise the
                        // busy state is cleared and a network warning is shown, both queued to the
                        // UI thread.
                        if(CanChange())
                        {
                            // The flag records that the action has already been queued for this
                            // cancel, so the second callback does not queue it again with a null
                            // response.
                            bool isCancelStatus = false;
                            // This runs on the UI thread through BeginInvoke. A failed local update
                            // is reported.
                            Action<CancelFrm.DeviceInfoRsp> action = deviceInfo =>
                            {
                                try
                                {
                                    StopRightKeyStatus(lvControl);
                                    // A null or failed response only clears the busy state; the
                                    // local order record is written for a successful response
                                    // alone.
                                    if (deviceInfo != null && deviceInfo.result_code == (int)ResultCode.Success)
                                    {
                                        // The update takes the order id from column 1 and the
                                        // payment name from column payTypeIndex, turned back into
                                        // its code. Cancel time is the cached server time cast to
                                        // int, the amount after payment comes from column 19, and
                                        // DeviceSeq comes from the response.
                                        UpdateLocalDBDataInfo(new OrderItem()
                                        {
                                            OrderId = item.SubItems[1].Text,
                                            Is_Cancel = (int)OrderStatusTypeEnum.Cancel,
                                            Payment = GetPayTypeValue(item.SubItems[payTypeIndex].Text),
                                            Cid = GetCancelNewType(item.SubItems[10].Text, item.SubItems[4].Text),
                                            ReqParam = item.SubItems[11].Text,
                                            RspParam = item.SubItems[15].Text,
                                            CanTime = (int)GlobalCacheService.Instance.ServerTime,
                                            AfterPayMoney = ConvertToType<float>(item.SubItems[19].Text),
                                            DeviceSeq = deviceInfo.data.seq
                                        });
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Reaching this message means the cancel itself succeeded and
                                    // only the local write threw, so the two outcomes are reported
                                    // apart.
                                    LFMessageBox.Show(string.Format("撤销成功，本地记录更新失败：{0}", ex.Message), "提示");
                                }
                            };
                            // UpdateUserBalance is given two callbacks. The first gets the device
                            // response: a failed code shows its message and returns, while a
                            // success sets the flag and queues the action with the response. The
                            // second queues the action with null only if nothing was queued and
                            // the form still exists, which still clears the busy state.
                            if (UpdateUserBalance(deviceInfo => {
                                if (deviceInfo.result_code != (int)ResultCode.Success)
                                {
                                    LFMessageBox.Show(deviceInfo.result_message, "提示");
                                    return;
                                }
                                isCancelStatus = true;
                                BeginInvoke(action, deviceInfo);
                            },()=> {
                                if (!isCancelStatus && !IsDisposed)
                                    BeginInvoke(action, new object[] { null });
                            }))
                            {
                                // A true return also sets the flag, so a later second callback
                                // then skips queuing the null action.
                                isCancelStatus = true;
                            }
                        }
                        else
                        {
                            // This branch queues the release and the warning together, so the
                            // message appears after the list is usable again.
                            BeginInvoke((Action)(()=> {
                                StopRightKeyStatus(lvControl);
                                LFMessageBox.Show("当前网络不稳定，撤消状态可能延迟","提示",MessageBoxButtons.OK);
                            }));
                        }
                    });
                }
            }
        }

        //定时器
        void timer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped before anything else, so each refund gets at most one timeout
            // tick. A new refund disposes of the older timer before it creates its own.
            timer.Stop();
            //正在退款，还没返回结果
            if (isRefunding)
            {
                if (!this.IsDisposed)
                {
                    //取得当前订单列表 预览以列表为主
                    ListView lvControl = plWaterContentContainer.Visible ? lvWaterList : lvWaterPreview;
                    // The timer is a Windows Forms timer, so this tick already runs on the UI
                    // thread. The list is picked by panel visibility at the moment of the tick,
                    // not at the moment of the click.
                    Invoke(new System.Action(() =>
                    {
                        StopRightKeyStatus(lvControl);
                    }));
                }
            }
        }

        //退款
		void RefundClick(object sender, EventArgs e)
		{
            // The row is taken from whichever list is current. The status column is 10 in the full
            // list and 9 in the preview, and the payment column is 4 in the full list and 10 in
            // the preview.
            ListViewItem item = GetCurrentListSelectRow();
            if (item != null)
            {
                //获取交易状态
                int orderStatusIndex = plWaterContentContainer.Visible ? 10 : 9;
                //支付方式索引
                int payTypeIndex = plWaterContentContainer.Visible ? 4 : 10;
                // Best Pay is refused before the dialog opens, either when the payment column maps
                // to BestPay (its enum name lowercased is "bestpay") or when column 10 holds the
                // code "best". For example, a preview row showing "翼支付" maps to BestPay and stops
                // here.
                if (GetPayTypeEnum(item.SubItems[payTypeIndex].Text).ToString().ToLower() == "bestpay" || item.SubItems[10].Text.ToLower() == "best")
                {
                    LFMessageBox.Show("暂时不支持翼支付退款。", "提示");
                    return;
                }

                // The dialog gets the row, the status column index and the channel enum. After OK,
                // it supplies the refund amount, reason and shop account and password.
                RefundFrm refundFrm = new RefundFrm(item, orderStatusIndex, GetPayTypeEnum(item.SubItems[payTypeIndex].Text)) { TopMost = true };
                DialogResult result = refundFrm.ShowDialog();
                if (result == DialogResult.OK)
                {
                    // Both delegates start null, so each ?? below builds its lambda once, stores
                    // it and passes it on.
                    Action action = null;
                    Action ctrlAction = null;
                    // The dialog values are copied into locals on the UI thread, so the task later
                    // reads only these copies and not the dialog.
                    var refundMoney = refundFrm.RefundMoney;
                    var reason = refundFrm.Reason;
                    var shopAccount = refundFrm.ShopAccount;
                    var shopPassword = refundFrm.ShopPassword;
                    //取得当前订单列表 预览以列表为主
                    ListView lvControl = plWaterContentContainer.Visible ? lvWaterList : lvWaterPreview;
                    try
                    {
                        StartRightKeyStatus(lvControl);
                        //定时器
                        timer?.Dispose();
                        timer = new Timer();
                        // 30000 ms, so the list is released after 30 seconds if the refund is
                        // still marked pending by then.
                        timer.Interval = 30000;
                        timer.Tick += new EventHandler(timer_Tick);
                        timer.Start();

                        Task.Factory.StartNew(action ?? (action = () =>
                        {
                            if(CanChange())
                            {
                                // Set before the request so both the timer tick and the
                                // continuation see a pending refund.
                                isRefunding = true;
                                //退款
                                PayManager.Instance.CurrentMobilePay.Refund(new RefundInfo()
                                {
                                    OutTradeNo = item.SubItems[1].Text,
                                    DeskCode= shopAccount,
                                    DeskPasswrod = shopPassword,
                                    RefundFee = refundMoney,
                                    TransactionId = item.SubItems[13].Text,
                                    Reason = reason
                                }).ContinueWith((refundResponse) =>
                                {
                                    //以防FE_LIB有BUG，超时后仍回调
                                    if (!isRefunding)
                                        return;

                                    // Cleared before anything else, so a repeated callback for the
                                    // same refund returns at the check above.
                                    isRefunding = false;
                                    // After the form is closed, no message is shown, nothing is
                                    // written and no control is touched.
                                    if (!this.IsDisposed)
                                    {
                                        // Success needs a task that did not fault and a SUCCESS
                                        // status. A faulted task goes to the failure message with
                                        // the innermost exception's message, and otherwise the
                                        // response's own message is shown.
                                        if (!refundResponse.IsFaulted && refundResponse.Result.Status == RefundStatus.SUCCESS)
                                        {
                                            LFMessageBox.Show("退款成功。", "提示");
                                            //更新本地数据状态
                                            UpdateLocalDBDataInfo(new OrderItem()
                                            {
                                                OrderId = item.SubItems[1].Text,
                                                TransactionId = item.SubItems[13].Text,
                                                Is_Refund = (int)RefundStatusTypeEnum.Success,
                                                Buyer_Account = refundResponse.Result.BuyerAccount,
                                                RefundMoney = refundResponse.Result.RefundFee,
                                                Out_Refund_No = refundResponse.Result.OutRefundNo,
                                                Gmt_Refund = refundResponse.Result.GmtRefund,
                                                RefundTime = (int)UnixTimeUtil.GetUnixTime(refundResponse.Result.GmtRefund),
                                                CouponDiscount = refundResponse.Result.CouponDiscount,
                                                StoreDiscount = refundResponse.Result.StoreDiscount,
                                                Dis_Name = refundResponse.Result.DisName
                                            });
                                            // The local record above is written on this background
                                            // thread, while only the row's status column (index 6)
                                            // changes here, on the UI thread.
                                            BeginInvoke((Action)(() =>
                                            {
                                                item.SubItems[6].Text = "已退款";
                                            }));

                                            //打印小票
                                            PrintSmallTicket(() =>
                                            {
                                                // Both tickets are requested for the same order id
                                                // from column 1, the customer copy first and then
                                                // the full refund ticket.
                                                return printService.PrintCustomerRefundOrder(item.SubItems[1].Text);
                                            });

                                            //打印大票
                                            PrintBigTicket(() =>
                                            {
                                                return printService.PrintRefundOrder(item.SubItems[1].Text);
                                            });
                                        }
                                        else
                                        {
                                            //退款失败
                                            LFMessageBox.Show(string.Format("退款失败。失败原因：{0}", refundResponse.IsFaulted ? refundResponse.Exception.GetBaseException().Message : refundResponse.Result.Message), "提示");
                                        }

                                        //取得当前订单列表 预览以列表为主
                                        ListView lvControl2 = plWaterContentContainer.Visible ? lvWaterList : lvWaterPreview;
                                        // The list is chosen again when the response arrives, so
                                        // if the panel was switched during the refund, the list
                                        // now visible is the one released.
                                        BeginInvoke(new System.Action(() =>
                                        {
                                            StopRightKeyStatus(lvControl2);
                                        }));
                                    }
                                });
                            }
                            else
                            {
                                // With no network, the busy state is cleared and the user is told
                                // to retry, provided the form is still open.
                                if (!this.IsDisposed)
                                {
                                    BeginInvoke((Action)(() => {
                                        StopRightKeyStatus(lvControl);
                                        LFMessageBox.Show("当前网络不稳定，退款异常，请稍后再试", "提示", MessageBoxButtons.OK);
                                    }));
                                }
                            }
                        }));
                    }
                    catch
                    {
                        // This catch covers only the timer setup and the call that starts the
                        // task; exceptions thrown inside the task do not reach it.
                        if (!this.IsDisposed)
                        {
                            Invoke(ctrlAction ?? (ctrlAction = new System.Action(() =>
                            {
                                StopRightKeyStatus(lvControl);
                            })));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 是否含有中文字符
        /// </summary>
        /// <param name="ch"></param>
        /// <returns></returns>
        static bool IsChinese(string ch)
        {
            // True when any character in the range U+4E00 to U+9FA5 appears anywhere in the text;
            // Regex.Match throws on null input.
            return Regex.Match(ch, @"[\u4e00-\u9fa5]").Success;
        }

        /// <summary>
        /// 判断报文中的支付方式是字符还是数字
        /// </summary>
        string GetPaymentCode(string paymentName)
        {
            // Text without such characters, such as "wxpay", is returned as is. Otherwise the
            // keyword checks run in order and a later match overwrites an earlier one, while a
            // name with no known keyword, such as the cash name, keeps its original text.
            string payment = paymentName;
            if (IsChinese(payment))
            {
                if (paymentName.Contains("微信"))
                {
                    payment = "wxpay";
                }
                if (paymentName.Contains("支付宝"))
                {
                    payment = "alipay";
                }
                if (paymentName.Contains("百度"))
                {
                    payment = "bdpay";
                }
                if (paymentName.Contains("翼支付"))
                {
                    payment = "best";
                }

            }
            return payment;
        }

        /// <summary>
        /// 查询清算单列表
        /// </summary>
        void SearchAmountList()
        {
            //获取清算单列表
            Task.Factory.StartNew(() =>
            {
                // The list is loaded on a pool thread. The first continuation runs only on a fault
                // and reads t.Exception, which marks it observed. The second continuation runs in
                // both cases and disposes of the first continuation's task.
                GetAmountList();
            }).ContinueWith((t) =>
            {
                var err = t.Exception;
            }, TaskContinuationOptions.OnlyOnFaulted).ContinueWith((t) =>
            {
                t.Dispose();
            });
        }

        /// <summary>
        /// 清算单列表
        /// </summary>
        /// <param name="currentPage"></param>
        /// <param name="isResetCtr"></param>
        void GetAmountList(int currentPage = 1, bool isResetCtr = false)
        {
            // This method runs on a background thread. The page number is set before the query so
            // the service reads that page.
            amountPage.CurrentPage = currentPage;
            // The pager reset is queued to the UI thread and may run after the query below has
            // started.
            BeginInvoke(new Action(() =>
            {
                if (isResetCtr)
                    AccountPage.SetCtrSetText(amountPage);
            }));
            // The query runs on the calling thread, and only the finished list is handed to the UI
            // thread.
            List<SettlementItem> rspModel =  _cashWaterService.GetSettlementItemList(amountPage);
            BeginInvoke(new Action(() =>
            {
                AddAmountListRecord(rspModel);
            }));

        }

        /// <summary>
        /// 新增清算单记录
        /// </summary>
        /// <param name="amountList"></param>
        void AddAmountListRecord(List<SettlementItem> amountList)
        {
            // The layout and the columns are rebuilt on every call, so the list needs no setup
            // beforehand.
            lvAccountList.Visible = true;
            lvAccountList.GridLines = false;
            lvAccountList.FullRowSelect = true;
            lvAccountList.View = View.Details;
            lvAccountList.Scrollable = false;
            lvAccountList.MultiSelect = false;
            lvAccountList.HeaderStyle = ColumnHeaderStyle.None;
            lvAccountList.Columns.Clear();
            // The GUID and start-time columns have width 0. They stay hidden but are carried in
            // each row, and the print menu reads the GUID from SubItems[0] and the settlement time
            // from SubItems[2].
            lvAccountList.Columns.Add("GUID", 0, HorizontalAlignment.Center);
            lvAccountList.Columns.Add("结算起始时间", 0, HorizontalAlignment.Center);
            // Visible column widths are copied from the header labels, so the columns line up with
            // the labels drawn above the list.
            lvAccountList.Columns.Add("结算时间", this.lblAccountTime.Width, HorizontalAlignment.Center);
            lvAccountList.Columns.Add("支付宝订单", this.lblAlipayOrder.Width, HorizontalAlignment.Center);
            lvAccountList.Columns.Add("微信订单", this.lblWxpayOrder.Width, HorizontalAlignment.Center);
            lvAccountList.Columns.Add("百度钱包订单", this.lblBdpayOrder.Width, HorizontalAlignment.Center);
            lvAccountList.Columns.Add("翼支付订单", this.lblBestPayOrder.Width, HorizontalAlignment.Center);
            lvAccountList.Columns.Add("现金订单", this.lblCardHX.Width, HorizontalAlignment.Center);
            lvAccountList.Columns.Add("状态", this.lblPrintStatus.Width, HorizontalAlignment.Center);

            // The rows are cleared even when the list is null, which leaves an empty list and does
            // not show the pager.
            lvAccountList.Items.Clear();
            if (amountList != null)
            {
                lvAccountList.BeginUpdate();
                foreach (SettlementItem item in amountList)
                {
                    ListViewItem listViewItem = new ListViewItem();
                    // SubItems[0] is the item's own text, so the GUID becomes the row text and the
                    // other values are added after it.
                    listViewItem.SubItems[0].Text = item.GuidValue;
                    listViewItem.SubItems.Add(UnixTimeUtil.UnixTimeToDateTime(item.StartTime));
                    listViewItem.SubItems.Add(UnixTimeUtil.UnixTimeToDateTime(item.EndTime));
                    // Each channel cell reads as money, then "/", then the count of paid orders;
                    // for example, 3.14159 and 2 give "3.14/2".
                    listViewItem.SubItems.Add(GetEffectiveMoney(item.Alipay_total_pri_paymoney) + "/" + item.Alipay_paid_num);
                    listViewItem.SubItems.Add(GetEffectiveMoney(item.Wxpay_total_pri_paymoney) + "/" + item.Wxpay_paid_num);
                    listViewItem.SubItems.Add(GetEffectiveMoney(item.Bdpay_total_pri_paymoney) + "/" + item.Bdpay_paid_num);
                    listViewItem.SubItems.Add(GetEffectiveMoney(item.Bestpay_total_pri_paymoney) + "/" + item.Bestpay_paid_num);
                    listViewItem.SubItems.Add(GetEffectiveMoney(item.Cashpay_total_pri_paymoney) + "/" + item.Cashpay_paid_num);
                    listViewItem.SubItems.Add(item.PrintStatus == 1 ? "已打印" : "未打印");
                    lvAccountList.Items.Add(listViewItem);
                }
                lvAccountList.Sort();
                lvAccountList.EndUpdate();
                // The pager is shown only when a list came back.
                AccountPage.ShowControl(amountPage);
            }
        }

        /// <summary>
        /// 取得有效金额
        /// </summary>
        /// <param name="money"></param>
        /// <returns></returns>
        float GetEffectiveMoney(float? money)
        {
            // Null and 0 both return 0. Any other value goes through its string form, parsed back
            // as a double and rounded to two places, for example 3.14159 becomes 3.14. ToString
            // and double.Parse both use the current culture.
            return money == 0 || money == null ? 0 : (float)Math.Round(double.Parse(money.ToString()), 2);
        }

        /// <summary>
        /// 清算单打印
        /// </summary>
        void tmsPrint_Click(object sender, EventArgs e)
        {
            // Only the first selected settlement row is printed; with no selection, the click does
            // nothing.
            ListViewItem item = null;
            if (lvAccountList.SelectedItems != null && lvAccountList.SelectedItems.Count > 0)
            {
                item = lvAccountList.SelectedItems[0];
            }
            if (item != null)
            {
                // The GUID comes from the hidden first column and is the only key used to load the
                // settlement.
                string strGuidValue = item.SubItems[0].Text;
                long editTime = UnixTimeUtil.GetUnixTime(DateTime.Parse(item.SubItems[2].Text));
                Task.Factory.StartNew(() =>
                {
                    // The settlement is loaded and reprinted on a pool thread, with the same
                    // fault-observing and disposing continuations as SearchAmountList.
                    var settlementItem = _cashWaterService.GetSettlement(strGuidValue);
                    BindPrintData(settlementItem,true);
                }).ContinueWith((t) =>
                {
                    var err = t.Exception;
                }, TaskContinuationOptions.OnlyOnFaulted).ContinueWith((t) =>
                {
                    t.Dispose();
                });
            }
        }

        /// <summary>
        /// 绑定打印数据
        /// </summary> 
        void BindPrintData(SettlementItem settlementItem,bool isRePrint=false)
        {
            // isRePrint is passed straight to the service.
            var rspModel = _cashWaterService.PrintSettlementVoucher(settlementItem, isRePrint);
            // Only a successful print sets PrintStatus to 1 and saves it. The list is then
            // reloaded, so the row shows the printed state, since column 8 reads 1 as printed.
            if (rspModel.Result == ResultCode.Success)
            {
                settlementItem.PrintStatus = 1;
                _cashWaterService.UpdateSettlement(settlementItem);
                SearchAmountList();
            }
        }

        /// <summary>
        /// 清算单记录鼠标事件
        /// </summary>
        void lvAccountList_MouseClick(object sender, MouseEventArgs e)
        {
            // The menu opens at the cursor only on a right click with a row selected; other clicks
            // are ignored.
            if (e.Button == MouseButtons.Right)
            {
                ListView lv = (ListView)sender;
                ListView.SelectedIndexCollection selectedIndices = lv.SelectedIndices;
                if (selectedIndices.Count == 0)
                {
                    return;
                }
                cmsRightCatalog.Show(Cursor.Position);
            }
        }

        /// <summary>
        /// 设置个人中心遮罩
        /// </summary>
        /// <param name="isShow"></param>
        void SetPersionMasker(bool isShow=false)
        {
            pnlPersionMaker.Visible = isShow;
        }

        /// <summary>
        /// 支付方式快捷菜单
        /// </summary>
        void lblWaterTitlePayment_Click(object sender, EventArgs e)
        {
            // The payment menu opens directly below the title label: its offset is 0 across and
            // the label's height down.
            this.contextMenuStripPayment.Show(this.lblWaterTitlePayment, new Point(0,  this.lblWaterTitlePayment.Height));
        }

        /// <summary>
        /// 全部支付
        /// </summary>
        void toolStripMenuItemAll_Click(object sender, EventArgs e)
        {
            // Each channel menu item only sets the channel code and then runs the same search as
            // the search button.
            _payMent = string.Empty;
            DoSearch();
        }

        /// <summary>
        /// 获取交易支付宝
        /// </summary>
        void toolStripMenuItemAliPay_Click(object sender, EventArgs e)
        {
            // These codes match GetPayTypeName's cases, which turn them into display names before
            // the local query.
            _payMent = "alipay";
            DoSearch();
        }

        /// <summary>
        /// 获取交易微信
        /// </summary>
        void toolStripMenuItemWXPay_Click(object sender, EventArgs e)
        {
            _payMent = "wxpay";
            DoSearch();
        }

        /// <summary>
        /// 获取交易百度钱包
        /// </summary>
        void toolStripMenuItemBDPay_Click(object sender, EventArgs e)
        {
            _payMent = "bdpay";
            DoSearch();
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        void lblRefreshData_Click(object sender, EventArgs e)
        {
            // The refresh label goes through SyncData with true instead of the local search.
            SyncData(true);
        }
        /// <summary>
        /// 查询水单
        /// </summary>
        void lblSearch_Click(object sender, EventArgs e)
        {
            DoSearch();
        }

        /// <summary>
        /// 汇总查询
        /// </summary>
        void lblSummarySearch_Click(object sender, EventArgs e)
        {
            // Both pickers must hold text before a summary is built.
            if (dtpEndTime.Text.Trim() == "" || dtpStateTime.Text.Trim() == "")
            {
                LFMessageBox.Show("开始时间和结束时间不能为空！", "提示");
                return;
            }
            // The first seven characters of the two picker texts must be equal, otherwise the
            // query is refused.
            if (dtpEndTime.Text.Substring(0, 7) != dtpStateTime.Text.Substring(0, 7))
            {
                LFMessageBox.Show("不能跨月份查询！", "提示");
                return;
            }

            // Both times are rewritten in the fixed form yyyy-MM-dd HH:mm:ss and kept in fields,
            // which are used by the request and by the text body.
            summarytime_s = DateTime.Parse(dtpStateTime.Text.Trim()).ToString("yyyy-MM-dd HH:mm:ss");
            summarytime_e = DateTime.Parse(dtpEndTime.Text.Trim()).ToString("yyyy-MM-dd HH:mm:ss");

            Task.Factory.StartNew(() =>
            {
                // The local summary is read first, then a signed request is sent to the
                // summary-list address. The nonce is a fresh GUID without dashes, which is 32 hex
                // characters.
                summarymodel = _cashWaterService.SummaryList(summarytime_s, summarytime_e);
                CommonResultRepository commonResult = new CommonResultRepository();
                //获取加密后字段
                Dictionary<string, string> dicParams = commonResult.GetParameters(GlobalCacheService.Instance.ProgramConfig.Key, GlobalCacheService.Instance.ProgramConfig.SecretKey);
                dicParams.Add("service", "summary.list");
                dicParams.Add("apikey", GlobalCacheService.Instance.ProgramConfig.Key);
                dicParams.Add("nonce_str", Guid.NewGuid().ToString().Replace("-", string.Empty));
                dicParams.Add("guid", GlobalCacheService.Instance.GuidValue);
                dicParams.Add("time_s", summarytime_s);
                dicParams.Add("time_e", summarytime_e);
                // The sign is added last and computed over every entry added before it, so a
                // parameter added after this line would not be covered by it.
                dicParams.Add("sign", GetParameterSignString(dicParams, GlobalCacheService.Instance.ProgramConfig.SecretKey));
                commonResult.Request(ServerUrlConfig.GetNewMer_SummaryList, dicParams, true);

                //--综合汇总单--//
                if(summarymodel != null && GlobalCacheService.Instance.ShopConfig != null)
                {
                    // Every channel is deserialized whether its display is enabled or not, because
                    // all five are added into the totals. A channel left null or holding a
                    // non-numeric string makes the parse calls throw. The continuation then shows
                    // that fault, and the label keeps its old text.
                    var alipayModel = JsonHelper.Deserialize<SummaryItem>(summarymodel.alipay);
                    var wxpayModel = JsonHelper.Deserialize<SummaryItem>(summarymodel.wxpay);
                    var bdpayModel = JsonHelper.Deserialize<SummaryItem>(summarymodel.bdpay);
                    var cashModel = JsonHelper.Deserialize<SummaryItem>(summarymodel.cashpay);
                    var bestModel = JsonHelper.Deserialize<SummaryItem>(summarymodel.best);
                    var detailStr = new System.Text.StringBuilder();

                    // The body starts with the device name from the shop config, then a column
                    // header and a rule line.
                    detailStr.AppendFormat("{0}{1}\r\n\r\n", "收款终端:", GlobalCacheService.Instance.ShopConfig.DeviceName);
                    detailStr.Append("通道           类型           笔数           金额\r\n");
                    detailStr.Append("----------------------------------------------\r\n");

                    // A channel block is written only when its shop flag equals 1. The cash block
                    // below has no flag and is always written.
                    if (GlobalCacheService.Instance.ShopConfig.Ali_C == 1)
                    {
                        detailStr.Append("支付宝：                                         \r\n");
                        detailStr.AppendFormat("                 成功      {0}       {1}\r\n", alipayModel.succ_count, alipayModel.succ_money);
                        detailStr.AppendFormat("                 已退      {0}       {1}\r\n", alipayModel.ref_count, alipayModel.ref_money);
                        detailStr.AppendFormat("{0}：{1}\r\n", "小计实收金额", alipayModel.pri_money);
                        detailStr.Append("----------------------------------------------\r\n");
                    }
                    if (GlobalCacheService.Instance.ShopConfig.WX_C == 1)
                    {
                        detailStr.Append("微信支付：                                       \r\n");
                        detailStr.AppendFormat("                 成功      {0}       {1}\r\n", wxpayModel.succ_count, wxpayModel.succ_money);
                        detailStr.AppendFormat("                 已退      {0}       {1}\r\n", wxpayModel.ref_count, wxpayModel.ref_money);
                        detailStr.AppendFormat("{0}：{1}\r\n", "小计实收金额", wxpayModel.pri_money);
                        detailStr.Append("----------------------------------------------\r\n");
                    }
                    if (GlobalCacheService.Instance.ShopConfig.BD_C == 1)
                    {
                        detailStr.Append("百度钱包：                                       \r\n");
                        detailStr.AppendFormat("                 成功      {0}       {1}\r\n", bdpayModel.succ_count, bdpayModel.succ_money);
                        detailStr.AppendFormat("                 已退      {0}       {1}\r\n", bdpayModel.ref_count, bdpayModel.ref_money);
                        detailStr.AppendFormat("{0}：{1}\r\n", "小计实收金额", bdpayModel.pri_money);
                        detailStr.Append("----------------------------------------------\r\n");
                    }
                    if (GlobalCacheService.Instance.ShopConfig.Best_C == 1)
                    {
                        detailStr.Append("翼支付：                                         \r\n");
                        detailStr.AppendFormat("                 成功      {0}       {1}\r\n", bestModel.succ_count, bestModel.succ_money);
                        detailStr.AppendFormat("                 已退      {0}       {1}\r\n", bestModel.ref_count, bestModel.ref_money);
                        detailStr.AppendFormat("{0}：{1}\r\n", "小计实收金额", bestModel.pri_money);
                        detailStr.Append("----------------------------------------------\r\n");
                    }

                    detailStr.Append("现金支付：                                       \r\n");
                    detailStr.AppendFormat("                 成功      {0}       {1}\r\n", cashModel.succ_count, cashModel.succ_money);
                    detailStr.AppendFormat("                 已退      {0}       {1}\r\n", cashModel.ref_count, cashModel.ref_money);
                    detailStr.AppendFormat("{0}：{1}\r\n", "小计实收金额", cashModel.pri_money);
                    detailStr.Append("----------------------------------------------\r\n\r\n");

                    // The totals add all five channels. For example, success amounts "10.5",
                    // "4.5", "0", "0" and "0" give 15.00 after the "f2" format.
                    var successTotal = float.Parse(alipayModel.succ_money) + float.Parse(wxpayModel.succ_money) + float.Parse(bdpayModel.succ_money) + float.Parse(cashModel.succ_money) + float.Parse(bestModel.succ_money);
                    // Counts are parsed as int, so a count holding a decimal point throws and the
                    // summary fails.
                    var successCount = int.Parse(alipayModel.succ_count) + int.Parse(wxpayModel.succ_count) + int.Parse(bdpayModel.succ_count) + int.Parse(cashModel.succ_count) + int.Parse(bestModel.succ_count);
                    var receivedTotal = float.Parse(alipayModel.pri_money) + float.Parse(wxpayModel.pri_money) + float.Parse(bdpayModel.pri_money) + float.Parse(cashModel.pri_money) + float.Parse(bestModel.pri_money);
                    var refundTotal = float.Parse(alipayModel.ref_money) + float.Parse(wxpayModel.ref_money) + float.Parse(bdpayModel.ref_money) + float.Parse(cashModel.ref_money) + float.Parse(bestModel.ref_money);

                    detailStr.AppendFormat("总金额：{0}    成功订单：{1}\r\n", successTotal.ToString("f2"), successCount.ToString());
                    detailStr.AppendFormat("实收总计：{0}    退款总计：{1}\r\n", receivedTotal.ToString("f2"), refundTotal.ToString("f2"));
                    detailStr.AppendFormat("开始时间：{0}\r\n", summarytime_s);
                    detailStr.AppendFormat("结束时间：{0}\r\n", summarytime_e);

                    // The label is updated on the UI thread. When the summary or the shop config
                    // is null, the label keeps its old text and no message is shown.
                    BeginInvoke(new Action(() =>
                    {
                        lblSummaryBody.Text = detailStr.ToString();
                    }));
                }

            }).ContinueWith((t) =>
            {
                // Runs only when the task faulted, and shows the innermost exception's message.
                LFMessageBox.Show(string.Format("汇总查询失败：{0}", t.Exception.GetBaseException().Message), "提示");
            }, TaskContinuationOptions.OnlyOnFaulted);	
        }

        /// <summary>
        /// 汇总查询单打印
        /// </summary>
        void lblSummaryPrint_Click(object sender, EventArgs e)
        {
            SummaryPrint();
        }

        /// <summary>
        /// 做查询
        /// </summary>
        void DoSearch()
        {
            // Managers skip the permission check. Other users are refused when their WaterBill
            // rule value is 0, while a null or empty rule list lets the search run.
            if (GlobalCacheService.Instance.Session.Job != (int)JobTypeEnum.Manage)
            {
                List<UserPowerInfo> lstPowerInfo = GlobalCacheService.Instance.Session.Rule_list;
                if (lstPowerInfo != null && lstPowerInfo.Count > 0)
                {
                    // First needs a WaterBill entry in a non-empty list; without one it throws
                    // InvalidOperationException.
                    int powerValue = lstPowerInfo.First(t => t.Key == (int)PowerTypeEnum.WaterBill).Value;
                    if (powerValue == 0)
                    {
                        LFMessageBox.Show("提示：您还有未拥有该权限功能！", "提示");
                        return;
                    }
                }
            }
            // A new search starts on page 1 and keeps the channel picked.
            string payMent = _payMent;
            SetCtrReSetText();
            _payMent = payMent;
            SearchWaterList();
        }

        //订单列表查询
        void SearchWaterList()
        {
            // The loading tip is shown and the empty-list tip hidden before the query starts; both
            // are set again when results arrive.
            lblWaterListLoading.Visible = true;
            lblWaterListNodataTip.Visible = false;

            // The filters are read here on the UI thread and stored in fields that the background
            // query uses.
            _orderId = txtOrderId.Text.Trim();

            //支付状态
            if (!cbPayStatus.SelectedValue.ToString().Trim().Equals("-1"))
                _payStatus = int.Parse(cbPayStatus.SelectedValue.ToString().Trim());
            else
                _payStatus = -1;

            //开始时间和结束时间
            string dataInfo = dtpTime.Text.Trim();
            // The picked day becomes a range from 00:00:00 to 23:59:59, converted to Unix seconds
            // and cast to int.
            string strStartTime = DateTime.Parse(dataInfo).ToString("yyyy-MM-dd") + " 00:00:00";
            string strEndTime = DateTime.Parse(dataInfo).ToString("yyyy-MM-dd") + " 23:59:59";
            int startTime = (int)UnixTimeUtil.GetUnixTime(DateTime.Parse(strStartTime));
            int endTime = (int)UnixTimeUtil.GetUnixTime(DateTime.Parse(strEndTime));
            // The query runs on a pool thread with the shared page field. The channel code is
            // turned into its display name first, so for example "wxpay" becomes "微信".
            Task.Factory.StartNew(() =>
            {
                //操作本地sqlite数据库
                GetLocalDBDataList(_orderId,GetPayTypeName(_payMent), _payStatus, startTime, endTime, page);
            });
        }

        /// <summary>
        /// 获取本地数据库数据列表
        /// </summary>
        /// <param name="orderId"></param>
        /// <param name="payMent"></param>
        /// <param name="payStatus"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="page"></param>
        void GetLocalDBDataList(string orderId, string payMent, int? payStatus, int startTime, int endTime, Page page)
        {
            // A cash display name is turned back into "cash", while other channels reach the
            // service as display names. For example, _payMent "cash" becomes "现金" in
            // SearchWaterList and "cash" here again.
            var listItem = _cashWaterService.GetOrderList(orderId,payMent== "现金"?"cash":payMent, payStatus, startTime, endTime, waterOrderInfo, page);

            // Each returned order's Payment is turned back into its code, for example "微信" to
            // "wxpay". Values that are already codes stay as they are.
            listItem.ForEach(or => or.Payment = GetPayTypeValue(or.Payment));

            BeginInvoke(new Action(() =>
            {
                // Only the first load after _isFirst was set colours lblNum1 and writes the page's
                // data count; later loads skip both.
                if (_isFirst)
                {
                    lblNum1.BackColor = ColorService.Instance.NormalColor;
                    lblNum1.ForeColor = SystemColors.Control;
                    lblWaterListCount.Text = page.DataCount.ToString();
                }
                _isFirst = false;
                
                AddWaterListRecord(listItem);

                lblWaterListLoading.Visible = false;
                lblWaterListNodataTip.Visible = listItem.Count == 0;
                // waterOrderInfo is handed to the service above, and its OrderNum and Amount are
                // shown here once the rows are in place.
                SetWaterOrderInfo(waterOrderInfo.OrderNum, waterOrderInfo.Amount);
                DrawControl("", "", null, false);
            }));
        }

        /// <summary>
        /// 设置订单信息
        /// </summary>
        /// <param name="num"></param>
        /// <param name="amount"></param>
        void SetWaterOrderInfo(int num = 0, decimal amount = 0)
        {
            // The label's Tag holds the format string: {0} receives the amount with two decimals
            // and {1} the count. For example, 12.5 and 3 give "12.50" and "3".
            lblTotalEffectiveOrder.Text = string.Format(lblTotalEffectiveOrder.Tag.ToString(),amount.ToString("F2"), num);
        }
    }
}
