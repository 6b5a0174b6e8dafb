/*
 * Shows EDICConfigMan on given data and drives it as a user would, pumping messages with
 * Application.DoEvents instead of running a message loop. A 50 ms WinForms timer keeps firing
 * inside modal dialog loops. On each tick it hands the newest visible modal dialog the next queued
 * answer and records the dialog's title in Dialogs. Answers must be queued before the click that
 * opens the dialog. Dispose stops the timer before closing the form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Calrito.EDIC.ConfigMan;
using Xunit;

namespace Calrito.EDIC.Tests
{
    /// <summary>The main window on the stand-in's data, worked as a user works it.</summary>
    class Window : IDisposable
    {
        public readonly EDICConfigMan Form;
        public readonly List<string> Dialogs = new List<string>();
        readonly Queue<Action<Form>> answers_ = new Queue<Action<Form>>();
        readonly System.Windows.Forms.Timer timer_ = new System.Windows.Forms.Timer { Interval = 50 };
        /// <summary>
        /// The dialog answered last, so a dialog that is still open while it closes does not use up
        /// a second answer.
        /// </summary>
        Form answered_;

        public Window(string data = Driver.Sample)
        {
            Driver.Write(data);
            // Lets continuations and worker events come back to this thread, where Pump runs them.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            timer_.Tick += AnswerDialog;
            timer_.Start();
            Form = new EDICConfigMan();
            Form.Show();
            Pump();
        }

        public T Get<T>(string name) where T : Control
        {
            // Searches nested controls too; throws if the name is missing or appears more than
            // once.
            return (T)Form.Controls.Find(name, true).Single();
        }

        public TreeView Tree { get { return Get<TreeView>("DeviceTree"); } }

        public string[] Devices { get { return Tree.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray(); } }

        public void Select(string text)
        {
            // Looks only at top-level nodes and their direct children; exactly one node may carry
            // the text.
            Tree.SelectedNode = Tree.Nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(n.Nodes.Cast<TreeNode>())).Single(n => n.Text == text);
            Pump();
        }

        public void Click(string button)
        {
            Get<Button>(button).PerformClick();
            Pump();
        }

        /// <summary>Answers the next modal dialogs, one action each, in turn.</summary>
        public void Answer(params Action<Form>[] answers)
        {
            foreach (var answer in answers)
                answers_.Enqueue(answer);
        }

        public static Action<Form> Press(DialogResult result)
        {
            // Setting DialogResult on a modal form closes it.
            return f => f.DialogResult = result;
        }

        /// <summary>Opens the configuration page of a device and waits for its parameters.</summary>
        public void Configure(string device)
        {
            Select(device);
            Click("ConfigureBtn");
            WaitForParameters();
        }

        public void WaitForParameters()
        {
            Pump(() => !Get<Label>("StatusLbl").Text.StartsWith("Reading"));
        }

        public void Pump(Func<bool> until = null)
        {
            // Always runs at least 3 rounds (about 60 ms), then goes on while until is false, up
            // to 200 rounds (about 4 s).
            for (int i = 0; i < 200 && (i < 3 || (until != null && !until())); i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            // Fails if the condition is still false after the last round.
            Assert.True(until == null || until(), "the window did not get there");
        }

        /// <summary>Raises a control's Click as a mouse click does.</summary>
        public void ClickOn(Control control)
        {
            // OnClick is protected, so it is called through reflection.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
            Pump();
        }

        void AnswerDialog(object sender, EventArgs e)
        {
            // LastOrDefault takes the most recently opened visible modal form.
            Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
            if (dialog == null || dialog == answered_ || answers_.Count == 0)
                return;
            answered_ = dialog;
            Dialogs.Add(dialog.Text);
            answers_.Dequeue()(dialog);
        }

        public void Dispose()
        {
            // The timer goes first so no answer fires while the form closes.
            timer_.Dispose();
            if (!Form.IsDisposed)
            {
                Form.Close();
                Form.Dispose();
            }
            // Handles the messages left over from closing the form.
            Pump();
        }
    }
}
