namespace MelreRo.FenneVex.Plugin.Cash
{
    using System.Drawing;
    using System.Windows.Forms;

    partial class CashPlugInFrm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                MelreRo.FenneVex.Common.ColorService.Instance.OnAppColorChanged -= Instance_OnAppColorChanged;
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            Font menuFont = new Font("Microsoft YaHei", 12F, FontStyle.Bold);
            Font keyFont = new Font("Microsoft YaHei", 18F);
            Font headFont = new Font("Microsoft YaHei", 9F, FontStyle.Bold);
            Color headBack = Color.FromArgb(240, 242, 245);
            Color headFore = Color.FromArgb(90, 96, 105);
            Color buttonBack = Color.FromArgb(232, 240, 238);
            Color keyFore = Color.FromArgb(49, 54, 42);

            plMenu = new Panel();
            lblCash = new Label();
            lblWater = new Label();
            lblAccount = new Label();
            lblSummary = new Label();
            lblRefreshData = new Label();
            lblRingSetting = new Label();
            pnlPersionMaker = new Panel();

            plCashContentContainer = new Panel();
            lblCaptionMoney = new Label();
            lblMoney = new Label();
            pbCalc = new PictureBox();
            payChannelControl = new MelreRo.FenneVex.Plugin.Cash.Controls.PayChannelControl();
            plKeyborderContainer = new Panel();
            lblK0 = new Label();
            lblK1 = new Label();
            lblK2 = new Label();
            lblK3 = new Label();
            lblK4 = new Label();
            lblK5 = new Label();
            lblK6 = new Label();
            lblK7 = new Label();
            lblK8 = new Label();
            lblK9 = new Label();
            lblK00 = new Label();
            lblKDot = new Label();
            lblReset = new Label();
            lblEnter = new Label();
            lblWaterPreTitleOrderId = new Label();
            lblWaterPreTitleMoney = new Label();
            lblWaterPreTitlePriPaymoney = new Label();
            lblWaterPreBuyerAccount = new Label();
            lblWaterPreAddTime = new Label();
            lblWaterPrePayStatus = new Label();
            lblWaterPreIsPrint = new Label();
            lvWaterPreview = new ListView();
            lblWaterPreviewLoading = new Label();
            lblCaptionSuccessCount = new Label();
            lblSuccessCount = new Label();
            lblCaptionCashAmount = new Label();
            lblCashAmount = new Label();

            plWaterContentContainer = new Panel();
            dtpTime = new DateTimePicker();
            lblCaptionOrderId = new Label();
            txtOrderId = new TextBox();
            lblCaptionPayStatus = new Label();
            cbPayStatus = new ComboBox();
            lblSearch = new Label();
            lblWaterTitleOrderNO = new Label();
            lblWaterTitleAmount = new Label();
            lblWaterTitlePriPayMoney = new Label();
            lblWaterTitlePayment = new Label();
            lblWaterTitleOrderTime = new Label();
            lblWaterTitleStatus = new Label();
            lvWaterList = new ListView();
            lblWaterListLoading = new Label();
            lblWaterListNodataTip = new Label();
            lblCaptionWaterListCount = new Label();
            lblWaterListCount = new Label();
            lblTotalEffectiveOrder = new Label();
            lblFirst = new Label();
            lblPre = new Label();
            lblNum1 = new Label();
            lblNum2 = new Label();
            lblNum3 = new Label();
            lblNum4 = new Label();
            lblNum5 = new Label();
            lblNext = new Label();
            lblLast = new Label();

            plAccountContentContainer = new Panel();
            lblSignOut = new Label();
            lblAccountTime = new Label();
            lblAlipayOrder = new Label();
            lblWxpayOrder = new Label();
            lblBdpayOrder = new Label();
            lblBestPayOrder = new Label();
            lblCardHX = new Label();
            lblPrintStatus = new Label();
            lvAccountList = new ListView();
            AccountPage = new MelreRo.FenneVex.Plugin.Cash.Controls.CashUCPage();

            plSummaryContentContainer = new Panel();
            lblCaptionStartDate = new Label();
            dtpStateTime = new DateTimePicker();
            lblCaptionEndDate = new Label();
            dtpEndTime = new DateTimePicker();
            lblSummarySearch = new Label();
            lblSummaryPrint = new Label();
            lblSummaryBody = new Label();

            cmsWaterPreviewRightCatalog = new ContextMenuStrip(components);
            tsmiDetail = new ToolStripMenuItem();
            tsmiPrint = new ToolStripMenuItem();
            tsmiPrintShop = new ToolStripMenuItem();
            tsmiPrintCustom = new ToolStripMenuItem();
            tsmiUpdateStatus = new ToolStripMenuItem();
            tsmiCancel = new ToolStripMenuItem();
            tsmiRefund = new ToolStripMenuItem();
            cmsRightCatalog = new ContextMenuStrip(components);
            tmsPrint = new ToolStripMenuItem();
            contextMenuStripPayment = new ContextMenuStrip(components);
            toolStripMenuItemAll = new ToolStripMenuItem();
            toolStripMenuItemAliPay = new ToolStripMenuItem();
            toolStripMenuItemWXPay = new ToolStripMenuItem();
            toolStripMenuItemBDPay = new ToolStripMenuItem();
            this.SuspendLayout();

            // plMenu
            plMenu.Name = "plMenu";
            plMenu.Dock = DockStyle.Top;
            plMenu.Size = new Size(1000, 50);
            plMenu.BackColor = Color.FromArgb(246, 247, 249);
            plMenu.Controls.Add(lblCash);
            plMenu.Controls.Add(lblWater);
            plMenu.Controls.Add(lblAccount);
            plMenu.Controls.Add(lblSummary);
            plMenu.Controls.Add(lblRefreshData);
            plMenu.Controls.Add(lblRingSetting);

