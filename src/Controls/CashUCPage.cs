/*
 * Pager bar for the settlement list: a text label with the current page, page count and row count,
 * and four clickable labels for first, previous, next and last page. A click does not move the bar
 * itself; it hands the target page to the callback set by InitEvent. The bar changes only when the
 * owner later passes a Page to ShowControl, or to SetCtrSetText to restart at page one. The page
 * count is worked out from the Page's DataCount and PageSize each time it is needed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MelreRo.FenneVex.Domain.Model;

namespace MelreRo.FenneVex.Plugin.Cash.Controls
{
    /// <summary>
    /// 结算列表分页控件
    /// </summary>
    public class CashUCPage : UserControl
    {
        /// <summary>
        /// Callback that loads one page; the pager always passes false for isResetCtr.
        /// </summary>
        public delegate void GetDataList(int currentPage, bool isResetCtr);

        private readonly Label lblInfo;
        private readonly Label lblFirst;
        private readonly Label lblPre;
        private readonly Label lblNext;
        private readonly Label lblLast;

        private GetDataList _getDataList;
        private Page _page;
        /// <summary>
        /// One-based page the bar shows; it changes only through ShowControl or SetCtrSetText,
        /// never on a click.
        /// </summary>
        private int _currentPage = 1;

        public CashUCPage()
        {
            Font = new Font("Microsoft YaHei", 9F);
            Size = new Size(600, 30);

            lblInfo = new Label();
            lblInfo.AutoSize = false;
            lblInfo.TextAlign = ContentAlignment.MiddleLeft;
            lblInfo.Location = new Point(10, 0);
            lblInfo.Size = new Size(260, 30);
            Controls.Add(lblInfo);

            lblFirst = CreateButton("lblFirst", "首页", 300);
            lblPre = CreateButton("lblPre", "上一页", 370);
            lblNext = CreateButton("lblNext", "下一页", 450);
            lblLast = CreateButton("lblLast", "尾页", 530);

            // Until a Page is given, the bar reads page 1 of 1 with 0 rows and all four buttons
            // are disabled.
            ShowInfo(1, 1, 0);
            SetButtonStatus(1, 1);
        }

        private Label CreateButton(string name, string text, int left)
        {
            Label label = new Label();
            label.Name = name;
            label.Text = text;
            label.AutoSize = false;
            label.TextAlign = ContentAlignment.MiddleCenter;
            label.Location = new Point(left, 0);
            // Three-character captions get 70 pixels and two-character ones 60, which keeps the
            // four side by side at the left offsets 300, 370, 450 and 530.
            label.Size = new Size(text.Length > 2 ? 70 : 60, 30);
            label.Cursor = Cursors.Hand;
            label.ForeColor = Color.FromArgb(49, 54, 42);
            label.MouseEnter += ControlCommStyle.ControlMouseEnter;
            label.MouseLeave += ControlCommStyle.ControlMouseLeave;
            label.MouseDown += ControlCommStyle.ControlMouseDown;
            label.MouseUp += ControlCommStyle.ControlMouseUp;
            Controls.Add(label);
            return label;
        }

        /// <summary>
        /// 绑定翻页事件
        /// </summary>
        public void InitEvent(GetDataList getDataList)
        {
            // Call once: each call adds another set of click handlers, so a second call would make
            // every click run the callback twice.
            _getDataList = getDataList;
            lblFirst.Click += (sender, e) => GoTo(1);
            lblPre.Click += (sender, e) => GoTo(Math.Max(1, _currentPage - 1));
            lblNext.Click += (sender, e) => GoTo(Math.Min(GetPageCount(), _currentPage + 1));
            lblLast.Click += (sender, e) => GoTo(GetPageCount());
        }

        /// <summary>
        /// 重置到第一页
        /// </summary>
        public void SetCtrSetText(Page page)
        {
            _page = page;
            _currentPage = 1;
            int pages = GetPageCount();
            ShowInfo(1, pages, page == null ? 0 : page.DataCount);
            SetButtonStatus(1, pages);
        }

        /// <summary>
        /// 显示当前页信息
        /// </summary>
        public void ShowControl(Page page)
        {
            _page = page;
            _currentPage = page == null ? 1 : Math.Max(1, page.CurrentPage);
            int pages = GetPageCount();
            ShowInfo(_currentPage, pages, page == null ? 0 : page.DataCount);
            SetButtonStatus(_currentPage, pages);
        }

        private void GoTo(int target)
        {
            // A click toward the page already shown does nothing, and so does any click before
            // InitEvent.
            if (target == _currentPage || _getDataList == null)
            {
                return;
            }
            _getDataList(target, false);
        }

        private int GetPageCount()
        {
            if (_page == null || _page.PageSize <= 0 || _page.DataCount <= 0)
            {
                return 1;
            }
            // Ceiling division: 25 rows at 10 per page gives (25 + 9) / 10 = 3 pages, and 20 rows
            // gives 2; a missing Page, no rows or a non-positive page size count as one page.
            return Math.Max(1, (_page.DataCount + _page.PageSize - 1) / _page.PageSize);
        }

        private void ShowInfo(int current, int pages, int count)
        {
            lblInfo.Text = string.Format("第{0}/{1}页 共{2}条", current, pages, count);
        }

        private void SetButtonStatus(int current, int pages)
        {
            // On the first page, first and previous are disabled, and on the last page, next and
            // last; with a single page all four are disabled.
            lblFirst.Enabled = current > 1;
            lblPre.Enabled = current > 1;
            lblNext.Enabled = current < pages;
            lblLast.Enabled = current < pages;
        }
    }
}
