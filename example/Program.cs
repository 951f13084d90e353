// The host's part of the start: the signed-in session, the shop settings and the stand-in
// services, handed to the cashier plug-in form.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MelreRo.FenneVex.Application;
using MelreRo.FenneVex.Common;
using MelreRo.FenneVex.Domain.Model;
using MelreRo.FenneVex.Module.MobilePay;
using MelreRo.FenneVex.Plugin.Cash;
using MelreRo.FenneVex.PluginApi;

namespace MelreRo.FenneVex.Host
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            var cache = GlobalCacheService.Instance;
            cache.Session = new SessionInfo { Job = 2, Rule_list = new List<UserPowerInfo>() };
            cache.ProgramConfig = new ProgramConfig { Key = "cash-terminal", SecretKey = Guid.NewGuid().ToString("N") };
            cache.GuidValue = Guid.NewGuid().ToString();
            cache.ShopConfig = new ShopConfig
            {
                DeviceName = Environment.MachineName,
                Ali_C = 1,
                WX_C = 1,
                BD_C = 1,
                Best_C = 1,
                AliCoupons = new List<AliCouponInfo> { new AliCouponInfo { Name = "满50减5", MinConsume = 50, Amount = 5 } }
            };
            // The buyer takes 20 s to confirm a mobile payment, time enough to cancel it.
            PayManager.Instance.CurrentMobilePay.ConfirmDelay = 20000;
            System.Windows.Forms.Application.EnableVisualStyles();
            var form = new CashPlugInFrm(new HostAppContext(), new CashService(), new CashWaterService());
            System.Windows.Forms.Application.Run(form);
        }
    }
}
