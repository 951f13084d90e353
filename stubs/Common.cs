// Stand-in for the host's common library: the session cache, colours, time, log, JSON and
// Windows-call helpers that the plug-in uses.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using MelreRo.FenneVex.Domain.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace MelreRo.FenneVex.Common
{
    public class SessionInfo
    {
        public int Job { get; set; }
        public List<UserPowerInfo> Rule_list { get; set; }
    }

    public class ProgramConfig
    {
        public string Key { get; set; }
        public string SecretKey { get; set; }
    }

    public class ShopConfig
    {
        public string DeviceName { get; set; }
        public int Ali_C { get; set; }
        public int WX_C { get; set; }
        public int BD_C { get; set; }
        public int Best_C { get; set; }
        /// <summary>The shop's Alipay coupons that the cashier may apply.</summary>
        public List<AliCouponInfo> AliCoupons { get; set; } = new List<AliCouponInfo>();
    }

    /// <summary>What the host keeps for the signed-in session.</summary>
    public class GlobalCacheService
    {
        public static GlobalCacheService Instance { get; } = new GlobalCacheService();

        public Dictionary<string, IntPtr> WindFrmIntPtrs { get; } = new Dictionary<string, IntPtr>();
        public object TemporaryObject { get; set; }
        public SessionInfo Session { get; set; } = new SessionInfo();
        public ProgramConfig ProgramConfig { get; set; } = new ProgramConfig();
        public ShopConfig ShopConfig { get; set; } = new ShopConfig();
        public string GuidValue { get; set; }

        /// <summary>The server's clock as Unix seconds.</summary>
        public long ServerTime
        {
            get { return UnixTimeUtil.GetUnixTime(DateTime.Now); }
        }
    }

    public class ColorService
    {
        public static ColorService Instance { get; } = new ColorService();

        public Color NormalColor { get; private set; } = Color.FromArgb(0, 150, 136);
        public Color ClickColor { get; private set; } = Color.FromArgb(0, 121, 107);

        public event EventHandler OnAppColorChanged;

        /// <summary>The host's theme change.</summary>
        public void ChangeColor(Color normal, Color click)
        {
            NormalColor = normal;
            ClickColor = click;
            OnAppColorChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public class ComputerUtil
    {
        public static ComputerUtil Instance { get; } = new ComputerUtil();

        public string GetMacAddress()
        {
            var nic = NetworkInterface.GetAllNetworkInterfaces()
                .FirstOrDefault(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.GetPhysicalAddress().GetAddressBytes().Length > 0);
            return nic == null ? string.Empty : string.Join("-", nic.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2")));
        }
    }

    public static class UnixTimeUtil
    {
        static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static string UnixTimeToDateTime(int unixTime)
        {
            return Epoch.AddSeconds(unixTime).ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss");
        }

        public static int GetUnixTime(DateTime time)
        {
            return (int)(time.ToUniversalTime() - Epoch).TotalSeconds;
        }
    }

    public static class LogUtil
    {
        static readonly object Sync = new object();

        public static void BehaviorLog(string message)
        {
            lock (Sync)
            {
                string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logs");
                Directory.CreateDirectory(dir);
                File.AppendAllText(Path.Combine(dir, "behavior.log"), string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}{2}", DateTime.Now, message, Environment.NewLine));
            }
        }
    }

    public static class JsonHelper
    {
        public static T Deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        /// <summary>Objects become ExpandoObjects and arrays List&lt;object&gt;.</summary>
        public static dynamic Deserialize(string json)
        {
            return string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject<ExpandoObject>(json, new ExpandoObjectConverter());
        }

        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value);
        }
    }

    public static class RegexUtil
    {
        public static bool IsNumber(string text)
        {
            return !string.IsNullOrEmpty(text) && Regex.IsMatch(text, @"^\d+(\.\d+)?$");
        }
    }

    /// <summary>
    /// Stand-in for user32's PostMessage, which Mono lacks: the message is queued to the window's
    /// UI thread and handed to its WndProc there.
    /// </summary>
    public static class WinApi
    {
        static readonly MethodInfo WndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);

        public static bool PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
        {
            // Only a window backed by a WinForms Control of this process can get the message here:
            // a handle with no such Control, or a disposed one, gives false, whereas user32's
            // PostMessage posts to any valid window handle, including those of other processes.
            Control target = Control.FromHandle(hWnd);
            if (target == null || target.IsDisposed)
            {
                return false;
            }
            // The message skips the thread's message loop and goes straight to WndProc, so message
            // filters added with Application.AddMessageFilter never see it, unlike a message that
            // user32's PostMessage puts in the queue.
            target.BeginInvoke(new Action(() => WndProc.Invoke(target, new object[] { Message.Create(hWnd, msg, wParam, lParam) })));
            return true;
        }
    }
}
