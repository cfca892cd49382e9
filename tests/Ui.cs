using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// One UI thread with a running message loop, as the program has; tests hand it their work.
    /// </summary>
    public static class Ui
    {
        private static readonly Form host = Start();

        private static Form Start()
        {
            Form form = null;
            ManualResetEvent ready = new ManualResetEvent(false);
            Thread thread = new Thread(() =>
            {
                form = new Form();
                IntPtr handle = form.Handle;
                ready.Set();
                Application.Run();
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.WaitOne();
            // At the end of the run the test domain is unloaded by aborting its threads. Under Mono,
            // an abort caught in this message loop would go to Application.Exit, whose closing of the
            // main window ends the process from inside the unload, which then never finishes.
            AppDomain.CurrentDomain.DomainUnload += (sender, e) =>
                form.Invoke(new Action(() => Application.ThreadException += (o, a) => { }));
            return form;
        }

        public static T Run<T>(Func<T> work) => (T)host.Invoke(work);

        public static void Run(Action work) => host.Invoke(work);

        public static void Post(Action work) => host.BeginInvoke(work);

        /// <summary>
        /// Polls the condition on the UI thread until it holds or the time is up.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, int seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (DateTime.Now < end)
            {
                if (Run(condition))
                {
                    return true;
                }
                Thread.Sleep(100);
            }
            return false;
        }

        public static T Get<T>(object target, string name) =>
            (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);

        public static object Call(object target, string name, params object[] args) =>
            target.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
    }
}
