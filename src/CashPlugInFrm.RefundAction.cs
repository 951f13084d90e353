/*
 * Runs a refund for one order row of the cash list view: it checks the refund right of the staff
 * login given, builds the payment-specific refund method name, calls the refund service and, on
 * success, loads or rebuilds the local order record. It then prints a refund receipt, saves the
 * record locally and reports the outcome on the form. UI work is sent through Invoke, and each
 * path clears the isRefunding flag.
 */
namespace MelreRo.FenneVex.Plugin.Cash
{
    using MelreRo.FenneVex.Application;
    using MelreRo.FenneVex.Common;
    using MelreRo.FenneVex.Domain.Enum;
    using MelreRo.FenneVex.Domain.Model;
    using MelreRo.FenneVex.PluginApi;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;

    public partial class CashPlugInFrm : BaseForm
    {
        /// <summary>
        /// Refunds the order whose id is in subitem 1 of the row and whose pay type text is in
        /// subitem 4. If both shopAccount and shopPassword are empty, the staff check is skipped
        /// and the refund is sent with an empty mid.
        /// </summary>
        private void RefundAction(ListViewItem item, string shopAccount, string shopPassword, string reason, string refundMoney)
        {
            // Set for the whole call; the success, failure and unauthorized branches each reset
            // it.
            this.isRefunding = true;
            string refundMethod = string.Empty;
            string tradeNo = string.Empty;
            string addTime = string.Empty;
            string mid = string.Empty;
            string loginResult = this._userService.NewStaffLogin(shopAccount, shopPassword, "");
            bool authorized = false;
            // An empty login result leaves authorized false, so the refund goes ahead only when
            // account and password were both left empty.
            if (!string.IsNullOrEmpty(loginResult))
            {
                dynamic loginJson = JsonHelper.Deserialize<object>(loginResult);
                dynamic message = loginJson.message;
                dynamic job = loginJson.job;
                bool hasRefundRight = true;
                // Staff whose job is Manage keep the refund right without a rule check; everyone
                // else needs rule "3" in rule_id.
                if (job != (int)JobTypeEnum.Manage)
                {
                    dynamic ruleId = loginJson.rule_id;
                    if (ruleId != null && ruleId.Value != "")
                    {
                        string rules = ruleId.Value;
                        // A comma-separated rule list grants the right if any entry equals "3",
                        // for example "1,3" passes and "1,2" fails. A comma at index 0 is not
                        // treated as a list, so the whole string is compared to "3".
                        if (rules.IndexOf(",") > 0)
                        {
                            foreach (string rule in rules.Split(new char[] { ',' }))
                            {
                                if (rule == "3")
                                {
                                    hasRefundRight = true;
                                    break;
                                }
                                hasRefundRight = false;
                            }
                        }
                        else if (rules != "3")
                        {
                            hasRefundRight = false;
                        }
                    }
                    else
                    {
                        hasRefundRight = false;
                    }
                }
                // The staff mid is kept only when the login also reported SUCCESS; it is passed on
                // to the refund call.
                if (message == "SUCCESS" && hasRefundRight)
                {
                    mid = loginJson.mid;
                    authorized = true;
                }
            }
            if (authorized || (string.IsNullOrEmpty(shopAccount) && string.IsNullOrEmpty(shopPassword)))
            {
                if (item.Tag != null)
                {
                    OrderItem tagItem = item.Tag as OrderItem;
                    if (tagItem != null)
                    {
                        // Picks the refund service name. Cash uses "refund.order". A numeric
                        // Bank_Type is turned into its bank name before payment, and otherwise the
                        // raw Bank_Type is used with the payment code.
                        if (tagItem.Payment == "cash")
                        {
                            refundMethod = "refund.order";
                        }
                        else if (RegexUtil.IsNumber(tagItem.Bank_Type))
                        {
                            refundMethod = string.Concat(this.GetBankTypeName(tagItem.Bank_Type), ".", tagItem.Payment, ".refund_order");
                        }
                        else
                        {
                            refundMethod = string.Concat(tagItem.Bank_Type, ".", this.GetPaymentCode(tagItem.Payment), ".refund_order");
                        }
                        tradeNo = tagItem.TradeNo;
                        addTime = tagItem.AddTime.ToString();
                    }
                }
                // Without an OrderItem tag, refundMethod, tradeNo and addTime stay empty strings.
                string refundResult = this._cashService.NewRefund(item.SubItems[1].Text, refundMoney, reason, mid, this.GetPayTypeEnum(item.SubItems[4].Text), refundMethod, tradeNo, addTime, GlobalCacheService.Instance.GuidValue);
                dynamic refundJson = JsonHelper.Deserialize<object>(refundResult);
                dynamic refundMessage = refundJson.message;
                if (refundMessage == "SUCCESS")
                {
                    // If no local record exists for the order, one is rebuilt from the refund
                    // reply and a fresh order-detail query.
                    OrderItem orderItem = this._cashWaterService.GetOrderItemByOrderId(item.SubItems[1].Text);
                    if (orderItem == null)
                    {
                        orderItem = new OrderItem();
                        string service = refundJson.service;
                        // The second dot-separated part of the reply's service name serves as the
                        // payment used to query the detail.
                        orderItem.Payment = service.Split(new char[] { '.' })[1];
                        string detail = this._cashService.NewGetOrderDetailByOrderId(item.SubItems[1].Text, this.GetPayTypeEnum(orderItem.Payment), "", "", "", "");
                        dynamic detailJson = JsonHelper.Deserialize(detail);
                        if (detailJson != null)
                        {
                            dynamic status = detailJson.status;
                            // Fields are filled only for status "10000" and a non-null lists; the
                            // detail's first entry is used.
                            if (status == "10000")
                            {
                                if (detailJson.lists != null)
                                {
                                    dynamic firstOrder = (detailJson.lists as List<object>).FirstOrDefault();
                                    if (firstOrder.m_paytype == "cash")
                                    {
                                        orderItem.PayType = 2;
                                        orderItem.Buyer_Account = "现金支付";
                                        orderItem.Remarks = "现金消费";
                                    }
                                    else
                                    {
                                        orderItem.TradeNo = firstOrder.trade_no;
                                        orderItem.CouponDiscount = float.Parse(firstOrder.coupon_fee.ToString());
                                        orderItem.PayType = int.Parse(firstOrder.paytype.ToString());
                                        orderItem.Buyer_Account = firstOrder.buyer_account;
                                        orderItem.Bank_Type = this.GetBankTypeName(firstOrder.bank_type.ToString());
                                        orderItem.Remarks = firstOrder.remarks;
                                    }
                                    orderItem.PayMoney = float.Parse(firstOrder.paymoney.ToString());
                                    orderItem.PayTime = int.Parse(firstOrder.paytime.ToString());
                                    orderItem.ShopName = firstOrder.shopname;
                                    orderItem.PayStatus = int.Parse(firstOrder.paystatus.ToString());
                                    orderItem.AddTime = int.Parse(firstOrder.order_time.ToString());
                                    orderItem.Payment = this.GetPayTypeName(firstOrder.m_paytype.ToString());
                                    orderItem.Company = firstOrder.company.ToString();
                                    orderItem.NickName = firstOrder.nickname.ToString();
                                    orderItem.StoreDiscount = float.Parse(firstOrder.storediscount.ToString());
                                    // The amount actually paid equals pay money minus coupon and
                                    // store discounts, for example 20 - 2 - 1 = 17.
                                    orderItem.Pri_Paymoney = orderItem.PayMoney - (orderItem.CouponDiscount ?? 0) - orderItem.StoreDiscount;
                                    orderItem.TotalMoney = float.Parse(firstOrder.paymoney.ToString());
                                }
                            }
                        }
                    }
                    this.isRefunding = false;
                    orderItem.OrderId = refundJson.orderid.Value.ToString();
                    orderItem.Is_Refund = int.Parse(refundJson.is_refund.Value.ToString());
                    float previousRefundMoney = orderItem.RefundMoney ?? 0f;
                    orderItem.RefundMoney = float.Parse(refundJson.refundmoney.Value.ToString());
                    orderItem.RefundTime = int.Parse(refundJson.refundtime.Value.ToString());
                    orderItem.Reason = reason;
                    // Subtracts this refund and rounds to two decimals through a decimal string,
                    // so 17 - 3.5 becomes "13.50" and then 13.5.
                    orderItem.Pri_Paymoney = float.Parse(Convert.ToDecimal(orderItem.Pri_Paymoney - orderItem.RefundMoney).ToString("F2"));
                    orderItem.RefundNum += 1;
                    // Printed while RefundMoney still holds only this refund's amount; the next
                    // line turns it into the running total, so the order of these steps matters.
                    this.PrintDataInfo(orderItem, "已退款", "已退款");
                    // Accumulates refunds, for example an earlier 5 plus this 3 stores 8.
                    orderItem.RefundMoney = previousRefundMoney + orderItem.RefundMoney;
                    // The local record is saved and the result shown only when the reply's order
                    // id matches the row's order id.
                    if (refundJson != null && item.SubItems[1].Text == refundJson.orderid.Value)
                    {
                        bool isUpdated = this.TryUpdateLocalDBDataInfo(orderItem);
                        // Invoke runs the lambda on the form's UI thread; the IsDisposed check
                        // avoids calling Invoke on a form that has been closed.
                        if (!this.IsDisposed)
                        {
                            this.Invoke(new Action(() => this.ShowRefundResult(item, orderItem, isUpdated)));
                        }
                    }
                }
                else
                {
                    this.isRefunding = false;
                    if (!this.IsDisposed)
                    {
                        // A failed refund shows the service's message text as returned.
                        this.Invoke(new Action(() => MessageBox.Show(this, (string)refundMessage)));
                    }
                }
                if (!this.IsDisposed)
                {
                    // Hides the progress indicator after both success and failure of an authorized
                    // refund.
                    this.Invoke(new Action(() => this.ShowOrHideProgress(false)));
                }
            }
            else
            {
                this.isRefunding = false;
                if (!this.IsDisposed)
                {
                    // Shown when the login failed or lacked the refund right while credentials
                    // were supplied.
                    this.Invoke(new Action(() => MessageBox.Show(this, "无权限或者授权失败！")));
                    this.Invoke(new Action(() => this.ShowOrHideProgress(false)));
                }
            }
        }
    }
}