            lblCash.Name = "lblCash";
            lblCash.Text = "收银";
            lblCash.Tag = "cash";
            lblCash.Location = new Point(20, 0);
            lblCash.Size = new Size(80, 50);
            lblCash.Font = menuFont;
            lblCash.ForeColor = Color.FromArgb(64, 150, 210);
            lblCash.TextAlign = ContentAlignment.MiddleCenter;
            lblCash.Cursor = Cursors.Hand;

            lblWater.Name = "lblWater";
            lblWater.Text = "流水";
            lblWater.Tag = "water";
            lblWater.Location = new Point(100, 0);
            lblWater.Size = new Size(80, 50);
            lblWater.Font = menuFont;
            lblWater.ForeColor = Color.FromArgb(175, 175, 175);
            lblWater.TextAlign = ContentAlignment.MiddleCenter;
            lblWater.Cursor = Cursors.Hand;

            lblAccount.Name = "lblAccount";
            lblAccount.Text = "结算";
            lblAccount.Tag = "account";
            lblAccount.Location = new Point(180, 0);
            lblAccount.Size = new Size(80, 50);
            lblAccount.Font = menuFont;
            lblAccount.ForeColor = Color.FromArgb(175, 175, 175);
            lblAccount.TextAlign = ContentAlignment.MiddleCenter;
            lblAccount.Cursor = Cursors.Hand;

            lblSummary.Name = "lblSummary";
            lblSummary.Text = "汇总";
            lblSummary.Tag = "summary";
            lblSummary.Location = new Point(260, 0);
            lblSummary.Size = new Size(80, 50);
            lblSummary.Font = menuFont;
            lblSummary.ForeColor = Color.FromArgb(175, 175, 175);
            lblSummary.TextAlign = ContentAlignment.MiddleCenter;
            lblSummary.Cursor = Cursors.Hand;

            lblRefreshData.Name = "lblRefreshData";
            lblRefreshData.Text = "刷新";
            lblRefreshData.Location = new Point(790, 10);
            lblRefreshData.Size = new Size(80, 30);
            lblRefreshData.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblRefreshData.ImageAlign = ContentAlignment.MiddleLeft;
            lblRefreshData.TextAlign = ContentAlignment.MiddleRight;
            lblRefreshData.Cursor = Cursors.Hand;
            lblRefreshData.Visible = false;
            lblRefreshData.Click += new System.EventHandler(lblRefreshData_Click);

            lblRingSetting.Name = "lblRingSetting";
            lblRingSetting.Text = "提示音";
            lblRingSetting.Location = new Point(880, 10);
            lblRingSetting.Size = new Size(100, 30);
            lblRingSetting.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblRingSetting.ImageAlign = ContentAlignment.MiddleLeft;
            lblRingSetting.TextAlign = ContentAlignment.MiddleRight;
            lblRingSetting.Cursor = Cursors.Hand;
            lblRingSetting.Visible = true;

            // pnlPersionMaker
            pnlPersionMaker.Name = "pnlPersionMaker";
            pnlPersionMaker.Location = new Point(0, 50);
            pnlPersionMaker.Size = new Size(1000, 590);
            pnlPersionMaker.BackColor = Color.FromArgb(160, 160, 160);
            pnlPersionMaker.Visible = false;

            // plCashContentContainer
            plCashContentContainer.Name = "plCashContentContainer";
            plCashContentContainer.Dock = DockStyle.Fill;
            plCashContentContainer.BackColor = Color.White;
            plCashContentContainer.Visible = true;
            plCashContentContainer.Controls.Add(lblCaptionMoney);
            plCashContentContainer.Controls.Add(pbCalc);
            plCashContentContainer.Controls.Add(lblMoney);
            plCashContentContainer.Controls.Add(payChannelControl);
            plCashContentContainer.Controls.Add(plKeyborderContainer);
            plCashContentContainer.Controls.Add(lblWaterPreTitleOrderId);
            plCashContentContainer.Controls.Add(lblWaterPreTitleMoney);
            plCashContentContainer.Controls.Add(lblWaterPreTitlePriPaymoney);
            plCashContentContainer.Controls.Add(lblWaterPreBuyerAccount);
            plCashContentContainer.Controls.Add(lblWaterPreAddTime);
            plCashContentContainer.Controls.Add(lblWaterPrePayStatus);
            plCashContentContainer.Controls.Add(lblWaterPreIsPrint);
            plCashContentContainer.Controls.Add(lblWaterPreviewLoading);
            plCashContentContainer.Controls.Add(lvWaterPreview);
            plCashContentContainer.Controls.Add(lblCaptionSuccessCount);
            plCashContentContainer.Controls.Add(lblSuccessCount);
            plCashContentContainer.Controls.Add(lblCaptionCashAmount);
            plCashContentContainer.Controls.Add(lblCashAmount);

            lblCaptionMoney.Name = "lblCaptionMoney";
            lblCaptionMoney.Text = "金额";
            lblCaptionMoney.Location = new Point(20, 18);
            lblCaptionMoney.Size = new Size(80, 30);
            lblCaptionMoney.Font = menuFont;
            lblCaptionMoney.TextAlign = ContentAlignment.MiddleLeft;

            pbCalc.Name = "pbCalc";
            pbCalc.Tag = "calc_{0}.png";
            pbCalc.Location = new Point(318, 17);
            pbCalc.Size = new Size(32, 32);
            pbCalc.SizeMode = PictureBoxSizeMode.StretchImage;
            pbCalc.Cursor = Cursors.Hand;

            lblMoney.Name = "lblMoney";
            lblMoney.Text = "0";
            lblMoney.Location = new Point(20, 52);
            lblMoney.Size = new Size(330, 60);
            lblMoney.Font = new Font("Microsoft YaHei", 28F, FontStyle.Bold);
            lblMoney.ForeColor = Color.FromArgb(49, 54, 62);
            lblMoney.BackColor = Color.FromArgb(248, 249, 251);
            lblMoney.TextAlign = ContentAlignment.MiddleRight;

