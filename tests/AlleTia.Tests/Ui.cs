using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AlleTia.Tests
{
    /// <summary>
    /// Runs dialog code on one UI thread with its message loop (the tests run under Xvfb). Mono
    /// shows a MessageBox as a modal form that waits for a click: each one the code opens is
    /// recorded (its text) and answered with <see cref="Answer"/>; an exception a form's event
    /// throws goes to Application.ThreadException (Mono logs it and the form stays up): recorded in
    /// <see cref="Errors"/>.
    /// </summary>
    public static class Ui
    {
        public static readonly List<string> Messages = new List<string>();
        public static readonly List<Exception> Errors = new List<Exception>();
        public static DialogResult Answer;

        /// <summary>Mono's WindowsFormsSynchronizationContext posts to the first thread that made
        /// one, so every dialog of the run lives on this one thread.</summary>
        private static readonly Lazy<SynchronizationContext> UiThread = new Lazy<SynchronizationContext>(() =>
        {
            SynchronizationContext context = null;
            var ready = new ManualResetEventSlim();
            var thread = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(context = new WindowsFormsSynchronizationContext());
                Application.ThreadException += (s, e) => Errors.Add(e.Exception);
                var timer = new System.Windows.Forms.Timer { Interval = 50, Enabled = true };
                timer.Tick += (s, e) => AnswerMessageBoxes();
                ready.Set();
                Application.Run();
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.Wait();
            return context;
        });

        public static void Run(Func<Task> body)
        {
            Messages.Clear();
            Errors.Clear();
            Answer = DialogResult.OK;
            var done = new TaskCompletionSource<bool>();
            UiThread.Value.Post(async _ =>
            {
                try { await body(); done.SetResult(true); }
                catch (Exception ex) { done.SetException(ex); }
                finally { foreach (var form in Application.OpenForms.Cast<Form>().ToList()) form.Dispose(); }
            }, null);
            if (Task.WhenAny(done.Task, Task.Delay(TimeSpan.FromSeconds(90))).Result != done.Task) throw new TimeoutException("dialog still open");
            done.Task.GetAwaiter().GetResult();
        }

        /// <summary>Lets the message loop run until the condition holds (at most 30 s).</summary>
        public static async Task Until(Func<bool> condition)
        {
            for (int i = 0; i < 600 && !condition(); i++) await Task.Delay(50);
            if (!condition()) throw new TimeoutException();
        }

        public static T Find<T>(this Control form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        private static void AnswerMessageBoxes()
        {
            foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
            {
                Messages.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                box.DialogResult = Answer;
            }
        }
    }
}
