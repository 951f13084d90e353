/*
 * Fills and maintains two order list views in the cash form: a preview list that gains one row per
 * payment as it arrives, and a full list that is rebuilt from a batch of orders. Both lists share
 * the same twenty-column layout, so cells are found by position. For example, column 6 holds the
 * status text and columns 2 and 3 hold the amount and the received amount. The context menu,
 * detail dialog and UpdatePayRecord all read or write rows by these indexes, and each row's Tag
 * keeps its OrderItem. Success rows also feed running totals kept as text in lblSuccessCount and
 * lblCashAmount.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MelreRo.FenneVex.PluginApi;
using MelreRo.FenneVex.Application;
using MelreRo.FenneVex.Common;
using MelreRo.FenneVex.Common.Printer;
using MelreRo.FenneVex.Domain.Model;
using System.Timers;
using MelreRo.FenneVex.Module.MobilePay;
using System.Media;
using MelreRo.FenneVex.Plugin.Cash.UI;
using MelreRo.FenneVex.Resources;
using MelreRo.FenneVex.Domain.Config;
using MelreRo.FenneVex.Infrastructure;
using MelreRo.FenneVex.Domain;
using MelreRo.FenneVex.Domain.Enum;

namespace MelreRo.FenneVex.Plugin.Cash
{
    public partial class CashPlugInFrm : BaseForm
    {
        /// <summary>
        /// Appends one order as a new row at the bottom of lvWaterPreview, and logs instead when
        /// the order is null. The column set is cleared and re-added on every call, but rows that
        /// are already there are kept.
        /// </summary>
        private void AddPayRecord(OrderItem orderItem)
        {
            if (orderItem != null)
            {
                // Visible column widths are copied from the title labels so the cells line up
                // under those labels. Columns of width 0 stay hidden and only carry data for the
                // menu, the detail view and UpdatePayRecord.
                lvWaterPreview.Columns.Clear();//清空所有列

                lvWaterPreview.Columns.Add("HideSort", 0, HorizontalAlignment.Center);
                lvWaterPreview.Columns.Add("OrderId", lblWaterPreTitleOrderId.Width, HorizontalAlignment.Center);
                lvWaterPreview.Columns.Add("PayMoney", lblWaterPreTitleMoney.Width, HorizontalAlignment.Center);
                lvWaterPreview.Columns.Add("Pri_Paymoney", lblWaterPreTitlePriPaymoney.Width, HorizontalAlignment.Center);
                lvWaterPreview.Columns.Add("BuyerAccount", lblWaterPreBuyerAccount.Width, HorizontalAlignment.Center);
                lvWaterPreview.Columns.Add("AddTime", lblWaterPreAddTime.Width, HorizontalAlignment.Center);
                lvWaterPreview.Columns.Add("PayStatus", lblWaterPrePayStatus.Width, HorizontalAlignment.Center);
                lvWaterPreview.Columns.Add("IsPrint", lblWaterPreIsPrint.Width, HorizontalAlignment.Center);
                lvWaterPreview.Columns.Add("NickName", 0, HorizontalAlignment.Center);
                lvWaterPreview.Columns.Add("PayTime", 0, HorizontalAlignment.Center);
                lvWaterPreview.Columns.Add("Payment", 0, HorizontalAlignment.Center);
                lvWaterPreview.Columns.Add("PayType", 0, HorizontalAlignment.Center);
                lvWaterPreview.Columns.Add("IsRefund", 0, HorizontalAlignment.Center);
                lvWaterPreview.Columns.Add("Refund_Money", 0, HorizontalAlignment.Center);
                lvWaterPreview.Columns.Add("RefundTime", 0, HorizontalAlignment.Center);
                lvWaterPreview.Columns.Add("Reason", 0, HorizontalAlignment.Center);
                lvWaterPreview.Columns.Add("CouponDiscount", 0, HorizontalAlignment.Center);
                lvWaterPreview.Columns.Add("StoreDiscount", 0, HorizontalAlignment.Center);
                lvWaterPreview.Columns.Add("Dis_Name", 0, HorizontalAlignment.Center);
                lvWaterPreview.Columns.Add("TotalMoney", 0, HorizontalAlignment.Center);

                // The row count is read before the add, so it is the new row's zero-based index,
                // and odd rows are shaded below.
                int itemCount = lvWaterPreview.Items.Count;
                ListViewItem item = new ListViewItem();
                item.Tag = orderItem;
                // Column 0 holds the raw AddTime text, and the ShopName travels in the
                // order-number cell's Tag.
                item.SubItems[0].Text = orderItem.AddTime.ToString();
                item.SubItems.Add(orderItem.OrderId);
                item.SubItems[1].Tag = orderItem.ShopName;
                item.SubItems.Add(orderItem.PayMoney.ToString());
                item.SubItems.Add(orderItem.Pri_Paymoney.ToString());
                // Orders with Payment "best" show the fixed label 翼支付 in the account column.
                // DetailClick later checks for this label.
                if (orderItem.Payment == "best")
                {
                    item.SubItems.Add("翼支付");
                }
                else
                {
                    item.SubItems.Add(orderItem.Buyer_Account);
                }
                // A null or zero AddTime shows "0". Otherwise the formatted time loses its first
                // five characters, so it must be at least five characters long. The raw value
                // stays in the cell's Tag.
                item.SubItems.Add((orderItem.AddTime == null || orderItem.AddTime == 0) ? "0" : UnixTimeUtil.UnixTimeToDateTime(orderItem.AddTime.Value).Substring(5));
                item.SubItems[5].Tag = orderItem.AddTime;

                // Status falls back to 待付款 when no case matches, including a no-refund order whose
                // PayStatus is null or pending.
                string status = "待付款";
                switch (orderItem.Is_Refund)
                {
                    case (int)RefundStatusTypeEnum.NoRefund:
                        switch (orderItem.PayStatus ?? 0)
                        {
                            case (int)PayStatusTypeEnum.Success:
                                status = "成功";
                                // Each success row raises the running totals. For example, with
                                // the labels at "3" and "12.5", a payment of 10 makes them "4" and
                                // "22.5". The label text must stay parseable as numbers.
                                lblSuccessCount.Text = (Convert.ToInt32(lblSuccessCount.Text) + 1).ToString();
                                lblCashAmount.Text = (float.Parse(lblCashAmount.Text) + orderItem.PayMoney).ToString();
                                break;
                            case (int)PayStatusTypeEnum.Fail:
                                status = "失败";
                                break;
                        }
                        break;
                    // Is_Refund is compared against the Cancel value of the order-status enum
                    // here.
                    case (int)OrderStatusTypeEnum.Cancel:
                        status = "已撤销";
                        break;
                    case (int)RefundStatusTypeEnum.Success:
                        status = "已退款";
                        break;
                }
                item.SubItems.Add(status);
                item.SubItems.Add(orderItem.IsPrint ? "是" : "否");
                item.SubItems.Add(orderItem.NickName);
                item.SubItems.Add(orderItem.PayTime.ToString());
                item.SubItems.Add(orderItem.Payment);
                item.SubItems.Add(orderItem.PayType.ToString());
                item.SubItems.Add(orderItem.Is_Refund.ToString());
                item.SubItems.Add(orderItem.RefundMoney.ToString());
                item.SubItems.Add(orderItem.RefundTime.ToString());
                item.SubItems.Add(orderItem.Reason);
                item.SubItems.Add(orderItem.CouponDiscount.ToString());
                item.SubItems.Add(orderItem.StoreDiscount.ToString());
                item.SubItems.Add(orderItem.Dis_Name);
                item.SubItems.Add(orderItem.TotalMoney.ToString());
                // Rows with odd indexes get a light grey background to stripe the list.
                if (itemCount % 2 == 1)
                {
                    item.BackColor = Color.FromArgb(249, 249, 249);
                }

                lvWaterPreview.Items.Add(item);
            }
            else
            {
                LogUtil.BehaviorLog("AddPayRecord orderItem is null");
            }
        }

        /// <summary>
        /// Rebuilds lvWaterList from a batch of orders and replaces every row. A null or empty list
        /// leaves the view empty. Unlike AddPayRecord, it leaves the success totals alone.
        /// </summary>
        private void AddWaterListRecord(List<OrderItem> orderItems)
        {
            lvWaterList.Visible = true;
            lvWaterList.GridLines = false;
            lvWaterList.FullRowSelect = true;
            lvWaterList.View = View.Details;
            lvWaterList.Scrollable = true;
            lvWaterList.MultiSelect = false;
            // The header is hidden, so the widths copied from the title labels keep the columns
            // under those labels.
            lvWaterList.HeaderStyle = ColumnHeaderStyle.None;

            lvWaterList.Columns.Clear();//清空所有列 
            lvWaterList.Columns.Add("AddTime", 0, HorizontalAlignment.Center);
            lvWaterList.Columns.Add("单号", lblWaterTitleOrderNO.Width, HorizontalAlignment.Center);
            lvWaterList.Columns.Add("金额", lblWaterTitleAmount.Width, HorizontalAlignment.Center);
            lvWaterList.Columns.Add("实收金额", lblWaterTitlePriPayMoney.Width, HorizontalAlignment.Center);
            lvWaterList.Columns.Add("支付类型", lblWaterTitlePayment.Width, HorizontalAlignment.Center);
            lvWaterList.Columns.Add("下单时间", lblWaterTitleOrderTime.Width, HorizontalAlignment.Center);
            lvWaterList.Columns.Add("支付状态", lblWaterTitleStatus.Width, HorizontalAlignment.Center);
            lvWaterList.Columns.Add("账号", 0, HorizontalAlignment.Center);
            lvWaterList.Columns.Add("打印状态", 0, HorizontalAlignment.Center);
            lvWaterList.Columns.Add("商家别名", 0, HorizontalAlignment.Center);
            lvWaterList.Columns.Add("支付时间", 0, HorizontalAlignment.Center);
            lvWaterList.Columns.Add("支付方式", 0, HorizontalAlignment.Center);
            lvWaterList.Columns.Add("是否退款", 0, HorizontalAlignment.Center);
            lvWaterList.Columns.Add("退款金额", 0, HorizontalAlignment.Center);
            lvWaterList.Columns.Add("退款时间", 0, HorizontalAlignment.Center);
            lvWaterList.Columns.Add("退款理由", 0, HorizontalAlignment.Center);
            lvWaterList.Columns.Add("优惠券减免金额", 0, HorizontalAlignment.Center);
            lvWaterList.Columns.Add("折扣减免金额", 0, HorizontalAlignment.Center);
            lvWaterList.Columns.Add("折扣活动名称", 0, HorizontalAlignment.Center);
            lvWaterList.Columns.Add("总金额", 0, HorizontalAlignment.Center);

            // BeginUpdate holds repainting until EndUpdate at the end, so the clear and all the
            // adds are drawn once.
            lvWaterList.BeginUpdate();
            lvWaterList.Items.Clear();

            if (orderItems != null && orderItems.Count > 0)
            {
                int counter = 0;
                foreach (var order in orderItems)
                {
                    ListViewItem item = new ListViewItem();
                    item.Tag = order;
                    item.SubItems[0].Text = order.AddTime.ToString();
                    item.SubItems.Add(order.OrderId);
                    item.SubItems[1].Tag = order.ShopName;
                    item.SubItems.Add(order.PayMoney.ToString());
                    // Received amount stays blank while an unrefunded order is pending or failed,
                    // so nothing shows as collected yet.
                    if (order.Is_Refund == (int)RefundStatusTypeEnum.NoRefund && (order.PayStatus == (int)PayStatusTypeEnum.Pending || order.PayStatus == (int)PayStatusTypeEnum.Fail))
                    {
                        item.SubItems.Add("");
                    }
                    else
                    {
                        item.SubItems.Add(order.Pri_Paymoney.ToString());
                    }
                    // The cash label rewrites Payment to "cash" on the OrderItem itself. The
                    // change stays on the object kept in the row's Tag.
                    if (order.Buyer_Account == "现金支付")
                    {
                        order.Payment = "cash";
                    }
                    // In this list, column 4 holds the payment type name and the account moves to
                    // hidden column 7. This differs from the preview layout.
                    item.SubItems.Add(GetPayTypeName(order.Payment));
                    // The time string is formatted once for the check and once for the value, and
                    // its first five characters are dropped. A null AddTime gives an empty cell.
                    item.SubItems.Add(string.IsNullOrWhiteSpace(ConvertTimeToString(order.AddTime)) ? "" : ConvertTimeToString(order.AddTime).Substring(5));
                    item.SubItems[5].Tag = order.AddTime;

                    string status = "待付款";
                    switch (order.Is_Refund)
                    {
                        case (int)RefundStatusTypeEnum.NoRefund:
                            switch (order.PayStatus ?? 0)
                            {
                                case (int)PayStatusTypeEnum.Success:
                                    status = "成功";
                                    break;
                                case (int)PayStatusTypeEnum.Fail:
                                    status = "失败";
                                    break;
                            }
                            break;
                        case (int)OrderStatusTypeEnum.Cancel:
                            status = "已撤销";
                            break;
                        case (int)RefundStatusTypeEnum.Success:
                            status = "已退款";
                            break;
                    }
                    item.SubItems.Add(status);
                    item.SubItems.Add(order.Buyer_Account);
                    item.SubItems.Add(order.IsPrint ? "是" : "否");
                    item.SubItems.Add(order.NickName);
                    item.SubItems.Add(order.PayTime.ToString());
                    item.SubItems.Add(order.PayType.ToString());
                    item.SubItems.Add(order.Is_Refund.ToString());
                    item.SubItems.Add(order.RefundMoney.ToString());
                    item.SubItems.Add(order.RefundTime.ToString());
                    item.SubItems.Add(order.Reason);
                    item.SubItems.Add(order.CouponDiscount.ToString());
                    item.SubItems.Add(order.StoreDiscount.ToString());
                    item.SubItems.Add(order.Dis_Name);
                    item.SubItems.Add(order.TotalMoney.ToString());
                    // Counter tracks the row index, so every second row is striped.
                    if (counter % 2 != 0)
                    {
                        item.BackColor = Color.FromArgb(249, 249, 249);
                    }

                    lvWaterList.Items.Add(item);
                    counter++;

                    // The thread pauses 5 ms after each row, so a batch of n orders takes at least
                    // 5·n ms on the calling thread.
                    Thread.Sleep(5);
                }
            }

            lvWaterList.EndUpdate();
        }

        /// <summary>
        /// Turns a Unix time value into the formatted time string. Null or blank input gives an
        /// empty string. Text that is not an integer makes int.Parse throw. Zero is formatted like
        /// any other value.
        /// </summary>
        private string ConvertTimeToString(object value)
        {
            if (value == null || string.IsNullOrWhiteSpace(value.ToString()))
            {
                return string.Empty;
            }

            return UnixTimeUtil.UnixTimeToDateTime(int.Parse(value.ToString()));
        }

        /// <summary>
        /// Converts a value with Convert.ChangeType, and null or blank input gives default(T). For
        /// example, a null CouponDiscount shows as "0" when T is float.
        /// </summary>
        private T ConvertToType<T>(object value)
        {
            if (value == null || string.IsNullOrWhiteSpace(value.ToString()))
            {
                return default(T);
            }
            else
            {
                return (T)Convert.ChangeType(value, typeof(T));
            }
        }

        /// <summary>
        /// Refreshes an existing preview row, the top row by default, with new data for the order.
        /// Invoke runs the work on the UI thread, so background callers can use it. The index must
        /// point at an existing row.
        /// </summary>
        private void UpdatePayRecord(bool isPrint, OrderItem orderItem, int index = 0)
        {
            // Updates after the form is disposed are skipped, since Invoke needs a live handle.
            if (!this.IsDisposed)
            {
                this.Invoke(new Action(() =>
                {

                    lvWaterPreview.Items[index].SubItems[7].Text = isPrint ? "是" : "否";
                    float payPriceFloat = orderItem.Pri_Paymoney ?? 0;
                    lvWaterPreview.Items[index].SubItems[3].Text = payPriceFloat.ToString();
                    if (orderItem.Payment == "best")
                    {
                        lvWaterPreview.Items[index].SubItems[4].Text = "翼支付";
                    }
                    else
                    {
                        lvWaterPreview.Items[index].SubItems[4].Text = orderItem.Buyer_Account;
                    }
                    int payTime = orderItem.PayTime ?? 0;
                    if (payTime > 0)
                    {
                        lvWaterPreview.Items[index].SubItems[9].Text = payTime.ToString();
                    }
                    // This second write decides the received-amount cell. It is blank for pending
                    // or failed unrefunded orders, or when Is_Refund or Pri_Paymoney is null, and
                    // otherwise shows Pri_Paymoney.
                    lvWaterPreview.Items[index].SubItems[3].Text = ((orderItem.Is_Refund == (int)RefundStatusTypeEnum.NoRefund &&
                        (orderItem.PayStatus == (int)PayStatusTypeEnum.Pending || orderItem.PayStatus == (int)PayStatusTypeEnum.Fail)) || orderItem.Is_Refund == null ||
                        orderItem.Pri_Paymoney == null ? string.Empty : orderItem.Pri_Paymoney.ToString());

                    // Starting from the cell's current text keeps the shown status when no case
                    // matches.
                    string status = lvWaterPreview.Items[index].SubItems[6].Text;
                    switch (orderItem.Is_Refund)
                    {
                        case (int)RefundStatusTypeEnum.NoRefund:
                            switch (orderItem.PayStatus ?? 0)
                            {
                                case (int)PayStatusTypeEnum.Success:
                                    // Totals grow only on the change into 成功. This way an order
                                    // first added as a success, or refreshed more than once, is
                                    // counted one time.
                                    if (status != "成功")
                                    {
                                        status = "成功";
                                        lblSuccessCount.Text = (Convert.ToInt32(lblSuccessCount.Text) + 1).ToString();
                                        lblCashAmount.Text = (float.Parse(lblCashAmount.Text) + orderItem.PayMoney).ToString();
                                    }
                                    break;
                                case (int)PayStatusTypeEnum.Fail:
                                    status = "失败";
                                    break;
                            }
                            break;
                        case (int)OrderStatusTypeEnum.Cancel:
                            status = "已撤销";
                            break;
                        case (int)RefundStatusTypeEnum.Success:
                            status = "已退款";
                            break;
                    }
                    lvWaterPreview.Items[index].SubItems[6].Text = status;

                    lvWaterPreview.Items[index].SubItems[9].Text = orderItem.PayTime.ToString();
                    lvWaterPreview.Items[index].SubItems[12].Text = orderItem.Is_Refund.ToString();
                    lvWaterPreview.Items[index].SubItems[13].Text = orderItem.RefundMoney.ToString();
                    lvWaterPreview.Items[index].SubItems[14].Text = orderItem.RefundTime.ToString();
                    lvWaterPreview.Items[index].SubItems[15].Text = orderItem.Reason;
                    lvWaterPreview.Items[index].SubItems[16].Text = ConvertToType<float>(orderItem.CouponDiscount).ToString();
                    lvWaterPreview.Items[index].SubItems[17].Text = ConvertToType<float>(orderItem.StoreDiscount).ToString();
                    lvWaterPreview.Items[index].SubItems[18].Text = orderItem.Dis_Name;
                    lvWaterPreview.Items[index].SubItems[19].Text = ConvertToType<float>(orderItem.TotalMoney).ToString();
                }));
            }
        }

        /// <summary>
        /// _isFirst is set before SearchWaterList runs, so that call sees the flag already raised.
        /// </summary>
        private void LoadWaterList()
        {
            _isFirst = true;

            SearchWaterList();
        }

        /// <summary>
        /// Shows the row menu for the first selected row, with items chosen from the status text in
        /// column 6. Both lists keep status there, so the same handler serves either one. Other
        /// buttons, no selection, or an unknown status show nothing.
        /// </summary>
        private void RightContextMenu(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                ListView lv = (ListView)sender;
                if (lv.SelectedIndices.Count == 0) return;

                ListViewItem selectedItem = lv.Items[lv.SelectedIndices[0]];
                switch (selectedItem.SubItems[6].Text)
                {
                    case "待付款":
                        {
                            // Unpaid orders offer status update and cancel, but no print or
                            // refund.
                            tsmiPrint.Visible = false;
                            tsmiUpdateStatus.Visible = true;
                            tsmiCancel.Visible = true;
                            tsmiRefund.Visible = false;

                            cmsWaterPreviewRightCatalog.Show(Cursor.Position);

                            break;
                        }
                    case "成功":
                        {
                            //正常售出的商品，菜单选项包括打印、更新状态及退款
                            tsmiPrint.Visible = true;
                            tsmiPrintShop.Visible = true;
                            tsmiPrintCustom.Visible = true;
                            tsmiPrintShop.Text = "商户联";
                            tsmiPrintCustom.Text = "顾客联";

                            tsmiUpdateStatus.Visible = true;
                            tsmiCancel.Visible = false;
                            tsmiRefund.Visible = true;

                            cmsWaterPreviewRightCatalog.Show(Cursor.Position);

                            break;
                        }
                    case "已退款":
                        {
                            //已退款，菜单选项包括打印退款记录、更新状态，实收金额为0或空时不显示退款
                            tsmiPrint.Visible = true;
                            tsmiPrintShop.Visible = true;
                            // Inside this case the status is always 已退款, so the shop slip is
                            // labelled 退款联.
                            tsmiPrintShop.Text = (selectedItem.SubItems[6].Text == "已退款" ? "退款联" : "撤销联");
                            tsmiPrintCustom.Visible = false;

                            tsmiUpdateStatus.Visible = true;
                            tsmiCancel.Visible = false;

                            string priPaymoney = selectedItem.SubItems[3].Text.Trim();
                            // Refund is offered again only when the received text differs from the
                            // amount text and is neither "0" nor blank. For example, amount "20"
                            // with received "15" shows it, while received "20" or "0" hides it.
                            tsmiRefund.Visible = !(selectedItem.SubItems[2].Text.Trim().Equals(priPaymoney) || priPaymoney.Equals("0") || string.IsNullOrWhiteSpace(priPaymoney));

                            cmsWaterPreviewRightCatalog.Show(Cursor.Position);

                            break;
                        }
                    case "已撤销":
                        {
                            //已撤销，菜单选项包括打印撤销记录、更新状态
                            tsmiPrint.Visible = true;
                            tsmiPrintShop.Visible = true;
                            // Inside this case the status is always 已撤销, so the shop slip is
                            // labelled 撤销联.
                            tsmiPrintShop.Text = (selectedItem.SubItems[6].Text == "已退款" ? "退款联" : "撤销联");
                            tsmiPrintCustom.Visible = false;

                            tsmiUpdateStatus.Visible = true;
                            tsmiCancel.Visible = false;
                            tsmiRefund.Visible = false;

                            cmsWaterPreviewRightCatalog.Show(Cursor.Position);

                            break;
                        }
                    case "失败":
                        {
                            //失败，菜单选项包括更新状态
                            tsmiPrint.Visible = false;
                            tsmiUpdateStatus.Visible = true;
                            tsmiCancel.Visible = false;
                            tsmiRefund.Visible = false;

                            cmsWaterPreviewRightCatalog.Show(Cursor.Position);

                            break;
                        }
                    default: break;
                }
            }
        }

        /// <summary>
        /// Double-click reuses the right-click path with a made-up right-button event. The menu
        /// opens at the cursor, so the zero coordinates are never used.
        /// </summary>
        private void DoubleClickContextMenu(object sender, EventArgs e)
        {
            RightContextMenu(sender, new MouseEventArgs(MouseButtons.Right, 0, 0, 0, 0));
        }

        /// <summary>
        /// Returns the single selected row from whichever list is showing. The full list is chosen
        /// when plWaterContentContainer is visible, and the preview otherwise. With zero or several
        /// rows selected it returns null.
        /// </summary>
        private ListViewItem GetCurrentListSelectRow()
        {
            //取得当前焦点ListView
            ListView lv = plWaterContentContainer.Visible ? lvWaterList : lvWaterPreview;

            ListView.SelectedIndexCollection selectedIndices = lv.SelectedIndices;
            if (selectedIndices.Count == 1 && lv.Items.Count >= selectedIndices[0])
            {
                return lv.Items[selectedIndices[0]];
            }

            return null;
        }

        /// <summary>
        /// Shows the loading labels and disables the given list while a menu action runs.
        /// StopRightKeyStatus undoes this, so the two calls should be paired.
        /// </summary>
        private void StartRightKeyStatus(Control lvControl)
        {
            lblWaterPreviewLoading.Visible = true;
            lblWaterListLoading.Visible = true;
            lblWaterListNodataTip.Visible = false;

            lvControl.Enabled = false;
        }

        private void StopRightKeyStatus(Control lvControl)
        {
            lblWaterPreviewLoading.Visible = false;
            lblWaterListNodataTip.Visible = false;
            lblWaterListLoading.Visible = false;

            lvControl.Enabled = true;
            // Focus goes back to the list so keyboard selection still works after the action.
            lvControl.Focus();
        }

        /// <summary>
        /// Opens a non-modal detail window for the selected row's order, owned by this form and
        /// kept on top.
        /// </summary>
        private void DetailClick(object sender, EventArgs e)
        {
            ListViewItem item = GetCurrentListSelectRow();
            if (item != null)
            {
                OrderItem order = item.Tag as OrderItem;
                // A row that shows 翼支付 in column 4 restores Payment to "best" on the order before
                // the detail window gets it. This reads item.Tag as an OrderItem before the null
                // check below.
                if (item.SubItems[4].Text.Contains("翼支付"))
                {
                    order.Payment = "best";
                }
                if (order != null)
                {
                    OrderDetailFrm frm = new OrderDetailFrm(_cashService, _appContext.MainHandle, order);
                    frm.Show(this);
                    frm.BringToFront();
                    frm.TopMost = true;
                }
            }
        }

        /// <summary>
        /// Picks the receipt logo for a payment type, ignoring case. Printer names containing "lpt"
        /// get the .bmp variant and others get the .jpg.
        /// </summary>
        private Image GetPayTypeLogo(string payType, PrintConfig printConfig)
        {
            switch (payType.ToLower())
            {
                case "alipay":
                    {
                        var logo = printConfig.PrintName.ToLower().Contains("lpt") ? "logo_alipay_b.bmp" : "logo_alipay.jpg";
                        return ImagesContainer.GetImage(logo);
                    }

                case "bdpay":
                    {
                        var logo = printConfig.PrintName.ToLower().Contains("lpt") ? "logo_baidu_b.bmp" : "logo_baidu.jpg";
                        return ImagesContainer.GetImage(logo);
                    }

                case "wxpay":
                    {
                        var logo = printConfig.PrintName.ToLower().Contains("lpt") ? "logo_wxpay_b.bmp" : "logo_wxpay.jpg";
                        return ImagesContainer.GetImage(logo);
                    }
                case "best":
                    {
                        var logo = printConfig.PrintName.ToLower().Contains("lpt") ? "logo_yizhifu_b.bmp" : "logo_yizhifu.jpg";
                        return ImagesContainer.GetImage(logo);
                    }

                // Unknown types are logged and get a blank 1x1 bitmap, so callers always receive
                // an image.
                default:
                    LogUtil.BehaviorLog(string.Format("{0} GetPayTypeLogo payType is {1}", this.GetType(), payType.ToLower()));

                    return new Bitmap(1, 1);
            }
        }
    }
}