            payChannelControl.Name = "payChannelControl";
            payChannelControl.Location = new Point(20, 122);
            payChannelControl.Size = new Size(246, 380);
            payChannelControl.Visible = false;

            // plKeyborderContainer
            plKeyborderContainer.Name = "plKeyborderContainer";
            plKeyborderContainer.Location = new Point(20, 122);
            plKeyborderContainer.Size = new Size(330, 380);
            plKeyborderContainer.BackColor = Color.FromArgb(250, 250, 250);
            plKeyborderContainer.BackgroundImageLayout = ImageLayout.Stretch;
            plKeyborderContainer.Controls.Add(lblK7);
            plKeyborderContainer.Controls.Add(lblK8);
            plKeyborderContainer.Controls.Add(lblK9);
            plKeyborderContainer.Controls.Add(lblReset);
            plKeyborderContainer.Controls.Add(lblK4);
            plKeyborderContainer.Controls.Add(lblK5);
            plKeyborderContainer.Controls.Add(lblK6);
            plKeyborderContainer.Controls.Add(lblEnter);
            plKeyborderContainer.Controls.Add(lblK1);
            plKeyborderContainer.Controls.Add(lblK2);
            plKeyborderContainer.Controls.Add(lblK3);
            plKeyborderContainer.Controls.Add(lblK0);
            plKeyborderContainer.Controls.Add(lblK00);
            plKeyborderContainer.Controls.Add(lblKDot);

            lblK7.Name = "lblK7";
            lblK7.Text = "7";
            lblK7.Tag = "103";
            lblK7.Location = new Point(2, 2);
            lblK8.Name = "lblK8";
            lblK8.Text = "8";
            lblK8.Tag = "104";
            lblK8.Location = new Point(84, 2);
            lblK9.Name = "lblK9";
            lblK9.Text = "9";
            lblK9.Tag = "105";
            lblK9.Location = new Point(166, 2);
            lblReset.Name = "lblReset";
            lblReset.Text = "重置";
            lblReset.Tag = "27";
            lblReset.Location = new Point(248, 2);
            lblK4.Name = "lblK4";
            lblK4.Text = "4";
            lblK4.Tag = "100";
            lblK4.Location = new Point(2, 96);
            lblK5.Name = "lblK5";
            lblK5.Text = "5";
            lblK5.Tag = "101";
            lblK5.Location = new Point(84, 96);
            lblK6.Name = "lblK6";
            lblK6.Text = "6";
            lblK6.Tag = "102";
            lblK6.Location = new Point(166, 96);
            lblEnter.Name = "lblEnter";
            lblEnter.Text = "收款";
            lblEnter.Tag = "13";
            lblEnter.Location = new Point(248, 96);
            lblK1.Name = "lblK1";
            lblK1.Text = "1";
            lblK1.Tag = "97";
            lblK1.Location = new Point(2, 190);
            lblK2.Name = "lblK2";
            lblK2.Text = "2";
            lblK2.Tag = "98";
            lblK2.Location = new Point(84, 190);
            lblK3.Name = "lblK3";
            lblK3.Text = "3";
            lblK3.Tag = "99";
            lblK3.Location = new Point(166, 190);
            lblK0.Name = "lblK0";
            lblK0.Text = "0";
            lblK0.Tag = "96";
            lblK0.Location = new Point(2, 284);
            lblK00.Name = "lblK00";
            lblK00.Text = "00";
            lblK00.Location = new Point(84, 284);
            lblKDot.Name = "lblKDot";
            lblKDot.Text = ".";
            lblKDot.Tag = "110";
            lblKDot.Location = new Point(166, 284);
            foreach (Control key in plKeyborderContainer.Controls)
            {
                Label keyLabel = (Label)key;
                keyLabel.Size = new Size(80, 92);
                keyLabel.Font = keyFont;
                keyLabel.ForeColor = keyFore;
                keyLabel.BackColor = Color.Transparent;
                keyLabel.TextAlign = ContentAlignment.MiddleCenter;
                keyLabel.Cursor = Cursors.Hand;
            }
            lblEnter.Size = new Size(80, 280);

            // payment preview list
            lblWaterPreTitleOrderId.Name = "lblWaterPreTitleOrderId";
            lblWaterPreTitleOrderId.Text = "订单号";
            lblWaterPreTitleOrderId.Location = new Point(368, 18);
            lblWaterPreTitleOrderId.Size = new Size(150, 32);
            lblWaterPreTitleMoney.Name = "lblWaterPreTitleMoney";
            lblWaterPreTitleMoney.Text = "金额";
            lblWaterPreTitleMoney.Location = new Point(518, 18);
            lblWaterPreTitleMoney.Size = new Size(70, 32);
            lblWaterPreTitlePriPaymoney.Name = "lblWaterPreTitlePriPaymoney";
            lblWaterPreTitlePriPaymoney.Text = "实收";
            lblWaterPreTitlePriPaymoney.Location = new Point(588, 18);
            lblWaterPreTitlePriPaymoney.Size = new Size(70, 32);
            lblWaterPreBuyerAccount.Name = "lblWaterPreBuyerAccount";
            lblWaterPreBuyerAccount.Text = "付款账号";
            lblWaterPreBuyerAccount.Location = new Point(658, 18);
            lblWaterPreBuyerAccount.Size = new Size(110, 32);
            lblWaterPreAddTime.Name = "lblWaterPreAddTime";
            lblWaterPreAddTime.Text = "时间";
            lblWaterPreAddTime.Location = new Point(768, 18);
            lblWaterPreAddTime.Size = new Size(110, 32);
            lblWaterPrePayStatus.Name = "lblWaterPrePayStatus";
            lblWaterPrePayStatus.Text = "状态";
            lblWaterPrePayStatus.Location = new Point(878, 18);
            lblWaterPrePayStatus.Size = new Size(60, 32);
            lblWaterPreIsPrint.Name = "lblWaterPreIsPrint";
            lblWaterPreIsPrint.Text = "打印";
            lblWaterPreIsPrint.Location = new Point(938, 18);
            lblWaterPreIsPrint.Size = new Size(50, 32);

