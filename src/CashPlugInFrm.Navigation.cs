/*
 * Runs the pager, query filters, tab menu and keypad of the cash plug-in form. The pager keeps its
 * state in the shared page object (CurrentPage, PageSize, DataCount) and in the texts of the five
 * labels lblNum1 to lblNum5. Later steps parse those texts back to decide which label to highlight
 * and how to shift the visible window. Page clicks set page.CurrentPage and call DrawControl with
 * the stored filters _orderId, _payMent and _payStatus. DrawControl starts the data query on a
 * background task and then redraws the labels; previous and next clicks adjust the window
 * afterwards. NavigateMenu switches panels after a permission check and sets
 * _isKeyboardLockForOtherForm. KeyboardActionImplementation reads that flag before it maps key
 * codes onto the soft keypad, the amount and the pay or cancel actions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Threading.Tasks;

using MelreRo.FenneVex.PluginApi;
using MelreRo.FenneVex.Domain.Model;
using MelreRo.FenneVex.Common;
using MelreRo.FenneVex.ServiceInterface;
using MelreRo.FenneVex.Application;
using MelreRo.FenneVex.Resources;
using MelreRo.FenneVex.Domain.Enum;
using MelreRo.FenneVex.Plugin.Cash.Controls;

namespace MelreRo.FenneVex.Plugin.Cash
{
    public partial class CashPlugInFrm : BaseForm
    {
        #region Help private method

        #region InitData method
        /// <summary>
        /// 初始化查询条件下拉框数据
        /// </summary>
        private void InitDDLData()
        {
            // Each filter option maps to the int status used by the query. -1 stands for no status
            // filter and 0 for a pending order; the rest come from AppPayStatus.
            var dic = new Dictionary<string, int>
            {
                { "全部" ,-1 },
                { "待付款", 0},
                { "成功", (int)AppPayStatus.Pay_Success},//4
                { "失败", (int)AppPayStatus.Pay_Fail},   //3
                { "已撤销",(int)AppPayStatus.Pay_Cancel},//1
                { "已退款", (int)AppPayStatus.Pay_Refund_Done}//2
            };

            // The dictionary is wrapped in a BindingSource so the combo box can bind its
            // KeyValuePair items. Key supplies the visible caption and Value the status number.
            var bind = new BindingSource { DataSource = dic };
            cbPayStatus.DataSource = bind;
            cbPayStatus.ValueMember = "Value";
            cbPayStatus.DisplayMember = "Key";

            // This selects the first item in the bound list, so the form opens on the "all
            // statuses" entry.
            cbPayStatus.SelectedIndex = 0;
        }
        #endregion

        #region 分页相关
        /// <summary>
        /// 获取分页总数
        /// </summary>
        /// <returns></returns>
        private int GetPageCount()
        {
            // A zero PageSize returns 0 pages, because the integer division and modulo below would
            // throw DivideByZeroException.
            if (page.PageSize == 0)
            {
                return 0;
            }
            
            // Ceiling division: 45 rows at 10 per page give 45 / 10 = 4 with remainder 5, so 5
            // pages. 40 rows give exactly 4.
            var count = page.DataCount % page.PageSize == 0 ? page.DataCount / page.PageSize : (page.DataCount / page.PageSize) + 1;

            return count;

        }

        /// <summary>
        /// 分页click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lblNumClick(object sender, EventArgs e)
        {
            var labelPage = sender as Label;
            // The "..." placeholder, the blank boxes and the page already shown are ignored, so
            // int.Parse below only ever sees a numeric label text.
            if (labelPage == null || labelPage.Text == "..."||string.IsNullOrWhiteSpace(labelPage.Text)||page.CurrentPage.ToString() == labelPage.Text)
            {
                return;
            }
            // The clicked number becomes the current page. DrawControl is then called with
            // callEvent true, so the rows are reloaded with the filters from the last search.
            page.CurrentPage = int.Parse(labelPage.Text);
            DrawControl(orderId: _orderId, payMent: _payMent, payStatus: _payStatus,callEvent: true);
        }

        /// <summary>
        /// refresh page  验证上一页、下一页、 首页、尾页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lblPageNumClick(object sender, EventArgs e)
        {
            // The page count is read before the switch, so the next and last cases clamp to the
            // count as it stands before this click triggers a reload.
            var total = GetPageCount();
            var labelPage = sender as Label;

            // The Tag of each navigation label holds 1 to 4, for first, previous, next and last.
            // Any other number does nothing.
            switch (int.Parse(labelPage.Tag.ToString()))
            {
                case 1://首页
                    page.CurrentPage = 1;

                    DrawControl(orderId: _orderId, payMent: _payMent, payStatus: _payStatus, callEvent: true);

                    break;
                case 2://上一页
                    // Clamped so that previous on page 1 stays on page 1.
                    page.CurrentPage = Math.Max(1, page.CurrentPage - 1);

                    DrawControl(orderId: _orderId, payMent: _payMent, payStatus: _payStatus, callEvent: true);
                    // This runs after DrawControl has written the label texts, so it can shift a
                    // window that is ahead of the new current page.
                    SetPageNumPrev();

                    break;
                case 3://下一页
                    // Clamped to the page count: with 5 pages and CurrentPage 5, Min(5, 6) keeps
                    // page 5.
                    page.CurrentPage = Math.Min(total, page.CurrentPage + 1);

                    DrawControl(orderId: _orderId, payMent: _payMent, payStatus: _payStatus, callEvent: true);
                    // This runs after DrawControl because SetlblPageNumStatus highlighted against
                    // the old label texts. SetPageNumNext may slide the window and move the
                    // highlight onto the new page.
                    SetPageNumNext();

                    break;
                case 4://尾页
                    page.CurrentPage = total;

                    DrawControl(orderId: _orderId, payMent: _payMent, payStatus: _payStatus, callEvent: true);

                    break;
                default:
                    break;
            }
        }
        #endregion

        #region 画view
        /// <summary>
        /// rend view
        /// </summary>
        /// <param name="orderId">订单Id</param>
        /// <param name="payMent">支付方式</param>
        /// <param name="payStatus">订单状态</param>
        /// <param name="callEvent">是否需要加载</param>
        private void DrawControl(string orderId = "", string payMent = "", int? payStatus = null, bool callEvent = false)
        {
            // The count and total come from page.DataCount as it is now. The query below runs on
            // another task, so these values may not yet reflect its results.
            int pageCount = GetPageCount();
            lblWaterListCount.Text = page.DataCount.ToString();
            if (callEvent)
            {
                lblWaterListLoading.Visible = true;
                lblWaterListNodataTip.Visible = false;

                // The picker text is parsed as one day. The query covers that whole day, from
                // 00:00:00 to 23:59:59.
                var times = dtpTime.Text.Trim();

                var dtStart = DateTime.Parse(times);

                string startTime = dtStart.ToString("yyyy-MM-dd 00:00:00");
                string endTime = DateTime.Parse(times).ToString("yyyy-MM-dd 23:59:59");

                // Both bounds go to the query as Unix timestamps, as produced by UnixTimeUtil.
                var iStartTime = UnixTimeUtil.GetUnixTime(DateTime.Parse(startTime));
                var iEndTime = UnixTimeUtil.GetUnixTime(DateTime.Parse(endTime));

                // The local query runs on a thread-pool task, so this method returns without
                // waiting for the rows. It reads the shared page object, which the UI thread can
                // change meanwhile.
                Task.Factory.StartNew(() =>
                {
                    GetLocalDBDataList(orderId: orderId, payMent: payMent, payStatus: payStatus, startTime: iStartTime, endTime: iEndTime, page: page);
                });
            }
          
            //设置多个label显示值
            SetFormCtrEnabled();

            //设置中间label窗体值
            SetFormLblNumCtrText();

            //设置button背景颜色
            SetlblPageNumStatus();

            //设置start、end button Enabled
            if (pageCount <= 1)
            {
                // With one page or none, every navigation label is disabled, after
                // SetFormCtrEnabled has just enabled them all.
                lblFirst.Enabled = false;
                lblPre.Enabled = false;
                lblNext.Enabled = false;
                lblLast.Enabled = false;
            }
            else if (page.CurrentPage == 1)
            {
                // On the first page only first and previous are disabled. With 5 pages and
                // CurrentPage 1, next and last stay enabled.
                lblFirst.Enabled = false;
                lblPre.Enabled = false;
            }
            else if (page.CurrentPage == pageCount)
            {
                // On the last page only next and last are disabled.
                lblNext.Enabled = false;
                lblLast.Enabled = false;
            }

        }

        /// <summary>
        /// 重置查询条件
        /// </summary>
        private void SetCtrReSetText()
        {
            // Clears the stored filters and sets the pager back to page 1 with no rows. The number
            // labels are blanked and all navigation labels disabled until the next DrawControl.
            _orderId = string.Empty;
            _payMent = string.Empty;
            _payStatus = null;
            page.DataCount = 0;
            page.CurrentPage = 1;
            lblNum1.Text = lblNum2.Text = lblNum3.Text = lblNum4.Text = lblNum5.Text = string.Empty;
            lblFirst.Enabled = lblLast.Enabled = lblPre.Enabled = lblNext.Enabled = false;
        }



        /// <summary>
        /// 设置页面控件是否可用
        /// </summary>
        private void SetFormCtrEnabled()
        {
            // All four are enabled here. DrawControl then disables the ones that do not apply, so
            // this call must come before those checks.
            lblFirst.Enabled = true;
            lblPre.Enabled = true;
            lblNext.Enabled = true;
            lblLast.Enabled = true;
        }

        /// <summary>
        /// set page lable text
        /// </summary>
        private void SetFormLblNumCtrText()
        {
            // Label texts are rebuilt only on page 1, or on the last page when there are more than
            // 5 pages. On any other page the texts stay as they were, and SetPageNumPrev and
            // SetPageNumNext shift them instead.
            var pageCount = GetPageCount();
            if (page.CurrentPage == 1)
            {
                switch (pageCount)
                {
                    // No pages leaves every number label blank, and lblNumClick ignores blank
                    // labels.
                    case 0:
                        lblNum1.Text = lblNum2.Text = lblNum3.Text = lblNum4.Text = lblNum5.Text = string.Empty;
                        break;
                    case 1:
                        lblNum1.Text = "1";
                        lblNum2.Text = lblNum3.Text = lblNum4.Text = lblNum5.Text = string.Empty;
                        break;
                    case 2:
                        lblNum1.Text = "1";
                        lblNum2.Text = "2";
                        lblNum3.Text = lblNum4.Text = lblNum5.Text = string.Empty;
                        break;
                    case 3:
                        lblNum1.Text = "1";
                        lblNum2.Text = "2";
                        lblNum3.Text = "3";
                        lblNum4.Text = string.Empty;
                        lblNum5.Text = string.Empty;
                        break;
                    case 4:
                        lblNum1.Text = "1";
                        lblNum2.Text = "2";
                        lblNum3.Text = "3";
                        lblNum4.Text = "4";
                        lblNum5.Text = string.Empty;
                        break;
                    case 5:
                        lblNum1.Text = "1";
                        lblNum2.Text = "2";
                        lblNum3.Text = "3";
                        lblNum4.Text = "4";
                        lblNum5.Text = "5";
                        break;
                    default:
                        // More than 5 pages show the first two and the last two pages around
                        // "...". With 9 pages the labels read 1, 2, ..., 8, 9.
                        lblNum1.Text = "1";
                        lblNum2.Text = "2";
                        lblNum3.Text = "...";
                        lblNum4.Text = (pageCount - 1).ToString();
                        lblNum5.Text = pageCount.ToString();
                        break;
                }
            }
            else if (page.CurrentPage == pageCount && pageCount > 5)
            {
                // The last page of a long list shows the final five pages: with 9 pages they read
                // 5, 6, 7, 8, 9.
                lblNum1.Text = (page.CurrentPage - 4).ToString();
                lblNum2.Text = (page.CurrentPage - 3).ToString();
                lblNum3.Text = (page.CurrentPage - 2).ToString();
                lblNum4.Text = (page.CurrentPage - 1).ToString();
                lblNum5.Text = page.CurrentPage.ToString();
            }
        }

        /// <summary>
        /// 设置page标签样式
        /// </summary>
        private void SetlblPageNumStatus()
        {
            // TryParse leaves 0 for a blank label or "...". Such labels match only a CurrentPage
            // of 0, so the label that shows the real page number is the one highlighted.
            var num1 = 0; int.TryParse(lblNum1.Text.Trim(), out num1);
            var num2 = 0; int.TryParse(lblNum2.Text.Trim(), out num2);
            var num3 = 0; int.TryParse(lblNum3.Text.Trim(), out num3);
            var num4 = 0; int.TryParse(lblNum4.Text.Trim(), out num4);
            var num5 = 0; int.TryParse(lblNum5.Text.Trim(), out num5);

            // The checks run from the first label to the last and stop at the first match. When
            // the current page is in no label, the colours stay as they were.
            if (page.CurrentPage == num1)
            {
                lblNum1.BackColor = ColorService.Instance.NormalColor;
                lblNum1.ForeColor = SystemColors.Control;
                lblNum2.ForeColor = lblNum3.ForeColor = lblNum4.ForeColor = lblNum5.ForeColor = SystemColors.ActiveCaptionText;
                lblNum2.BackColor = lblNum3.BackColor = lblNum4.BackColor = lblNum5.BackColor = SystemColors.Control;
            }

            else if (page.CurrentPage == num2)
            {
                lblNum2.BackColor = ColorService.Instance.NormalColor;
                lblNum2.ForeColor = SystemColors.Control;
                lblNum1.ForeColor = lblNum3.ForeColor = lblNum4.ForeColor = lblNum5.ForeColor = SystemColors.ActiveCaptionText;
                lblNum1.BackColor = lblNum3.BackColor = lblNum4.BackColor = lblNum5.BackColor = SystemColors.Control;
            }

            else if (page.CurrentPage == num3)
            {
                lblNum3.BackColor = ColorService.Instance.NormalColor;
                lblNum3.ForeColor = SystemColors.Control;
                lblNum1.ForeColor = lblNum2.ForeColor = lblNum4.ForeColor = lblNum5.ForeColor = SystemColors.ActiveCaptionText;
                lblNum2.BackColor = lblNum1.BackColor = lblNum4.BackColor = lblNum5.BackColor = SystemColors.Control;
            }

            else if (page.CurrentPage == num4)
            {
                lblNum4.BackColor = ColorService.Instance.NormalColor;
                lblNum4.ForeColor = SystemColors.Control;
                lblNum1.ForeColor = lblNum2.ForeColor = lblNum3.ForeColor = lblNum5.ForeColor = SystemColors.ActiveCaptionText;
                lblNum2.BackColor = lblNum3.BackColor = lblNum1.BackColor = lblNum5.BackColor = SystemColors.Control;
            }

            else if (page.CurrentPage == num5)
            {
                lblNum5.BackColor = ColorService.Instance.NormalColor;
                lblNum5.ForeColor = SystemColors.Control;
                lblNum1.ForeColor = lblNum2.ForeColor = lblNum3.ForeColor = lblNum4.ForeColor = SystemColors.ActiveCaptionText;
                lblNum2.BackColor = lblNum3.BackColor = lblNum4.BackColor = lblNum1.BackColor = SystemColors.Control;
            }
        }
        #endregion

        #region 上一页 下一页
        /// <summary>
        /// 上一页处理
        /// </summary>
        private void SetPageNumPrev()
        {
            // The window moves back only when the new page lies before the first shown number, for
            // example when previous is pressed from page 3 while the labels start at 3.
            var num1 = 0; int.TryParse(lblNum1.Text.Trim(), out num1);
            if (page.CurrentPage < num1)
            {
                // In the "..." layout only the first two labels shift, so the tail pages stay
                // fixed. Labels 3, 4, ..., 9, 10 become 2, 3, ..., 9, 10.
                if (lblNum3.Text == "...")
                {
                    lblNum1.Text = !string.IsNullOrWhiteSpace(lblNum1.Text.Trim()) ? (int.Parse(lblNum1.Text) - 1).ToString() : string.Empty;
                    lblNum2.Text = !string.IsNullOrWhiteSpace(lblNum2.Text.Trim()) ? (int.Parse(lblNum2.Text) - 1).ToString() : string.Empty;
                }
                else
                {
                    // In the plain layout every non-blank label drops by one. Blank labels stay
                    // blank so that short lists do not gain extra numbers.
                    lblNum1.Text = !string.IsNullOrWhiteSpace(lblNum1.Text.Trim()) ? (int.Parse(lblNum1.Text) - 1).ToString() : string.Empty;
                    lblNum2.Text = !string.IsNullOrWhiteSpace(lblNum2.Text.Trim()) ? (int.Parse(lblNum2.Text) - 1).ToString() : string.Empty;
                    lblNum3.Text = !string.IsNullOrWhiteSpace(lblNum3.Text.Trim()) ? (int.Parse(lblNum3.Text) - 1).ToString() : string.Empty;
                    lblNum4.Text = !string.IsNullOrWhiteSpace(lblNum4.Text.Trim()) ? (int.Parse(lblNum4.Text) - 1).ToString() : string.Empty;
                    lblNum5.Text = !string.IsNullOrWhiteSpace(lblNum5.Text.Trim()) ? (int.Parse(lblNum5.Text) - 1).ToString() : string.Empty;
                }
            }
        }

        /// <summary>
        /// 下一页处理
        /// </summary>
        private void SetPageNumNext()
        {
            // CurrentPage already holds the page after the click, because lblPageNumClick updates
            // it before calling this method.
            var total = GetPageCount();
            var curTotal = page.CurrentPage;
            // When exactly five pages remain after the current one, the window restarts at the
            // current page. With 12 pages, reaching page 7 gives labels 7, 8, 9, 10, 11, and blank
            // labels stay blank.
            if (total - 5 == curTotal)
            {
                lblNum1.Text = !string.IsNullOrWhiteSpace(lblNum1.Text.Trim()) ? curTotal.ToString() : string.Empty;
                lblNum2.Text = !string.IsNullOrWhiteSpace(lblNum2.Text.Trim()) ? (curTotal + 1).ToString() : string.Empty;
                lblNum3.Text = !string.IsNullOrWhiteSpace(lblNum3.Text.Trim()) ? (curTotal + 2).ToString() : string.Empty;
                lblNum4.Text = !string.IsNullOrWhiteSpace(lblNum4.Text.Trim()) ? (curTotal + 3).ToString() : string.Empty;
                lblNum5.Text = !string.IsNullOrWhiteSpace(lblNum5.Text.Trim()) ? (curTotal + 4).ToString() : string.Empty;
                // The highlight is placed here only when the new first label shows CurrentPage.
                // Otherwise the styling set by DrawControl remains.
                if (curTotal == int.Parse(lblNum1.Text))
                {
                    lblNum1.BackColor = ColorService.Instance.NormalColor;
                    lblNum1.ForeColor = SystemColors.Control;
                    lblNum2.ForeColor = lblNum3.ForeColor = lblNum4.ForeColor = lblNum5.ForeColor = SystemColors.ActiveCaptionText;
                    lblNum2.BackColor = lblNum3.BackColor = lblNum4.BackColor = lblNum5.BackColor = SystemColors.Control;
                    return;
                }
            }
            else if (lblNum3.Text == "...")
            {
                // In the "..." layout the window moves only when the new page passes the second
                // label. Labels 1, 2, ..., 9, 10 on page 3 become 3, 4, ..., 9, 10, while page 2
                // leaves them unchanged.
                if (curTotal <= int.Parse(lblNum2.Text))
                {
                    return;
                }
                lblNum1.Text = !string.IsNullOrWhiteSpace(lblNum1.Text.Trim()) ? curTotal.ToString() : string.Empty;
                lblNum2.Text = !string.IsNullOrWhiteSpace(lblNum2.Text.Trim()) ? (curTotal + 1).ToString() : string.Empty;
                // The first label now holds the current page, so it takes the highlight and the
                // rest are reset.
                lblNum1.BackColor = ColorService.Instance.NormalColor;
                lblNum1.ForeColor = SystemColors.Control;
                lblNum2.ForeColor = lblNum3.ForeColor = lblNum4.ForeColor = lblNum5.ForeColor = SystemColors.ActiveCaptionText;
                lblNum2.BackColor = lblNum3.BackColor = lblNum4.BackColor = lblNum5.BackColor = SystemColors.Control;
            }
        }
        #endregion

        #region 事件处理
        /// <summary>
        /// BUTTON mouseEnter
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonMouseEnter(object sender, EventArgs e)
        {
            var control = (Control)sender;
            // Hover shows a light grey background.
            control.BackColor = Color.FromArgb(234, 234, 234);

        }

        /// <summary>
        /// BUTTON MoustLeave
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonMouseLeave(object sender, EventArgs e)
        {
            var control = (Control)sender;
            // Leaving restores a transparent background and the dark text colour. ButtonMouseUp
            // sets the same colours.
            control.BackColor = Color.Transparent;
            control.ForeColor = Color.FromArgb(49, 54, 42);
        }

        /// <summary>
        /// MouseDown
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonMouseDown(object sender, MouseEventArgs e)
        {
            var control = (Control)sender;
            // While pressed, the control takes the shared click colour with white text.
            control.BackColor = ColorService.Instance.ClickColor;
            control.ForeColor = Color.White;
        }

        /// <summary>
        /// MoustUp
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonMouseUp(object sender, MouseEventArgs e)
        {
            var control = (Control)sender;
            control.BackColor = Color.Transparent;
            control.ForeColor = Color.FromArgb(49, 54, 42);
        }

        private void dtpTime_ValueChanged(object sender, EventArgs e)
        {
            // A date after now is replaced by today's date, in the same yyyy-MM-dd form
            // DrawControl parses, and a notice is shown.
            DateTimePicker dtp = sender as DateTimePicker;
            if (dtp != null)
            {
                DateTime dt = dtp.Value;
                if (DateTime.Parse(dt.ToString())>DateTime.Now)
                {
                    dtp.Text = DateTime.Now.ToString("yyyy-MM-dd");
                    LFMessageBox.Show("只能选择小于今天日期！", "提示");
                    
                }
            }
        }

        private void dtpStateTime_ValueChanged(object sender, EventArgs e)
        {
            // Only the first seven characters of each picker's text are compared. When they
            // differ, the end picker is reset to the start text, so the two pickers stay within
            // the same span.
            if (dtpEndTime.Text.Substring(0, 7) != dtpStateTime.Text.Substring(0, 7))
            {
                dtpEndTime.Text = dtpStateTime.Text;
            }
        }

        private void dtpEndTime_ValueChanged(object sender, EventArgs e)
        {
            // Same check when the end changes: on a mismatch a cross-month notice is shown and the
            // end is set back to the start.
            if (dtpEndTime.Text.Substring(0, 7) != dtpStateTime.Text.Substring(0, 7))
            {
                LFMessageBox.Show("不能跨月份查询！", "提示");
                dtpEndTime.Text = dtpStateTime.Text;
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// 点击事件选择响应菜单栏
        /// </summary>
        private void NavigateMenu(object sender, EventArgs e)
        {
            // The masker is switched off before the permission check, so this happens even when
            // access is then refused.
            SetPersionMasker(false);
            // The Tag of the clicked menu label picks the panel: "cash", "water" or "account". Any
            // other tag falls through to the summary branch.
            var type = ((Label)sender).Tag.ToString();
            if (type == "cash")
            {
                //权限1收款
                if (GlobalCacheService.Instance.Session.Job != (int)JobTypeEnum.Manage)
                {
                    List<UserPowerInfo> userList = GlobalCacheService.Instance.Session.Rule_list;
                    if (userList != null && userList.Count > 0)
                    {
                        int isEnabled = userList.First(t => t.Key == 1).Value;
                        if (isEnabled == 0)
                        {
                            LFMessageBox.Show("您还未拥有该权限功能！", "提示");
                            return;
                        }
                    }
                }
                // The cash panel shows the ring setting and hides the refresh label. The selected
                // menu label gets the normal colour, bold and underline, and the other three
                // become grey bold.
                lblRefreshData.Visible = false;
                lblRingSetting.Visible = true;
                plCashContentContainer.Visible = true;
                plWaterContentContainer.Visible = false;
                plAccountContentContainer.Visible = false;
                plSummaryContentContainer.Visible = false;

                this.lblCash.ForeColor = ColorService.Instance.NormalColor;
                this.lblCash.Font = new Font("Microsoft YaHei", 12F, ((FontStyle.Bold | FontStyle.Underline)), GraphicsUnit.Point, ((Byte)(134)));

                this.lblWater.ForeColor = Color.FromArgb(175,175,175);
                this.lblWater.Font = new Font("Microsoft YaHei", 12F, FontStyle.Bold, GraphicsUnit.Point, ((Byte)(134)));

                this.lblAccount.ForeColor = Color.FromArgb(175, 175, 175);
                this.lblAccount.Font = new Font("Microsoft YaHei", 12F, FontStyle.Bold, GraphicsUnit.Point, ((Byte)(134)));

                this.lblSummary.ForeColor = Color.FromArgb(175, 175, 175);
                this.lblSummary.Font = new Font("Microsoft YaHei", 12F, FontStyle.Bold, GraphicsUnit.Point, ((Byte)(134)));

                plCashContentContainer.Focus();
                // The keypad lock is released only on the cash panel. Every other branch sets it,
                // so KeyboardActionImplementation ignores key input there.
                _isKeyboardLockForOtherForm = false;
            }
            else if (type == "water")
            {//权限2商户流水
                if (GlobalCacheService.Instance.Session.Job != (int)JobTypeEnum.Manage)
                {
                    List<UserPowerInfo> userList = GlobalCacheService.Instance.Session.Rule_list;
                    if (userList != null && userList.Count > 0)
                    {
                        int isEnabled = userList.First(t => t.Key == (int)PowerTypeEnum.WaterBill).Value;
                        if (isEnabled == 0)
                        {
                            LFMessageBox.Show("您还未拥有该权限功能！", "提示");
                            return;
                        }
                    }
                }
                lblRefreshData.Visible = true;
                lblRingSetting.Visible = false;
                plCashContentContainer.Visible = false;
                plWaterContentContainer.Visible = true;
                plAccountContentContainer.Visible = false;
                plSummaryContentContainer.Visible = false;

                this.lblWater.ForeColor = ColorService.Instance.NormalColor;
                this.lblWater.Font = new Font("Microsoft YaHei", 12F, ((FontStyle.Bold | FontStyle.Underline)), GraphicsUnit.Point, ((Byte)(134)));

                this.lblCash.ForeColor = Color.FromArgb(175, 175, 175);
                this.lblCash.Font = new Font("Microsoft YaHei", 12F, FontStyle.Bold, GraphicsUnit.Point, ((Byte)(134)));

                this.lblAccount.ForeColor = Color.FromArgb(175, 175, 175);
                this.lblAccount.Font = new Font("Microsoft YaHei", 12F, FontStyle.Bold, GraphicsUnit.Point, ((Byte)(134)));

                this.lblSummary.ForeColor = Color.FromArgb(175, 175, 175);
                this.lblSummary.Font = new Font("Microsoft YaHei", 12F, FontStyle.Bold, GraphicsUnit.Point, ((Byte)(134)));

                // The loading label is shown before the water list is loaded and synced, and
                // hidden again when these calls return.
                lblWaterListLoading.Visible = true;


                LoadWaterList();
                // The lock is set before the sync runs, so key input is ignored while the water
                // panel is shown.
                _isKeyboardLockForOtherForm = true;
                SyncData(false);
                lblWaterListLoading.Visible = false;
            }
            else if (type == "account")
            {//权限5
                if (GlobalCacheService.Instance.Session.Job != (int)JobTypeEnum.Manage)
                {
                    List<UserPowerInfo> userList = GlobalCacheService.Instance.Session.Rule_list;
                    if (userList != null && userList.Count > 0)
                    {
                        // The account panel is gated by rule key 5 under the same rule as the
                        // other panels.
                        int isEnabled = userList.First(t => t.Key == 5).Value;
                        if (isEnabled == 0)
                        {
                            LFMessageBox.Show("您还未拥有该权限功能！", "提示");
                            return;
                        }
                    }
                }
                lblRefreshData.Visible = false;
                lblRingSetting.Visible = false;
                plCashContentContainer.Visible = false;
                plWaterContentContainer.Visible = false;
                plAccountContentContainer.Visible = true;
                plSummaryContentContainer.Visible = false;

                this.lblAccount.ForeColor = ColorService.Instance.NormalColor;
                this.lblAccount.Font = new Font("Microsoft YaHei", 12F, ((FontStyle.Bold | FontStyle.Underline)), GraphicsUnit.Point, ((Byte)(134)));

                this.lblCash.ForeColor = Color.FromArgb(175, 175, 175);
                this.lblCash.Font = new Font("Microsoft YaHei", 12F, FontStyle.Bold, GraphicsUnit.Point, ((Byte)(134)));

                this.lblWater.ForeColor = Color.FromArgb(175, 175, 175);
                this.lblWater.Font = new Font("Microsoft YaHei", 12F, FontStyle.Bold, GraphicsUnit.Point, ((Byte)(134)));

                this.lblSummary.ForeColor = Color.FromArgb(175, 175, 175);
                this.lblSummary.Font = new Font("Microsoft YaHei", 12F, FontStyle.Bold, GraphicsUnit.Point, ((Byte)(134)));

                _isKeyboardLockForOtherForm = true;
                // Entering the account panel runs the amount search at once.
                SearchAmountList();
            }
            else
            {//权限31
                if (GlobalCacheService.Instance.Session.Job != (int)JobTypeEnum.Manage)
                {
                    List<UserPowerInfo> userList = GlobalCacheService.Instance.Session.Rule_list;
                    if (userList != null && userList.Count > 0)
                    {
                        // The summary panel is gated by rule key 31.
                        int isEnabled = userList.First(t => t.Key == 31).Value;
                        if (isEnabled == 0)
                        {
                            LFMessageBox.Show("您还未拥有该权限功能！", "提示");
                            return;
                        }
                    }
                }
                lblRefreshData.Visible = false;
                lblRingSetting.Visible = false;
                plCashContentContainer.Visible = false;
                plWaterContentContainer.Visible = false;
                plAccountContentContainer.Visible = false;
                plSummaryContentContainer.Visible = true;

                this.lblAccount.ForeColor = Color.FromArgb(175, 175, 175);
                this.lblAccount.Font = new Font("Microsoft YaHei", 12F, FontStyle.Bold, GraphicsUnit.Point, ((Byte)(134)));

                this.lblCash.ForeColor = Color.FromArgb(175, 175, 175);
                this.lblCash.Font = new Font("Microsoft YaHei", 12F, FontStyle.Bold, GraphicsUnit.Point, ((Byte)(134)));

                this.lblWater.ForeColor = Color.FromArgb(175, 175, 175);
                this.lblWater.Font = new Font("Microsoft YaHei", 12F, FontStyle.Bold, GraphicsUnit.Point, ((Byte)(134)));

                this.lblSummary.ForeColor = ColorService.Instance.NormalColor;
                this.lblSummary.Font = new Font("Microsoft YaHei", 12F, ((FontStyle.Bold | FontStyle.Underline)), GraphicsUnit.Point, ((Byte)(134)));

                _isKeyboardLockForOtherForm = true;
            }
            // This is reached only when the permission check passed, so refused clicks are not
            // recorded.
            MenuClickNum(type);
        }

        /// <summary>
        /// 记录菜单点击个数
        /// </summary>
        /// <param name="typeName"></param>
        private void MenuClickNum(string typeName = "")
        {
            // A null or empty type records nothing.
            if (string.IsNullOrEmpty(typeName)) { return; }
            var modeType = string.Empty;
            switch (typeName.Trim())
            {
                case "cash":
                    modeType = "Pl";
                    break;
                case "water":
                    modeType = "P2";
                    break;
                case "account":
                    modeType = "P3";
                    break;
                // A type other than cash, water or account is still queued, as an empty string.
                default:
                    break;
            }
            _menuActQueue.Enqueue(modeType);
        }

        /// <summary>
        /// 检查菜单操作次数
        /// </summary>
        private void CheckMenuActionNum()
        {
        }

        #region 控件样式
        private void KeyboardStyleImplementation(Control control, int action)
        {
            switch (action)
            {
                // Only enabled soft keys change colour, so disabled keys keep their look while the
                // matching hardware key is pressed.
                case (int)ServiceInterface.Cash.Keyboard.Action.KeyDown:
                    if (control.Enabled)
                    {
                        control.BackColor = ColorService.Instance.NormalColor;
                        control.ForeColor = Color.White;
                    }
                    break;
                case (int)ServiceInterface.Cash.Keyboard.Action.KeyUp:
                    if (control.Enabled)
                    {
                        control.BackColor = Color.Transparent;
                        control.ForeColor = Color.FromArgb(49, 54, 42);
                    }
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region 键盘软硬件按键处理
        /// <summary>
        /// 键盘按键实献
        /// </summary>
        /// <param name="keyCode"></param>
        /// <param name="action"></param>
        private void KeyboardActionImplementation(int keyCode, int action)
        {
            // While another panel holds the lock, every key press is dropped before any soft-key
            // styling or amount change.
            if (_isKeyboardLockForOtherForm) { return; }
            int key = -1;
            var signEnum = ComputeSignEnum.NULL;

            // The numeric keypad digits and the top-row digits both map to 0-9. Any other code leaves key at -1 unless the switch below assigns it.
            if (keyCode >= (int)Keys.NumPad0 && keyCode <= (int)Keys.NumPad9) { key = keyCode - (int)Keys.NumPad0; }
            // Top-row digits use the same 0-9 values as the keypad digits, so either row presses
            // the same soft key.
            if (keyCode >= (int)Keys.D0 && keyCode <= (int)Keys.D9) { key = keyCode - (int)Keys.D0; }

            // 8退格 13回车 27退出
            switch (keyCode)
            {
                // Backspace is stored as key 888, the _keyboardDic entry for delete, with the Del
                // sign. Enter, Escape and the arrow keys keep their own codes as keys.
                case (int)Keys.Back: key = 888; signEnum = ComputeSignEnum.Del; break;
                case (int)Keys.Enter: key = keyCode; signEnum = ComputeSignEnum.Enter; break;
                case (int)Keys.Escape: key = keyCode; signEnum = ComputeSignEnum.Esc; break;
                case (int)Keys.Up: key = keyCode; signEnum = ComputeSignEnum.UpOrDown; break;
                case (int)Keys.Down: key = keyCode; signEnum = ComputeSignEnum.UpOrDown; break;
                // The main-keyboard period and the keypad decimal both fall through to the
                // Decimal key. One _keyboardDic entry and one Dot sign therefore serve both keys.
                case (int)Keys.OemPeriod:
                case (int)Keys.Decimal: key = (int)Keys.Decimal; signEnum = ComputeSignEnum.Dot; break;
            }
            //执行软键盘控件样式事件
            _keyboardDic[key](action);

            // The amount and the actions respond only to actions at or above KeyUp and to mapped
            // keys. Key down only restyles the soft key.
            if (action >= (int)ServiceInterface.Cash.Keyboard.Action.KeyUp && key >= 0)
            {
                var money = lblMoney.Text;
                //console money condition || there was no setup in the order process
                if (_setup == (int)PaymentProcessStatusEnum.BeginOrder)
                {
                    // The amount changes only in the BeginOrder step. _cashService applies the
                    // digit or sign to the current text, and an empty result is shown as "0".
                    money = _cashService.ComputeAmount(lblMoney.Text, signEnum, key.ToString());
                    lblMoney.Text = string.IsNullOrEmpty(money) ? "0" : money;
                }

                switch (signEnum)
                {
                    case ComputeSignEnum.UpOrDown:
                        // Up and Down move the selection in the pay channel control.
                        if (key == (int)Keys.Up)
                        {
                            payChannelControl.Up();
                        }

                        if (key == (int)Keys.Down)
                        {
                            payChannelControl.Down();
                        }
                        break;

                    case ComputeSignEnum.Enter:

                        // Enter starts payment only when the amount is not "0" and the process has
                        // not reached Paying, so a second Enter during payment does nothing.
                        if (money != "0" && _setup < (int)PaymentProcessStatusEnum.Paying)
                        {
                            _payProcessActionDic["Pay"]();
                        }
                        break;

                    case ComputeSignEnum.Esc:
                        // Escape cancels only once the process is past BeginOrder.
                        if (_setup > (int)PaymentProcessStatusEnum.BeginOrder)
                        {
                            _payProcessActionDic["CancelPay"]();
                        }
                        break;

                    default:
                        break;
                }
            }
        }
        #endregion

        #region 键盘状态
        private void KeyboardStatus(bool status, int setup = 0)
        {
            // Enabling is allowed only in the BeginOrder step, and any other step ignores it.
            // Disabling always applies, so the digit, double-zero and dot keys can be locked at
            // any step.
            if (status && setup != (int)PaymentProcessStatusEnum.BeginOrder)
            {
                return;
            }
            lblK1.Enabled = status;
            lblK2.Enabled = status;
            lblK3.Enabled = status;
            lblK4.Enabled = status;
            lblK5.Enabled = status;
            lblK6.Enabled = status;
            lblK7.Enabled = status;
            lblK8.Enabled = status;
            lblK9.Enabled = status;
            lblK0.Enabled = status;
            lblK00.Enabled = status;
            lblKDot.Enabled = status;
        }

        #endregion

    }
}
