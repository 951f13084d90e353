/*
 * Runs the cashier screen of a plugin as one form. The constructor applies styles, binds keyboard,
 * menu, paging and date events, stores the injected services, then loads data. Amounts are typed
 * on on-screen labels or the physical keyboard, and both paths go through
 * KeyboardActionImplementation with an action code. Payment outcomes arrive as the custom
 * WM_NEWORDER window message, and WndProc turns them into added or updated pay records. State
 * shared across handlers includes _setup (the current payment step), _keyboardDic (key code to
 * visual style), _payProcessActionDic (named payment steps) and _menuActQueue.
 */
using MelreRo.FenneVex.Common;
using MelreRo.FenneVex.Application;
using MelreRo.FenneVex.Domain;
using MelreRo.FenneVex.Domain.Enum;
using MelreRo.FenneVex.Domain.Model;
using MelreRo.FenneVex.Infrastructure.Repository;
using MelreRo.FenneVex.PluginApi;
using MelreRo.FenneVex.Plugin.Cash.Controls;
using MelreRo.FenneVex.Resources;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace MelreRo.FenneVex.Plugin.Cash
{
    public partial class CashPlugInFrm : BaseForm
    {
        /// <summary>
        /// 隐藏滚动条
        /// </summary>
        /// <param name="hwnd"></param>
        /// <param name="wBar"></param>
        /// <param name="bShow"></param>
        /// <returns></returns>
        [DllImport("user32", EntryPoint = "ShowScrollBar")]
        public static extern int ShowScrollBar(int hwnd, int wBar, int bShow);
        /// <summary>
        /// Values for the wBar argument of ShowScrollBar; the preview-list timer passes SB_VERT.
        /// </summary>
        private const int SB_HORZ = 0;
        private const int SB_VERT = 1;
        private const int SB_CTL = 2;
        private const int SB_BOTH = 3;

        /// <summary>
        /// InitStyle and InitEvent run before the service fields are set. The handlers they bind
        /// read those fields only when fired. InitData must follow the assignments on the next
        /// lines because it hands _cashWaterService to the print service and payChannelControl.
        /// </summary>
        public CashPlugInFrm(IAppContext appContext,ICashService cashService,ICashWaterService cashWaterService)
        {
            InitializeComponent();
            pnlPersionMaker.Dock = DockStyle.Fill;
            _appContext = appContext;
            InitStyle();
            InitEvent();
            _cashService = cashService;
            _cashWaterService = cashWaterService;
            InitDDLData();
            InitData();
            #region 账号列表相关
            // Account list rows are ordered by this comparer whenever the list sorts.
            lvAccountList.ListViewItemSorter = new ListViewItemComparer(); //绑定帐号列表排序比较器
            #endregion

            //颜色修改
            InitControlColor();

            ColorService.Instance.OnAppColorChanged += Instance_OnAppColorChanged;
            // Subscribed after InitStyle has already set lblMoney to "0", so that initial reset
            // does not notify the customer display.
            this.lblMoney.TextChanged += new EventHandler(lblMoney_TextChanged);
        }

        /// <summary>
        /// The form is cached under a fixed name only once. A later instance finds the key present
        /// and leaves the first stored handle in place.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (!GlobalCacheService.Instance.WindFrmIntPtrs.ContainsKey("CashPlugInFrm"))
            {
                //缓存正在运行的窗体
                GlobalCacheService.Instance.WindFrmIntPtrs.Add("CashPlugInFrm", this.Handle);
            }
        }

        /// <summary>
        /// WM_NEWORDER carries a result code in WParam: 0 adds a pay record (success), 1 updates
        /// with true, and 2 updates with false (cancel from the UI). A zero LParam means the order
        /// is read from payChannelControl. A non-zero LParam points to an ANSI order-id string that
        /// is resolved through the water service.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case PayChannelControl.WM_NEWORDER://新消息来了
                    if (m.LParam == IntPtr.Zero)
                    {
                        // Result held by the pay channel control itself, used when no order id was
                        // sent with the message.
                        var orderItem = payChannelControl.GetResult();
                        
                        switch (m.WParam.ToInt32())
                        {
                            case 0:
                                AddPayRecord(orderItem);//支付成功，显示支付记录
                                break;
                            case 1:
                                UpdatePayRecord(true, orderItem, 0);
                                break;
                            case 2://UI上点击的取消支付
                                UpdatePayRecord(false, orderItem, 0);
                                break;
                        }
                    }
                    else
                    {
                        //wparam 就是消息的内容（不是用来传送消息的　MESSAGEmessage，里面还包含了其他数据）
                        //LParam 就是用来传送大块数据的（例如结构,所以要大块数据处理  请用内存映像（以后再说了）
                        string orderString = Marshal.PtrToStringAnsi(m.LParam);
                        // The lookup may return null, so cases 0 and 2 add or update only when an
                        // order was found.
                        var orderItem = _cashWaterService.GetOrderItemByOrderId(orderString);

                        switch (m.WParam.ToInt32())
                        {
                            case 0:
                                if (orderItem != null)//支付成功，显示支付记录
                                {
                                    AddPayRecord(orderItem);
                                }
                                break;
                            case 1:
                                UpdatePayRecord(true, orderItem, 0);
                                break;
                            case 2:
                                if (orderItem != null)
                                {
                                    UpdatePayRecord(false, orderItem, 0);
                                }
                                break;
                        }
                    }
                    // Handled messages return here, so WM_NEWORDER never reaches default
                    // processing. WParam values other than 0, 1 and 2 are swallowed without
                    // effect.
                    return;
                default:
                    break;
            }

            // Every other message keeps the standard form behaviour.
            base.WndProc(ref m);
        }

        /// <summary>
        /// Publishes the trimmed amount plus a trailing 0 through the global temporary object, then
        /// signals the customer display with code 1. Example: label text " 12.5 " becomes "12.5,0".
        /// </summary>
        private void lblMoney_TextChanged( object sender, EventArgs e)
        {
            GlobalCacheService.Instance.TemporaryObject = string.Format("{0},{1}", lblMoney.Text.Trim(), 0);
            _cashService.NotifyCustomerFormAction(_appContext.MainHandle, 1 );//通知客显屏
        }
        private ICashService _cashService;
        private IOtherService _otherService;
        private IUserService _userService;
        private string _orderId = string.Empty;
        private string _payMent = string.Empty;
        private int? _payStatus = null;
        /// <summary>
        /// Paging state that starts on page 1 with 13 rows per page.
        /// </summary>
        private MelreRo.FenneVex.Domain.Model.Page page = new Domain.Model.Page() { CurrentPage = 1, PageSize = 13 };
        //账号交易列表分页信息
        private MelreRo.FenneVex.Domain.Model.Page amountPage = new Domain.Model.Page() { CurrentPage = 1, PageSize = 14 };
        /// <summary>
        /// Holds order filter values for the water list.
        /// </summary>
        private WaterOrderInfo waterOrderInfo = new WaterOrderInfo();

        /// <summary>
        /// Created in InitData. The sign-out handler enqueues "P4" after the settlement dialog
        /// closes.
        /// </summary>
        private ConcurrentQueue<string> _menuActQueue;

        /// <summary>
        /// Filled from the local machine in InitData.
        /// </summary>
        private string _macAddress = string.Empty;
        private ICashWaterService _cashWaterService;
        private IAppContext _appContext;
        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitData()
        {
            // The mask is set first, before any slow service or database work below, so
            // permissions are in place while loading.
            SetPersionMasker(false);//默认。以防加载时数据库等慢时，窗体没有及时验证权限
            // These two services are built here rather than injected, each on its own repository
            // chain.
            _otherService = new OtherService(new OtherRespository(new CommonResultRepository()));
            _userService = new UserService(new UserRepository(new CommonResultRepository()));
            // A single print service is shared with payChannelControl, which also receives the
            // water service.
            printService = new Common.Printer.PrintService(_cashWaterService);
            payChannelControl.Init(_cashWaterService, printService);
            _macAddress = ComputerUtil.Instance.GetMacAddress();
            // The queue is created before CheckMenuActionNum runs.
            _menuActQueue = new System.Collections.Concurrent.ConcurrentQueue<string>();
            CheckMenuActionNum();
            // Built-in scrolling is turned off. The timer below shows or hides the vertical bar
            // through the Win32 call instead.
            lvWaterPreview.Scrollable = false;
            // Polls on the UI thread, at the default 100 ms WinForms timer interval. With more
            // than 3 rows it shows the bar and stops for good. Otherwise it hides the bar and
            // keeps polling. Example: once a 4th row appears the bar shows, and a later drop to 2
            // rows leaves it shown because polling has ended.
            System.Windows.Forms.Timer scrollTime = new System.Windows.Forms.Timer();
            scrollTime.Tick += new EventHandler((object sender, System.EventArgs e) =>
            {
                if (lvWaterPreview.Items.Count > 3)
                {
                    ShowScrollBar((int)lvWaterPreview.Handle, SB_VERT, 1);
                    scrollTime.Stop();
                }
                else
                {
                    // Skipped until the window handle exists, because Invoke needs one.
                    if (this.IsHandleCreated)
                    {
                        this.Invoke(new Action(() =>
                        {
                            ShowScrollBar((int)lvWaterPreview.Handle, SB_VERT, 0);
                        }));
                        scrollTime.Start();
                    }
                }
            });
            scrollTime.Start();
        }

        /// <summary>
        /// Maps a key code to the routine that restyles its label for a given action. Digit labels
        /// are stored under their index 0–9. Enter, Escape and Decimal are stored under their Keys
        /// values, and -1 is a no-op entry.
        /// </summary>
        private Dictionary<int, KeyboardStyleAction> _keyboardDic;
        //预存键盘状态字典

        private Dictionary<string, Action> _payProcessActionDic;
        //支付流程字典

        /// <summary>
        /// 初始化样式
        /// </summary>
        private void InitStyle()
        {
            // Double-buffered custom painting, so resizes repaint without flicker.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            // The calculator picture's Tag must be a format string with a {0} slot; "normal" fills
            // it to pick the idle image.
            pbCalc.Image = ImagesContainer.GetImage(string.Format(pbCalc.Tag.ToString(), "normal"));
            plKeyborderContainer.BackgroundImage = ImagesContainer.GetImage(@"keyborder_bg.jpg");
            lblRefreshData.Image = ImagesContainer.GetImage(@"icon_refresh.png");
            lblWaterTitlePayment.Image = ImagesContainer.GetImage(@"dropdown_arrow.png");
            lblRingSetting.Image = ImagesContainer.GetImage(@"icon_ring.png");
            InitCashFormStatus();
            InitWaterListStatus();

        }

        /// <summary>
        /// Current payment step as an int of PaymentProcessStatusEnum. It starts at BeginOrder, and
        /// CancelPay steps it back by the count returned from payChannelControl.Esc().
        /// </summary>
        private int _setup;//收银标记
        /// <summary>
        /// While false, a KeyDown of Down and a KeyUp of Up are marked SuppressKeyPress after
        /// routing.
        /// </summary>
        private bool _isKeyboardLockForOtherForm;
        /// <summary>
        /// 初始化收银列表
        /// </summary>
        private void InitCashFormStatus()
        {
            // Resets the amount and returns the payment flow to its first step.
            lblMoney.Text = "0";
            _setup = (int)PaymentProcessStatusEnum.BeginOrder;
            // A 1×25 image list sets the ListView row height to 25 pixels. The same trick is used
            // on the water and account lists below.
            lvWaterPreview.SmallImageList = new System.Windows.Forms.ImageList()
            {
                ImageSize = new Size(1, 25)
            };
            KeyboardStatus(true, 0);
            Focus();
        }
        /// <summary>
        /// 初始化流水列表
        /// </summary>
        private void InitWaterListStatus()
        {
            lvWaterList.SmallImageList = new System.Windows.Forms.ImageList()
            {
                ImageSize = new Size(1, 25)
            };
            lvAccountList.SmallImageList = new System.Windows.Forms.ImageList()
            {
                ImageSize = new Size(1, 25)
            };

        }
        /// <summary>
        /// 绑定事件
        /// </summary>
        private void InitEvent()
        {
            // Every label click and form key event ends in KeyboardActionImplementation. Clicks
            // use action 2 and physical keys use the KeyDown or KeyUp action value.
            _keyboardDic = new Dictionary<int, KeyboardStyleAction>();
            _keyboardDic[-1] = new KeyboardStyleAction(delegate(int action) { });
            Label[] numberControls = new Label[] { lblK0, lblK1, lblK2, lblK3, lblK4, lblK5, lblK6, lblK7, lblK8, lblK9 };
            for (int i = 0; i < numberControls.Length; i++)
            {
                // A per-iteration copy is captured. Without it, every closure would read the final
                // loop value 10 and index past numberControls.
                int index = i;//获取按键右边的数值
                Label label = numberControls[index];
                label.Click += new EventHandler((object sender, EventArgs e) =>
                {
                    // The label's Tag is converted to an int and sent as the key code.
                    KeyboardActionImplementation(Convert.ToInt32(((Control)sender).Tag), 2);
                });
                _keyboardDic[i] = new KeyboardStyleAction(delegate(int action)
                {
                    KeyboardStyleImplementation(numberControls[index], action);
                });
            }

            lblEnter.Click += new EventHandler((object sender, EventArgs e) =>
            {
                KeyboardActionImplementation(Convert.ToInt32(((Control)sender).Tag), 2);
            });

            _keyboardDic[(int)Keys.Enter] = new KeyboardStyleAction(delegate(int action)
            {
                KeyboardStyleImplementation(lblEnter, action);
            });

            lblReset.Click += new EventHandler((object sender, EventArgs e) =>
            {
                KeyboardActionImplementation(Convert.ToInt32(((Control)sender).Tag), 2);
            });

            _keyboardDic[(int)Keys.Escape] = new KeyboardStyleAction(delegate(int action)
            {
                KeyboardStyleImplementation(lblReset, action);
            });

            lblKDot.Click += new EventHandler((object sender, EventArgs e) =>
            {
                KeyboardActionImplementation(Convert.ToInt32(((Control)sender).Tag), 2);
            });

            _keyboardDic[(int)Keys.Decimal] = new KeyboardStyleAction(delegate(int action)
            {
                KeyboardStyleImplementation(lblKDot, action);
            });

            // Up, Down and 888 are registered with no visual style. This lets their lookups
            // succeed without changing any label.
            _keyboardDic[(int)Keys.Up] = new KeyboardStyleAction(delegate(int action) { });
            _keyboardDic[(int)Keys.Down] = new KeyboardStyleAction(delegate(int action) { });
            _keyboardDic[888] = new KeyboardStyleAction(delegate(int action) { });

            lblK00.Click += new EventHandler((object sender, System.EventArgs e) =>
            {
                // The "00" key sends the keypad 0 twice, which enters two zeros.
                KeyboardActionImplementation((int)Keys.NumPad0, 2);
                KeyboardActionImplementation((int)Keys.NumPad0, 2);
            });

            // Physical keys are routed with the KeyDown action value.
            this.KeyDown += new KeyEventHandler((object sender, KeyEventArgs e) =>
            {
                KeyboardActionImplementation(e.KeyValue, (int)ServiceInterface.Cash.Keyboard.Action.KeyDown);
                if (!_isKeyboardLockForOtherForm && e.KeyValue == (int)Keys.Down)
                {
                    e.SuppressKeyPress = true;
                }
            });

            // Key release is routed with the KeyUp action value.
            this.KeyUp += new KeyEventHandler((object sender, KeyEventArgs e) =>
            {
                KeyboardActionImplementation(e.KeyValue, (int)ServiceInterface.Cash.Keyboard.Action.KeyUp);
                if (!_isKeyboardLockForOtherForm && e.KeyValue == (int)Keys.Up)
                {
                    e.SuppressKeyPress = true;
                }
            });

            _payProcessActionDic = new Dictionary<string, Action>();

            // Does nothing while the reset key is disabled. At BeginOrder it clears the amount.
            // Otherwise it asks the pay channel how many steps to undo and subtracts them.
            // Example: two steps past BeginOrder with Esc() returning 2 lands on BeginOrder, and
            // the recursive call then clears the amount.
            _payProcessActionDic["CancelPay"] = new Action(() =>
            {

                if (!lblReset.Enabled) return;

                if (_setup == (int)PaymentProcessStatusEnum.BeginOrder)
                {
                    lblMoney.Text = "0";
                    KeyboardStatus(true, 0);
                    Focus();
                }
                else
                {
                    int tag = payChannelControl.Esc();
                    _setup -= tag;
                    if (_setup == (int)PaymentProcessStatusEnum.BeginOrder)
                    {
                        _payProcessActionDic["CancelPay"]();
                    }
                }
            });
            _payProcessActionDic["Pay"] = new Action(Pay);

            // Opens the Windows calculator as a separate process.
            pbCalc.Click += new EventHandler((object sender, System.EventArgs e) =>
            {
                ProcessStartInfo startInfo = new ProcessStartInfo
                {
                    FileName = @"calc.exe"
                }; // calc.exe 为window计算器exe文件名

                Process.Start(startInfo);
            });

            // All four menu labels share one handler.
            lblCash.Click += NavigateMenu;
            lblWater.Click += NavigateMenu;
            lblAccount.Click += NavigateMenu;
            lblSummary.Click += NavigateMenu;

            // Both lists share the same right-click and double-click handlers.
            lvWaterPreview.MouseClick += RightContextMenu;
            lvWaterPreview.DoubleClick += DoubleClickContextMenu;
            lvWaterList.MouseClick += RightContextMenu;
            lvWaterList.DoubleClick += DoubleClickContextMenu;

            tsmiDetail.Click += new EventHandler((object sender, System.EventArgs e) =>
            {
                DetailClick(sender, e);
            });
            tsmiPrintShop.Click += new EventHandler((object sender, System.EventArgs e) =>
            {
                PrintClick(sender, e);
            });
            tsmiPrintCustom.Click += new EventHandler((object sender, System.EventArgs e) =>
            {
                PrintClick(sender, e);
            });
            tsmiUpdateStatus.Click += new EventHandler((object sender, System.EventArgs e) =>
            {
                UpdateStatusClick(sender, e);
            });
            // Staff who are not managers and have a non-empty rule list are blocked unless rule
            // key 4 is nonzero. Managers, and a null or empty rule list, skip the check.
            tsmiCancel.Click += new EventHandler((object sender, System.EventArgs e) =>
            {
                if (GlobalCacheService.Instance.Session.Job != (int)JobTypeEnum.Manage)
                    {
                        var lstPower = GlobalCacheService.Instance.Session.Rule_list;//权限判断
                        if (lstPower != null && lstPower.Count>0)
                        {
                            var powerVal = lstPower.First(t => t.Key == 4).Value;
                            if (powerVal == 0)
                            {
                                LFMessageBox.Show("提示：您还未拥有该权限功能，请联系客服！", "提示");
                                return;
                            }
                        }
                    }
                    CancelClick(sender, e);
            });
            tsmiRefund.Click += new EventHandler((object sender, System.EventArgs e) =>
            {
                RefundClick(sender, e);
            });

            // The four navigation labels share one handler, as do the five page-number labels.
            lblPre.Click += new EventHandler(lblPageNumClick);
            lblNext.Click += new EventHandler(lblPageNumClick);
            lblFirst.Click += new EventHandler(lblPageNumClick);
            lblLast.Click += new EventHandler(lblPageNumClick);
            lblNum1.Click += new EventHandler(lblNumClick);
            lblNum2.Click += new EventHandler(lblNumClick);
            lblNum3.Click += new EventHandler(lblNumClick);
            lblNum4.Click += new EventHandler(lblNumClick);
            lblNum5.Click += new EventHandler(lblNumClick);

            lblSignOut.Click += new EventHandler((object sender, System.EventArgs e) =>
            {
                // Same gate as cancel, but on rule key 5.
                if (GlobalCacheService.Instance.Session.Job != (int)JobTypeEnum.Manage)
                    {
                        var lstPower = GlobalCacheService.Instance.Session.Rule_list;//权限判断
                        if (lstPower != null && lstPower.Count>0)
                        {
                            var powerVal = lstPower.First(t => t.Key == 5).Value;
                            if (powerVal == 0)
                            {
                                LFMessageBox.Show("提示：您还未拥有该权限功能！", "提示");
                                return;
                            }
                        }
                    }

                // The settlement time is turned from Unix time into a date string for the modal,
                // topmost settlement dialog. After it closes, the account list is reloaded and
                // "P4" is queued.
                string date = UnixTimeUtil.UnixTimeToDateTime(_cashWaterService.GetSettlementTime());
                AccountFrm settlementFrm = new AccountFrm(date, _cashWaterService,_cashService) { TopMost = true };
                settlementFrm.ShowDialog();
                SearchAmountList();
                _menuActQueue.Enqueue("P4");
            });

            //移动到标签上，改变文字颜色
            lblSignOut.MouseEnter += ControlCommStyle.ControlMouseEnter;
            //移开，改变文字颜色
            lblSignOut.MouseLeave += ControlCommStyle.ControlMouseLeave;
            //鼠标按下，改变文字颜色 
            lblSignOut.MouseDown += ControlCommStyle.ControlMouseDown;
            //鼠标松开，改变文字颜色
            lblSignOut.MouseUp += ControlCommStyle.ControlMouseUp;

            lvAccountList.MouseClick += new System.Windows.Forms.MouseEventHandler(lvAccountList_MouseClick);
            tmsPrint.Click += new System.EventHandler(tmsPrint_Click);

            // The page control calls back into GetAmountList when it needs rows.
            AccountPage.InitEvent(new CashUCPage.GetDataList(GetAmountList));
            dtpTime.ValueChanged += new System.EventHandler(dtpTime_ValueChanged);
            dtpStateTime.ValueChanged += new EventHandler(dtpStateTime_ValueChanged);
            dtpEndTime.ValueChanged += new EventHandler(dtpEndTime_ValueChanged);
            //设置声音按钮
            lblRingSetting.Click += new EventHandler(lblRingSetting_Click);
            //查询按钮
            lblSearch.MouseEnter += ControlCommStyle.ControlMouseEnter;
            lblSearch.MouseLeave += ControlCommStyle.ControlMouseLeave;
            lblSearch.MouseDown += ControlCommStyle.ControlMouseDown;
            lblSearch.MouseUp += ControlCommStyle.ControlMouseUp;
        }
        /// <summary>
        /// The ring settings dialog is shown modally, owned by this form.
        /// </summary>
        private void lblRingSetting_Click(object sender, EventArgs e)
        {
            SettingRing frmSetting = new Controls.SettingRing();
            frmSetting.ShowDialog(this);
        }
    }
}