            lvWaterPreview.Name = "lvWaterPreview";
            lvWaterPreview.Location = new Point(368, 52);
            lvWaterPreview.Size = new Size(620, 450);
            lvWaterPreview.View = View.Details;
            lvWaterPreview.HeaderStyle = ColumnHeaderStyle.None;
            lvWaterPreview.FullRowSelect = true;
            lvWaterPreview.MultiSelect = false;
            lvWaterPreview.HideSelection = false;
            lvWaterPreview.GridLines = false;
            lvWaterPreview.Sorting = SortOrder.Descending;
            lvWaterPreview.BorderStyle = BorderStyle.None;

            lblWaterPreviewLoading.Name = "lblWaterPreviewLoading";
            lblWaterPreviewLoading.Text = "加载中...";
            lblWaterPreviewLoading.Location = new Point(368, 250);
            lblWaterPreviewLoading.Size = new Size(620, 30);
            lblWaterPreviewLoading.ForeColor = headFore;
            lblWaterPreviewLoading.BackColor = Color.White;
            lblWaterPreviewLoading.TextAlign = ContentAlignment.MiddleCenter;
            lblWaterPreviewLoading.Visible = false;

            lblCaptionSuccessCount.Name = "lblCaptionSuccessCount";
            lblCaptionSuccessCount.Text = "成功笔数";
            lblCaptionSuccessCount.Location = new Point(368, 515);
            lblCaptionSuccessCount.Size = new Size(70, 30);
            lblCaptionSuccessCount.TextAlign = ContentAlignment.MiddleLeft;
            lblSuccessCount.Name = "lblSuccessCount";
            lblSuccessCount.Text = "0";
            lblSuccessCount.Location = new Point(438, 515);
            lblSuccessCount.Size = new Size(100, 30);
            lblSuccessCount.Font = menuFont;
            lblSuccessCount.TextAlign = ContentAlignment.MiddleLeft;
            lblCaptionCashAmount.Name = "lblCaptionCashAmount";
            lblCaptionCashAmount.Text = "收款金额";
            lblCaptionCashAmount.Location = new Point(560, 515);
            lblCaptionCashAmount.Size = new Size(70, 30);
            lblCaptionCashAmount.TextAlign = ContentAlignment.MiddleLeft;
            lblCashAmount.Name = "lblCashAmount";
            lblCashAmount.Text = "0";
            lblCashAmount.Location = new Point(630, 515);
            lblCashAmount.Size = new Size(160, 30);
            lblCashAmount.Font = menuFont;
            lblCashAmount.TextAlign = ContentAlignment.MiddleLeft;

            // plWaterContentContainer
            plWaterContentContainer.Name = "plWaterContentContainer";
            plWaterContentContainer.Dock = DockStyle.Fill;
            plWaterContentContainer.BackColor = Color.White;
            plWaterContentContainer.Visible = false;
            plWaterContentContainer.Controls.Add(dtpTime);
            plWaterContentContainer.Controls.Add(lblCaptionOrderId);
            plWaterContentContainer.Controls.Add(txtOrderId);
            plWaterContentContainer.Controls.Add(lblCaptionPayStatus);
            plWaterContentContainer.Controls.Add(cbPayStatus);
            plWaterContentContainer.Controls.Add(lblSearch);
            plWaterContentContainer.Controls.Add(lblWaterTitleOrderNO);
            plWaterContentContainer.Controls.Add(lblWaterTitleAmount);
            plWaterContentContainer.Controls.Add(lblWaterTitlePriPayMoney);
            plWaterContentContainer.Controls.Add(lblWaterTitlePayment);
            plWaterContentContainer.Controls.Add(lblWaterTitleOrderTime);
            plWaterContentContainer.Controls.Add(lblWaterTitleStatus);
            plWaterContentContainer.Controls.Add(lblWaterListLoading);
            plWaterContentContainer.Controls.Add(lblWaterListNodataTip);
            plWaterContentContainer.Controls.Add(lvWaterList);
            plWaterContentContainer.Controls.Add(lblCaptionWaterListCount);
            plWaterContentContainer.Controls.Add(lblWaterListCount);
            plWaterContentContainer.Controls.Add(lblTotalEffectiveOrder);
            plWaterContentContainer.Controls.Add(lblFirst);
            plWaterContentContainer.Controls.Add(lblPre);
            plWaterContentContainer.Controls.Add(lblNum1);
            plWaterContentContainer.Controls.Add(lblNum2);
            plWaterContentContainer.Controls.Add(lblNum3);
            plWaterContentContainer.Controls.Add(lblNum4);
            plWaterContentContainer.Controls.Add(lblNum5);
            plWaterContentContainer.Controls.Add(lblNext);
            plWaterContentContainer.Controls.Add(lblLast);

            dtpTime.Name = "dtpTime";
            dtpTime.Format = DateTimePickerFormat.Custom;
            dtpTime.CustomFormat = "yyyy-MM-dd";
            dtpTime.Location = new Point(40, 17);
            dtpTime.Size = new Size(130, 25);

            lblCaptionOrderId.Name = "lblCaptionOrderId";
            lblCaptionOrderId.Text = "订单号";
            lblCaptionOrderId.Location = new Point(190, 15);
            lblCaptionOrderId.Size = new Size(55, 30);
            lblCaptionOrderId.TextAlign = ContentAlignment.MiddleRight;
            txtOrderId.Name = "txtOrderId";
            txtOrderId.Location = new Point(250, 17);
            txtOrderId.Size = new Size(190, 25);

