/*
 * This harness runs every test on one background STA thread that takes work from a queue. Run
 * posts the test and blocks until it ends, then rethrows any failure on the test's own thread.
 * Before each test it resets the global cache, the ticket folder, the recorded messages and the
 * dialog answers, and starts a 30 ms timer that answers visible dialogs. It then creates a new
 * store and cashier form, shows the form and waits until the form has registered in
 * WindFrmIntPtrs. All of this shares static state, so parallel test runs are switched off.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using MelreRo.FenneVex.Application;
using MelreRo.FenneVex.Common;
using MelreRo.FenneVex.Domain.Model;
using MelreRo.FenneVex.Plugin.Cash;
using MelreRo.FenneVex.Plugin.Cash.Controls;
using MelreRo.FenneVex.PluginApi;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CashPlugIn.Tests
{
    /// <summary>
    /// Runs each test on one UI thread against the cashier form as the start program creates it,
    /// and answers its dialogs as a cashier would.
    /// </summary>
    static class Ui
    {
        /// <summary>
        /// Every form, timer and control of every test is created and used on the one thread that
        /// drains this queue.
        /// </summary>
        static readonly BlockingCollection<Action> Work = new BlockingCollection<Action>();
        static readonly Dictionary<Type, Action<Form>> Answers = new Dictionary<Type, Action<Form>>();
        /// <summary>
        /// Each dialog instance is answered once, although the timer sees it on every tick while it
        /// stays open.
        /// </summary>
        static readonly HashSet<Form> Answered = new HashSet<Form>();
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        public static CashWaterService Store;
        public static string Tickets;
        public static readonly List<string> Messages = new List<string>();

        static Ui()
        {
            // WinForms needs an STA thread. IsBackground keeps the thread from holding the process
            // open after the tests end.
            var thread = new Thread(() => { foreach (var work in Work.GetConsumingEnumerable()) work(); }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public static UserPowerInfo Rule(int key, int value)
        {
            return new UserPowerInfo { Key = key, Value = value };
        }

        /// <summary>
        /// The defaults, job 2 and no rules, give the staff member every view and action the tests
        /// use.
        /// </summary>
        public static void Run(Action<CashPlugInFrm> test, int job = 2, params UserPowerInfo[] rules)
        {
            Exception error = null;
            var done = new ManualResetEventSlim();
            Work.Add(() =>
            {
                var cache = GlobalCacheService.Instance;
                cache.Session = new SessionInfo { Job = job, Rule_list = rules.ToList() };
                // All four channels are switched on, and a single Alipay coupon has a minimum
                // spend of 50.
                cache.ShopConfig = new ShopConfig { DeviceName = "test", Ali_C = 1, WX_C = 1, BD_C = 1, Best_C = 1, AliCoupons = { new AliCouponInfo { Name = "满50减5", MinConsume = 50, Amount = 5 } } };
                cache.ProgramConfig = new ProgramConfig { Key = "key", SecretKey = "secret" };
                cache.WindFrmIntPtrs.Clear();
                // Each run writes tickets to a new temporary folder, so TicketTexts sees only this
                // test's slips. The printer reads the variable on every print.
                Tickets = Path.Combine(Path.GetTempPath(), "tickets-" + Guid.NewGuid().ToString("N"));
                Environment.SetEnvironmentVariable("CASH_TICKET_DIR", Tickets);
                Messages.Clear();
                Answers.Clear();
                // Every message box is recorded and closed with OK, so tests can assert on
                // Messages instead of clicking.
                Answer<LFMessageBox>(box => { Messages.Add(Find<Label>(box, "lblMessage").Text); box.DialogResult = DialogResult.OK; });
                var timer = new System.Windows.Forms.Timer { Interval = 30 };
                timer.Tick += (sender, e) => AnswerDialogs();
                timer.Start();
                // PayManager is a singleton. A test that raises the delay would otherwise affect
                // the tests after it.
                MelreRo.FenneVex.Module.MobilePay.PayManager.Instance.CurrentMobilePay.ConfirmDelay = 300;
                Store = new CashWaterService();
                var form = new CashPlugInFrm(new HostAppContext(), new CashService(), Store);
                try
                {
                    form.Show();
                    // The test starts only once the form has added itself to the cache's handle
                    // table.
                    Pump(() => cache.WindFrmIntPtrs.ContainsKey("CashPlugInFrm"));
                    test(form);
                }
                catch (Exception e)
                {
                    // A failure is kept here and rethrown with its stack on the calling thread
                    // once done is set.
                    error = e;
                }
                finally
                {
                    timer.Dispose();
                    form.Dispose();
                    done.Set();
                }
            });
            done.Wait();
            if (error != null)
            {
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        /// <summary>What to do with a dialog of type T when it shows.</summary>
        public static void Answer<T>(Action<T> answer) where T : Form
        {
            // There is one handler per dialog type; a later call for the same type replaces the
            // earlier one.
            Answers[typeof(T)] = form => answer((T)form);
        }

        static void AnswerDialogs()
        {
            // The list is copied first, because answering a dialog can open or close forms.
            foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().ToList())
            {
                Action<Form> answer;
                if (form.Visible && Answers.TryGetValue(form.GetType(), out answer) && Answered.Add(form))
                {
                    // Answered from the message loop, so that dialogs it opens are answered too.
                    form.BeginInvoke(new Action(() => answer(form)));
                }
            }
        }

        /// <summary>
        /// DoEvents runs the form's timers, events and BeginInvoke calls on this same thread. On
        /// timeout the assertion fails and lists the messages recorded so far.
        /// </summary>
        public static void Pump(Func<bool> until, int milliseconds = 8000)
        {
            var end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!until())
            {
                Assert.True(DateTime.Now < end, "timed out; messages: " + string.Join(" | ", Messages));
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public static void Wait(int milliseconds)
        {
            var end = DateTime.Now.AddMilliseconds(milliseconds);
            // Waiting by pumping keeps timers and callbacks running. The extra second keeps the
            // pump's own timeout from firing first.
            Pump(() => DateTime.Now >= end, milliseconds + 1000);
        }

        public static T Get<T>(object owner, string name)
        {
            // The control is read from the form's field of that name. An unknown name makes
            // GetField return null, and the call fails with a NullReferenceException.
            return (T)owner.GetType().GetField(name, Any).GetValue(owner);
        }

        public static object Call(object owner, string name, params object[] args)
        {
            // This reaches private methods, such as the form's key handlers and request signing,
            // by name.
            return owner.GetType().GetMethod(name, Any).Invoke(owner, args);
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            // The whole control tree is searched. If no control has the name, indexing [0] throws.
            return (T)parent.Controls.Find(name, true)[0];
        }

        public static void Click(Control control)
        {
            // Calling the protected OnClick raises the Click handlers without a mouse.
            typeof(Control).GetMethod("OnClick", Any).Invoke(control, new object[] { EventArgs.Empty });
        }

        public static void Click(CashPlugInFrm form, params string[] labels)
        {
            foreach (var name in labels)
            {
                Click(Get<Control>(form, name));
            }
        }

        /// <summary>A key typed on the keyboard: down, then up.</summary>
        public static void Key(CashPlugInFrm form, Keys key)
        {
            // The form's key handlers are called directly, so no control needs the focus.
            Call(form, "OnKeyDown", new KeyEventArgs(key));
            Call(form, "OnKeyUp", new KeyEventArgs(key));
        }

        public static string Cell(CashPlugInFrm form, string list, int row, int column)
        {
            return Get<ListView>(form, list).Items[row].SubItems[column].Text;
        }

        /// <summary>Takes a payment on the cash view: amount, Enter, Down as often as asked, Enter.</summary>
        public static void Pay(CashPlugInFrm form, string amount, int downs)
        {
            // Worked example: Pay(form, "12.5", 4) clicks K1, K2, KDot and K5, then Enter, four
            // Downs and Enter. It then waits until the success count changes, so a refused payment
            // ends in a timeout.
            var count = Get<Label>(form, "lblSuccessCount");
            string before = count.Text;
            Click(form, "lblReset");
            foreach (char c in amount)
            {
                Click(form, c == '.' ? "lblKDot" : "lblK" + c);
            }
            Click(form, "lblEnter");
            for (int i = 0; i < downs; i++)
            {
                Key(form, Keys.Down);
            }
            Click(form, "lblEnter");
            Pump(() => count.Text != before);
            Click(form, "lblReset");
        }

        /// <summary>
        /// The order goes only into the store, with AddTime set ago seconds back and the amount
        /// received equal to the amount.
        /// </summary>
        public static OrderItem Order(string id, string payment, float money, int payStatus = 1, int isRefund = 0, int ago = 60)
        {
            var order = new OrderItem
            {
                OrderId = id, Payment = payment, PayMoney = money, TotalMoney = money, Pri_Paymoney = money,
                PayStatus = payStatus, Is_Refund = isRefund, AddTime = UnixTimeUtil.GetUnixTime(DateTime.Now) - ago, Buyer_Account = "138****0000"
            };
            Store.AddOrderWaterItem(order);
            return order;
        }

        public static string[] TicketTexts()
        {
            // Files are sorted by name, and names start with the print time and a counter, so the
            // texts come back in print order. A folder that was never created gives an empty
            // array.
            return Directory.Exists(Tickets) ? Directory.GetFiles(Tickets).OrderBy(f => f).Select(File.ReadAllText).ToArray() : new string[0];
        }
    }
}
