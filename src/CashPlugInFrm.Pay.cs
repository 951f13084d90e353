/*
 * Drives the cash form's payment through stages kept in _setup. The first call hands the displayed
 * amount to the payment channel control and advances the stage. A later call checks any selected
 * Alipay coupon, confirms the channel and then runs the registered "Pay" action. At the paying
 * stage, the call deactivates the channel control.
 */
using MelreRo.FenneVex.Domain.Enum;
using MelreRo.FenneVex.Domain.Model;
using MelreRo.FenneVex.Infrastructure;
using MelreRo.FenneVex.PluginApi;
using MelreRo.FenneVex.Resources;
using System;
using System.Drawing.Drawing2D;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace MelreRo.FenneVex.Plugin.Cash
{
    public partial class CashPlugInFrm : BaseForm
    {
        private void Pay()
        {
            //判断充值金额的输入框，是否可用
            if (!lblEnter.Enabled)
                return;

            if (this._setup == (int)PaymentProcessStatusEnum.BeginOrder)
                this.KeyboardStatus(false);

            switch (_setup)
            {
                case (int)PaymentProcessStatusEnum.BeginOrder:
                    payChannelControl.Active(lblMoney.Text);
                    // Advancing the stage makes the next call take the confirm branch.
                    ++_setup;
                    break;
                case 1:
                    bool canPay = true;
                    AliCouponInfo aliCouponInfo = payChannelControl.GetSelectedAliCouponInfo();
                    if (aliCouponInfo != null)
                    {
                        decimal money = 0;
                        // When the text fails to parse, && skips the check; for example, a coupon
                        // minimum of 50 against an amount of 30 blocks payment.
                        if (decimal.TryParse(lblMoney.Text, out money) && aliCouponInfo.MinConsume > money)
                        {
                            Plugin.Cash.Controls.LFMessageBox.Show("付款金额小于单品优惠最低消费金额");
                            canPay = false;
                        }
                    }
                    if (canPay)
                    {
                        int num = payChannelControl.Enter();
                        // If Enter returns 0, the stage stays at 1, so the "Pay" action is not
                        // run.
                        if (this._setup == 1)
                            this._setup = this._setup + num;
                        if (_setup > 1)
                        {
                            _payProcessActionDic["Pay"]();
                        }
                    }
                    break;
                case (int)PaymentProcessStatusEnum.Paying:
                    payChannelControl.UnActive();
                    break;
            }
        }

        #region 事件
        private static void ObserveException(Task t)
        {
            // Reading Exception marks a faulted task's error as observed.
            Exception ex = t.Exception;
        }

        #endregion
    }
}