            lblCaptionPayStatus.Name = "lblCaptionPayStatus";
            lblCaptionPayStatus.Text = "状态";
            lblCaptionPayStatus.Location = new Point(455, 15);
            lblCaptionPayStatus.Size = new Size(45, 30);
            lblCaptionPayStatus.TextAlign = ContentAlignment.MiddleRight;
            cbPayStatus.Name = "cbPayStatus";
            cbPayStatus.DropDownStyle = ComboBoxStyle.DropDownList;
            cbPayStatus.Location = new Point(505, 17);
            cbPayStatus.Size = new Size(120, 25);

            lblSearch.Name = "lblSearch";
            lblSearch.Text = "查询";
            lblSearch.Location = new Point(645, 14);
            lblSearch.Size = new Size(80, 30);
            lblSearch.BackColor = buttonBack;
            lblSearch.TextAlign = ContentAlignment.MiddleCenter;
            lblSearch.Cursor = Cursors.Hand;
            lblSearch.Click += new System.EventHandler(lblSearch_Click);

            lblWaterTitleOrderNO.Name = "lblWaterTitleOrderNO";
            lblWaterTitleOrderNO.Text = "单号";
            lblWaterTitleOrderNO.Location = new Point(40, 58);
            lblWaterTitleOrderNO.Size = new Size(200, 32);
            lblWaterTitleAmount.Name = "lblWaterTitleAmount";
            lblWaterTitleAmount.Text = "金额";
            lblWaterTitleAmount.Location = new Point(240, 58);
            lblWaterTitleAmount.Size = new Size(110, 32);
            lblWaterTitlePriPayMoney.Name = "lblWaterTitlePriPayMoney";
            lblWaterTitlePriPayMoney.Text = "实收金额";
            lblWaterTitlePriPayMoney.Location = new Point(350, 58);
            lblWaterTitlePriPayMoney.Size = new Size(110, 32);
            lblWaterTitlePayment.Name = "lblWaterTitlePayment";
            lblWaterTitlePayment.Text = "支付类型";
            lblWaterTitlePayment.Location = new Point(460, 58);
            lblWaterTitlePayment.Size = new Size(130, 32);
            lblWaterTitlePayment.ImageAlign = ContentAlignment.MiddleRight;
            lblWaterTitlePayment.Cursor = Cursors.Hand;
            lblWaterTitlePayment.Click += new System.EventHandler(lblWaterTitlePayment_Click);
            lblWaterTitleOrderTime.Name = "lblWaterTitleOrderTime";
            lblWaterTitleOrderTime.Text = "下单时间";
            lblWaterTitleOrderTime.Location = new Point(590, 58);
            lblWaterTitleOrderTime.Size = new Size(200, 32);
            lblWaterTitleStatus.Name = "lblWaterTitleStatus";
            lblWaterTitleStatus.Text = "状态";
            lblWaterTitleStatus.Location = new Point(790, 58);
            lblWaterTitleStatus.Size = new Size(110, 32);

            lvWaterList.Name = "lvWaterList";
            lvWaterList.Location = new Point(40, 92);
            lvWaterList.Size = new Size(920, 400);
            lvWaterList.View = View.Details;
            lvWaterList.HeaderStyle = ColumnHeaderStyle.None;
            lvWaterList.FullRowSelect = true;
            lvWaterList.MultiSelect = false;
            lvWaterList.HideSelection = false;
            lvWaterList.BorderStyle = BorderStyle.None;

            lblWaterListLoading.Name = "lblWaterListLoading";
            lblWaterListLoading.Text = "加载中...";
            lblWaterListLoading.Location = new Point(40, 250);
            lblWaterListLoading.Size = new Size(920, 30);
            lblWaterListLoading.ForeColor = headFore;
            lblWaterListLoading.BackColor = Color.White;
            lblWaterListLoading.TextAlign = ContentAlignment.MiddleCenter;
            lblWaterListLoading.Visible = false;
            lblWaterListNodataTip.Name = "lblWaterListNodataTip";
            lblWaterListNodataTip.Text = "暂无数据";
            lblWaterListNodataTip.Location = new Point(40, 250);
            lblWaterListNodataTip.Size = new Size(920, 30);
            lblWaterListNodataTip.ForeColor = headFore;
            lblWaterListNodataTip.BackColor = Color.White;
            lblWaterListNodataTip.TextAlign = ContentAlignment.MiddleCenter;
            lblWaterListNodataTip.Visible = false;

            lblCaptionWaterListCount.Name = "lblCaptionWaterListCount";
            lblCaptionWaterListCount.Text = "订单总数:";
            lblCaptionWaterListCount.Location = new Point(40, 505);
            lblCaptionWaterListCount.Size = new Size(65, 30);
            lblCaptionWaterListCount.TextAlign = ContentAlignment.MiddleLeft;
            lblWaterListCount.Name = "lblWaterListCount";
            lblWaterListCount.Text = "0";
            lblWaterListCount.Location = new Point(105, 505);
            lblWaterListCount.Size = new Size(60, 30);
            lblWaterListCount.TextAlign = ContentAlignment.MiddleLeft;
            lblTotalEffectiveOrder.Name = "lblTotalEffectiveOrder";
            lblTotalEffectiveOrder.Tag = "有效订单金额：{0}元  有效订单数：{1}笔";
            lblTotalEffectiveOrder.Text = "";
            lblTotalEffectiveOrder.Location = new Point(170, 505);
            lblTotalEffectiveOrder.Size = new Size(340, 30);
            lblTotalEffectiveOrder.TextAlign = ContentAlignment.MiddleLeft;

