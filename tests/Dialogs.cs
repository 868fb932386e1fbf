using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace OutlookAddin2.Tests
{
    /// <summary>
    /// Answers the modal dialogs that an action opens, as a user would, from a timer on the test's
    /// thread. Under Mono a MessageBox and a file dialog are forms in Application.OpenForms too.
    /// </summary>
    public static class Dialogs
    {
        /// <summary>
        /// Runs open (for example a ribbon button's click) and runs each step, in order, on the
        /// topmost modal form of this thread once it is not the form the previous step ran on.
        /// Fails when a step failed, when a dialog appears that no step answers (it is closed, as is
        /// one left unanswered for 30 seconds), or when open returned before every step ran.
        /// </summary>
        public static void Answer(Action open, params Action<Form>[] steps)
        {
            int next = 0;
            Form last = null;
            var answered = new List<Form>();
            Exception failure = null;
            DateTime deadline = DateTime.Now.AddSeconds(30);
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal && !f.IsDisposed && !f.InvokeRequired);
                if (top == null || (top == last && failure == null && DateTime.Now < deadline)) return;
                if (top != last && failure == null && next < steps.Length)
                {
                    Action<Form> step = steps[next++];
                    last = top;
                    answered.Add(top);
                    deadline = DateTime.Now.AddSeconds(30);
                    // Run outside the tick, so that this timer also answers a dialog the step opens.
                    top.BeginInvoke((Action)(() =>
                    {
                        try { step(top); }
                        catch (Exception ex) { failure = failure ?? ex; }
                    }));
                    return;
                }
                failure = failure ?? new Exception((top == last ? "Unanswered" : "Unexpected") + " dialog '" + top.Text + "'");
                top.Close();
            };
            timer.Start();
            try { open(); }
            finally
            {
                timer.Dispose();
                // A modal form is not disposed when it closes; Mono's finalizer would then touch its
                // owner, which may be gone by then.
                foreach (Form form in answered) form.Dispose();
            }
            if (failure != null) throw new Exception("Dialogs: " + failure.Message, failure);
            if (next < steps.Length) throw new Exception("Only " + next + " of " + steps.Length + " dialogs appeared.");
        }

        /// <summary>Clicks the button with this caption, at any depth of the form.</summary>
        public static void Click(Form form, string caption)
        {
            Find<Button>(form).First(b => b.Text == caption).PerformClick();
        }

        /// <summary>The controls of type T in the form, at any depth.</summary>
        public static IEnumerable<T> Find<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T t) yield return t;
                foreach (T inner in Find<T>(c)) yield return inner;
            }
        }

        /// <summary>The message of a MessageBox (Mono draws it, so it is read from the form's field).</summary>
        public static string MessageText(Form messageBox)
        {
            return (string)messageBox.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(messageBox);
        }

        /// <summary>Answers an open or save file dialog with this path.</summary>
        public static void ChooseFile(Form fileDialog, string path)
        {
            Find<ComboBox>(fileDialog).First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
            Find<Button>(fileDialog).First(b => b.Text == "Save" || b.Text == "Open").PerformClick();
        }
    }
}