            lblFirst.Name = "lblFirst";
            lblFirst.Text = "首页";
            lblFirst.Tag = "1";
            lblFirst.Location = new Point(560, 505);
            lblFirst.Size = new Size(45, 30);
            lblPre.Name = "lblPre";
            lblPre.Text = "上一页";
            lblPre.Tag = "2";
            lblPre.Location = new Point(607, 505);
            lblPre.Size = new Size(55, 30);
            lblNum1.Name = "lblNum1";
            lblNum1.Location = new Point(664, 505);
            lblNum2.Name = "lblNum2";
            lblNum2.Location = new Point(696, 505);
            lblNum3.Name = "lblNum3";
            lblNum3.Location = new Point(728, 505);
            lblNum4.Name = "lblNum4";
            lblNum4.Location = new Point(760, 505);
            lblNum5.Name = "lblNum5";
            lblNum5.Location = new Point(792, 505);
            lblNext.Name = "lblNext";
            lblNext.Text = "下一页";
            lblNext.Tag = "3";
            lblNext.Location = new Point(826, 505);
            lblNext.Size = new Size(55, 30);
            lblLast.Name = "lblLast";
            lblLast.Text = "尾页";
            lblLast.Tag = "4";
            lblLast.Location = new Point(883, 505);
            lblLast.Size = new Size(45, 30);
            foreach (Label pager in new Label[] { lblFirst, lblPre, lblNum1, lblNum2, lblNum3, lblNum4, lblNum5, lblNext, lblLast })
            {
                if (pager.Text.Length == 0)
                {
                    pager.Size = new Size(30, 30);
                }
                pager.ForeColor = headFore;
                pager.TextAlign = ContentAlignment.MiddleCenter;
                pager.Cursor = Cursors.Hand;
            }

            // plAccountContentContainer
            plAccountContentContainer.Name = "plAccountContentContainer";
            plAccountContentContainer.Dock = DockStyle.Fill;
            plAccountContentContainer.BackColor = Color.White;
            plAccountContentContainer.Visible = false;
            plAccountContentContainer.Controls.Add(lblSignOut);
            plAccountContentContainer.Controls.Add(lblAccountTime);
            plAccountContentContainer.Controls.Add(lblAlipayOrder);
            plAccountContentContainer.Controls.Add(lblWxpayOrder);
            plAccountContentContainer.Controls.Add(lblBdpayOrder);
            plAccountContentContainer.Controls.Add(lblBestPayOrder);
            plAccountContentContainer.Controls.Add(lblCardHX);
            plAccountContentContainer.Controls.Add(lblPrintStatus);
            plAccountContentContainer.Controls.Add(lvAccountList);
            plAccountContentContainer.Controls.Add(AccountPage);

            lblSignOut.Name = "lblSignOut";
            lblSignOut.Text = "结算";
            lblSignOut.Location = new Point(40, 14);
            lblSignOut.Size = new Size(90, 32);
            lblSignOut.BackColor = buttonBack;
            lblSignOut.TextAlign = ContentAlignment.MiddleCenter;
            lblSignOut.Cursor = Cursors.Hand;

            lblAccountTime.Name = "lblAccountTime";
            lblAccountTime.Text = "结算时间";
            lblAccountTime.Location = new Point(40, 58);
            lblAccountTime.Size = new Size(180, 32);
            lblAlipayOrder.Name = "lblAlipayOrder";
            lblAlipayOrder.Text = "支付宝";
            lblAlipayOrder.Location = new Point(220, 58);
            lblAlipayOrder.Size = new Size(115, 32);
            lblWxpayOrder.Name = "lblWxpayOrder";
            lblWxpayOrder.Text = "微信";
            lblWxpayOrder.Location = new Point(335, 58);
            lblWxpayOrder.Size = new Size(115, 32);
            lblBdpayOrder.Name = "lblBdpayOrder";
            lblBdpayOrder.Text = "百度钱包";
            lblBdpayOrder.Location = new Point(450, 58);
            lblBdpayOrder.Size = new Size(115, 32);
            lblBestPayOrder.Name = "lblBestPayOrder";
            lblBestPayOrder.Text = "翼支付";
            lblBestPayOrder.Location = new Point(565, 58);
            lblBestPayOrder.Size = new Size(115, 32);
            lblCardHX.Name = "lblCardHX";
            lblCardHX.Text = "现金";
            lblCardHX.Location = new Point(680, 58);
            lblCardHX.Size = new Size(115, 32);
            lblPrintStatus.Name = "lblPrintStatus";
            lblPrintStatus.Text = "状态";
            lblPrintStatus.Location = new Point(795, 58);
            lblPrintStatus.Size = new Size(100, 32);

            lvAccountList.Name = "lvAccountList";
            lvAccountList.Location = new Point(40, 92);
            lvAccountList.Size = new Size(920, 400);
            lvAccountList.View = View.Details;
            lvAccountList.HeaderStyle = ColumnHeaderStyle.None;
            lvAccountList.FullRowSelect = true;
            lvAccountList.MultiSelect = false;
            lvAccountList.HideSelection = false;
            lvAccountList.BorderStyle = BorderStyle.None;

            AccountPage.Name = "AccountPage";
            AccountPage.Location = new Point(360, 505);
            AccountPage.Size = new Size(600, 30);

            // plSummaryContentContainer
            plSummaryContentContainer.Name = "plSummaryContentContainer";
            plSummaryContentContainer.Dock = DockStyle.Fill;
            plSummaryContentContainer.BackColor = Color.White;
            plSummaryContentContainer.Visible = false;
            plSummaryContentContainer.Controls.Add(lblCaptionStartDate);
            plSummaryContentContainer.Controls.Add(dtpStateTime);
            plSummaryContentContainer.Controls.Add(lblCaptionEndDate);
            plSummaryContentContainer.Controls.Add(dtpEndTime);
            plSummaryContentContainer.Controls.Add(lblSummarySearch);
            plSummaryContentContainer.Controls.Add(lblSummaryPrint);
            plSummaryContentContainer.Controls.Add(lblSummaryBody);

            lblCaptionStartDate.Name = "lblCaptionStartDate";
            lblCaptionStartDate.Text = "开始日期";
            lblCaptionStartDate.Location = new Point(40, 15);
            lblCaptionStartDate.Size = new Size(65, 30);
            lblCaptionStartDate.TextAlign = ContentAlignment.MiddleLeft;
            dtpStateTime.Name = "dtpStateTime";
            dtpStateTime.Format = DateTimePickerFormat.Custom;
            dtpStateTime.CustomFormat = "yyyy-MM-dd";
            dtpStateTime.Location = new Point(105, 17);
            dtpStateTime.Size = new Size(130, 25);
            lblCaptionEndDate.Name = "lblCaptionEndDate";
            lblCaptionEndDate.Text = "结束日期";
            lblCaptionEndDate.Location = new Point(255, 15);
            lblCaptionEndDate.Size = new Size(65, 30);
            lblCaptionEndDate.TextAlign = ContentAlignment.MiddleLeft;
            dtpEndTime.Name = "dtpEndTime";
            dtpEndTime.Format = DateTimePickerFormat.Custom;
            dtpEndTime.CustomFormat = "yyyy-MM-dd";
            dtpEndTime.Location = new Point(320, 17);
            dtpEndTime.Size = new Size(130, 25);

            lblSummarySearch.Name = "lblSummarySearch";
            lblSummarySearch.Text = "查询";
            lblSummarySearch.Location = new Point(470, 14);
            lblSummarySearch.Size = new Size(80, 30);
            lblSummarySearch.BackColor = buttonBack;
            lblSummarySearch.TextAlign = ContentAlignment.MiddleCenter;
            lblSummarySearch.Cursor = Cursors.Hand;
            lblSummarySearch.Click += new System.EventHandler(lblSummarySearch_Click);
            lblSummaryPrint.Name = "lblSummaryPrint";
            lblSummaryPrint.Text = "打印";
            lblSummaryPrint.Location = new Point(560, 14);
            lblSummaryPrint.Size = new Size(80, 30);
            lblSummaryPrint.BackColor = buttonBack;
            lblSummaryPrint.TextAlign = ContentAlignment.MiddleCenter;
            lblSummaryPrint.Cursor = Cursors.Hand;
            lblSummaryPrint.Click += new System.EventHandler(lblSummaryPrint_Click);

            lblSummaryBody.Name = "lblSummaryBody";
            lblSummaryBody.AutoSize = false;
            lblSummaryBody.Text = "";
            lblSummaryBody.Location = new Point(40, 60);
            lblSummaryBody.Size = new Size(600, 420);
            lblSummaryBody.Font = new Font("SimSun", 10F);
            lblSummaryBody.BackColor = Color.FromArgb(250, 251, 252);
            lblSummaryBody.BorderStyle = BorderStyle.FixedSingle;
            lblSummaryBody.Padding = new Padding(10);

            // list header labels
            foreach (Label head in new Label[] {
                lblWaterPreTitleOrderId, lblWaterPreTitleMoney, lblWaterPreTitlePriPaymoney, lblWaterPreBuyerAccount,
                lblWaterPreAddTime, lblWaterPrePayStatus, lblWaterPreIsPrint,
                lblWaterTitleOrderNO, lblWaterTitleAmount, lblWaterTitlePriPayMoney, lblWaterTitlePayment,
                lblWaterTitleOrderTime, lblWaterTitleStatus,
                lblAccountTime, lblAlipayOrder, lblWxpayOrder, lblBdpayOrder, lblBestPayOrder,
                lblCardHX, lblPrintStatus })
            {
                head.Font = headFont;
                head.BackColor = headBack;
                head.ForeColor = headFore;
                head.TextAlign = ContentAlignment.MiddleCenter;
            }

            // cmsWaterPreviewRightCatalog
            cmsWaterPreviewRightCatalog.Name = "cmsWaterPreviewRightCatalog";
            cmsWaterPreviewRightCatalog.Items.AddRange(new ToolStripItem[] {
                tsmiDetail, tsmiPrint, tsmiUpdateStatus, tsmiCancel, tsmiRefund });
            tsmiDetail.Name = "tsmiDetail";
            tsmiDetail.Text = "详情";
            tsmiPrint.Name = "tsmiPrint";
            tsmiPrint.Text = "打印";
            tsmiPrint.DropDownItems.AddRange(new ToolStripItem[] { tsmiPrintShop, tsmiPrintCustom });
            tsmiPrintShop.Name = "tsmiPrintShop";
            tsmiPrintShop.Text = "商户联";
            tsmiPrintCustom.Name = "tsmiPrintCustom";
            tsmiPrintCustom.Text = "顾客联";
            tsmiUpdateStatus.Name = "tsmiUpdateStatus";
            tsmiUpdateStatus.Text = "更新状态";
            tsmiCancel.Name = "tsmiCancel";
            tsmiCancel.Text = "撤销";
            tsmiRefund.Name = "tsmiRefund";
            tsmiRefund.Text = "退款";

            // cmsRightCatalog
            cmsRightCatalog.Name = "cmsRightCatalog";
            cmsRightCatalog.Items.AddRange(new ToolStripItem[] { tmsPrint });
            tmsPrint.Name = "tmsPrint";
            tmsPrint.Text = "重打印";

            // contextMenuStripPayment
            contextMenuStripPayment.Name = "contextMenuStripPayment";
            contextMenuStripPayment.Items.AddRange(new ToolStripItem[] {
                toolStripMenuItemAll, toolStripMenuItemAliPay, toolStripMenuItemWXPay, toolStripMenuItemBDPay });
            toolStripMenuItemAll.Name = "toolStripMenuItemAll";
            toolStripMenuItemAll.Text = "全部";
            toolStripMenuItemAll.Click += new System.EventHandler(toolStripMenuItemAll_Click);
            toolStripMenuItemAliPay.Name = "toolStripMenuItemAliPay";
            toolStripMenuItemAliPay.Text = "支付宝";
            toolStripMenuItemAliPay.Click += new System.EventHandler(toolStripMenuItemAliPay_Click);
            toolStripMenuItemWXPay.Name = "toolStripMenuItemWXPay";
            toolStripMenuItemWXPay.Text = "微信";
            toolStripMenuItemWXPay.Click += new System.EventHandler(toolStripMenuItemWXPay_Click);
            toolStripMenuItemBDPay.Name = "toolStripMenuItemBDPay";
            toolStripMenuItemBDPay.Text = "百度钱包";
            toolStripMenuItemBDPay.Click += new System.EventHandler(toolStripMenuItemBDPay_Click);

            // CashPlugInFrm
            this.ClientSize = new Size(1000, 640);
            this.Font = new Font("Microsoft YaHei", 9F);
            this.BackColor = Color.White;
            this.KeyPreview = true;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Name = "CashPlugInFrm";
            this.Text = "收银";
            this.Controls.Add(pnlPersionMaker);
            this.Controls.Add(plCashContentContainer);
            this.Controls.Add(plWaterContentContainer);
            this.Controls.Add(plAccountContentContainer);
            this.Controls.Add(plSummaryContentContainer);
            this.Controls.Add(plMenu);
            this.ResumeLayout(false);
        }

        private Panel plMenu;
        private Label lblCash;
        private Label lblWater;
        private Label lblAccount;
        private Label lblSummary;
        private Label lblRefreshData;
        private Label lblRingSetting;
        private Panel pnlPersionMaker;

        private Panel plCashContentContainer;
        private Label lblCaptionMoney;
        private Label lblMoney;
        private PictureBox pbCalc;
        private MelreRo.FenneVex.Plugin.Cash.Controls.PayChannelControl payChannelControl;
        private Panel plKeyborderContainer;
        private Label lblK0;
        private Label lblK1;
        private Label lblK2;
        private Label lblK3;
        private Label lblK4;
        private Label lblK5;
        private Label lblK6;
        private Label lblK7;
        private Label lblK8;
        private Label lblK9;
        private Label lblK00;
        private Label lblKDot;
        private Label lblReset;
        private Label lblEnter;
        private Label lblWaterPreTitleOrderId;
        private Label lblWaterPreTitleMoney;
        private Label lblWaterPreTitlePriPaymoney;
        private Label lblWaterPreBuyerAccount;
        private Label lblWaterPreAddTime;
        private Label lblWaterPrePayStatus;
        private Label lblWaterPreIsPrint;
        private ListView lvWaterPreview;
        private Label lblWaterPreviewLoading;
        private Label lblCaptionSuccessCount;
        private Label lblSuccessCount;
        private Label lblCaptionCashAmount;
        private Label lblCashAmount;

        private Panel plWaterContentContainer;
        private DateTimePicker dtpTime;
        private Label lblCaptionOrderId;
        private TextBox txtOrderId;
        private Label lblCaptionPayStatus;
        private ComboBox cbPayStatus;
        private Label lblSearch;
        private Label lblWaterTitleOrderNO;
        private Label lblWaterTitleAmount;
        private Label lblWaterTitlePriPayMoney;
        private Label lblWaterTitlePayment;
        private Label lblWaterTitleOrderTime;
        private Label lblWaterTitleStatus;
        private ListView lvWaterList;
        private Label lblWaterListLoading;
        private Label lblWaterListNodataTip;
        private Label lblCaptionWaterListCount;
        private Label lblWaterListCount;
        private Label lblTotalEffectiveOrder;
        private Label lblFirst;
        private Label lblPre;
        private Label lblNum1;
        private Label lblNum2;
        private Label lblNum3;
        private Label lblNum4;
        private Label lblNum5;
        private Label lblNext;
        private Label lblLast;

        private Panel plAccountContentContainer;
        private Label lblSignOut;
        private Label lblAccountTime;
        private Label lblAlipayOrder;
        private Label lblWxpayOrder;
        private Label lblBdpayOrder;
        private Label lblBestPayOrder;
        private Label lblCardHX;
        private Label lblPrintStatus;
        private ListView lvAccountList;
        private MelreRo.FenneVex.Plugin.Cash.Controls.CashUCPage AccountPage;

        private Panel plSummaryContentContainer;
        private Label lblCaptionStartDate;
        private DateTimePicker dtpStateTime;
        private Label lblCaptionEndDate;
        private DateTimePicker dtpEndTime;
        private Label lblSummarySearch;
        private Label lblSummaryPrint;
        private Label lblSummaryBody;

        private ContextMenuStrip cmsWaterPreviewRightCatalog;
        private ToolStripMenuItem tsmiDetail;
        private ToolStripMenuItem tsmiPrint;
        private ToolStripMenuItem tsmiPrintShop;
        private ToolStripMenuItem tsmiPrintCustom;
        private ToolStripMenuItem tsmiUpdateStatus;
        private ToolStripMenuItem tsmiCancel;
        private ToolStripMenuItem tsmiRefund;
        private ContextMenuStrip cmsRightCatalog;
        private ToolStripMenuItem tmsPrint;
        private ContextMenuStrip contextMenuStripPayment;
        private ToolStripMenuItem toolStripMenuItemAll;
        private ToolStripMenuItem toolStripMenuItemAliPay;
        private ToolStripMenuItem toolStripMenuItemWXPay;
        private ToolStripMenuItem toolStripMenuItemBDPay;
    }
}
