/*
 * Checks that each delegate method of the controller changes its control correctly, both when
 * called on the UI thread and from a worker thread, and that every change lands on the UI thread.
 * The fixture shows a form with one control of each kind and hooks their change events to Seen,
 * which records the thread that raised each change. OnWorker runs a call on a background thread
 * while the test thread pumps messages, and rethrows the worker's error. The second test checks
 * that a value the NumericUpDown refuses comes back as an error and leaves the old value.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using HalconMdI;
using ImageVariableClass;
using Xunit;

namespace Security.Tests
{
    // Job 20: each delegate member updates its control, on the UI thread and when called from a worker thread.
    public class FormDelegateTests : IDisposable
    {
        readonly Form form = new Form { Width = 400, Height = 300 };
        readonly Panel host = new Panel(), side = new Panel();
        readonly DataGridView grid = new DataGridView();
        readonly Button button = new Button();
        /// <summary>
        /// The limits let 7.5 and 12.5 through. 500 is above Maximum, and -1 is below the default
        /// Minimum of 0.
        /// </summary>
        readonly NumericUpDown number = new NumericUpDown { Maximum = 100, DecimalPlaces = 1 };
        readonly ListView listView = new ListView();
        readonly ListBox listBox = new ListBox();
        readonly Label label = new Label();
        readonly TextBox textBox = new TextBox();
        /// <summary>
        /// Ids of the threads that raised a change event. A single id at the end proves that every
        /// delegate marshalled its change.
        /// </summary>
        readonly HashSet<int> changedOn = new HashSet<int>();

        public FormDelegateTests()
        {
            // The grid needs four columns because each row is shown as index, Name, Test_Status
            // and Test_Time.
            for (int i = 0; i < 4; i++) grid.Columns.Add("c" + i, "c" + i);
            form.Controls.AddRange(new Control[] { host, side, grid, button, number, listView, listBox, label, textBox });
            foreach (Control c in form.Controls)
            {
                c.TextChanged += Seen; c.BackColorChanged += Seen; c.EnabledChanged += Seen;
                // ControlAdded uses ControlEventHandler, so a lambda adapts it to Seen.
                c.VisibleChanged += Seen; c.ControlAdded += (s, e) => Seen(s, e);
            }
            number.ValueChanged += Seen;
            // Showing the form and pumping messages creates the handles. Without them
            // InvokeRequired is false, and the check in OnWorker would fail.
            form.Show();
            Application.DoEvents();
        }

        /// <summary>
        /// The lock guards the set in case a delegate changes its control directly on the worker,
        /// so both threads could call in.
        /// </summary>
        void Seen(object s, EventArgs e) { lock (changedOn) changedOn.Add(Thread.CurrentThread.ManagedThreadId); }

        public void Dispose() => form.Dispose();

        // Runs the call on a worker thread while this (UI) thread pumps messages, so Control.Invoke can complete.
        static void OnWorker(Control control, Action call)
        {
            Exception error = null;
            bool invokeRequired = false;
            var worker = new Thread(() =>
            {
                // Read on the worker itself, where it must be true, so the call really crosses
                // threads.
                invokeRequired = control.InvokeRequired;
                // An exception left on a background thread would end the process, so it is
                // captured and rethrown on the test thread.
                try { call(); } catch (Exception e) { error = e; }
            }) { IsBackground = true };
            worker.Start();
            var clock = Stopwatch.StartNew();
            // Joining in 1 ms steps lets DoEvents process the marshalled call. A plain Join would
            // deadlock, because Control.Invoke waits for this thread to handle its message.
            while (!worker.Join(1))
            {
                Application.DoEvents();
                if (clock.ElapsedMilliseconds > 10000) throw new TimeoutException("worker call did not finish");
            }
            Assert.True(invokeRequired);
            if (error != null) throw error;
        }

        [Fact]
        public void Each_delegate_updates_its_control_from_the_ui_thread_and_from_a_worker()
        {
            var c = Station.New();
            foreach (bool worker in new[] { false, true })
            {
                // The first pass calls the delegates directly and the second calls them from a
                // worker.
                Action<Control, Action> run = (control, call) => { if (worker) OnWorker(control, call); else call(); };
                Frm_Mdi first = new Frm_Mdi(), second = new Frm_Mdi();
                run(host, () => c.delegate_Piner_Form_Control(host, first));
                Assert.Same(first, host.Controls.Cast<Control>().Single());
                Assert.True(first.Visible);
                run(host, () => c.delegate_Piner_Control(host, second));
                Assert.Same(second, host.Controls.Cast<Control>().Single());
                Assert.True(second.Visible);
                // Removes the form from the panel without disposing it.
                run(host, () => c.delegate_Piner_Form_Control_Hid(host, second));
                Assert.Empty(host.Controls);
                Assert.False(second.IsDisposed);

                // False is expected to hide the panel and send it to the back (last child index),
                // and true to show it and bring it to the front (index 0).
                run(side, () => c.delegate_Piner_Contro2(side, false));
                Assert.False(side.Visible);
                Assert.Equal(form.Controls.Count - 1, form.Controls.GetChildIndex(side));
                run(side, () => c.delegate_Piner_Contro2(side, true));
                Assert.True(side.Visible);
                Assert.Equal(0, form.Controls.GetChildIndex(side));

                var rows = new List<Motor_Pos>
                {
                    new Motor_Pos { Name = "X", Test_Status = "OK", Test_Time = "1s" },
                    new Motor_Pos { Name = "Y", Test_Status = "skipped", Test_Time = "2s" },
                    new Motor_Pos { Name = "Z", Test_Status = "NOT", Test_Time = "3s" },
                };
                run(grid, () => c.dataGridDelegate4_Control(grid, rows));
                var shown = grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).ToList();
                // The "skipped" row is dropped, and the first cell keeps each row's index in the
                // list (0 and 2), not its position on screen.
                Assert.Equal(new[] { "0|X|OK|1s", "2|Z|NOT|3s" },
                    shown.Select(r => string.Join("|", r.Cells.Cast<DataGridViewCell>().Select(x => x.Value))));
                Assert.Equal(Color.Lime, shown[0].DefaultCellStyle.ForeColor);
                Assert.Equal(Color.Red, shown[1].DefaultCellStyle.ForeColor);
                Assert.True(grid.ReadOnly);

                // 1 gives lime and 2 gives red. For Button_Delegate_Control2, 0 disables and 1
                // enables.
                run(button, () => c.Button_Delegate_Control(button, 1));
                Assert.Equal(Color.Lime, button.BackColor);
                run(button, () => c.Button_Delegate_Control(button, 2));
                Assert.Equal(Color.Red, button.BackColor);
                run(button, () => c.Button_Delegate_Control2(button, 0));
                Assert.False(button.Enabled);
                run(button, () => c.Button_Delegate_Control2(button, 1));
                Assert.True(button.Enabled);

                // Each pass uses a different value so that ValueChanged fires on the worker pass
                // too. Str_Double with 2 is expected to give twice the value, for example 12.5
                // gives 25.
                run(number, () => c.Num_Delegate_Control(number, worker ? 12.5 : 7.5));
                Assert.Equal(worker ? 12.5m : 7.5m, number.Value);
                Assert.Equal(worker ? 25.0 : 15.0, c.Str_Double(number, 2));

                run(listView, () => c.ListViewDelegate4_Control("first", true, listView));
                run(listView, () => c.ListViewDelegate4_Control("second", false, listView));
                // Items are numbered from 1 and carry the message in sub-item 2, whatever the
                // flag.
                Assert.Equal(new[] { "1|first", "2|second" },
                    listView.Items.Cast<ListViewItem>().Select(i => i.Text + "|" + i.SubItems[2].Text));
                run(listView, () => c.ListViewDelegate4_Control5(listView));
                Assert.Empty(listView.Items);

                run(listBox, () => c.ListBoxDelegate_Contro7(listBox, "a"));
                run(listBox, () => c.ListBoxDelegate_Control(listBox, "b"));
                run(listBox, () => c.ListBoxDelegate_Control_LOG(listBox, "c"));
                // ListBoxDelegate_ControlTEX adds no item and leaves nothing selected. Only
                // ListBoxDelegate_Control prefixes its text with a bracketed stamp.
                run(listBox, () => c.ListBoxDelegate_ControlTEX(listBox));
                var items = listBox.Items.Cast<string>().ToArray();
                Assert.Equal(3, items.Length);
                Assert.Equal("a", items[0]);
                Assert.Matches(@"^\[.+\]:b$", items[1]);
                Assert.Equal("c", items[2]);
                Assert.Equal(-1, listBox.SelectedIndex);
                run(listBox, () => c.ListBoxDelegate_Contro5(listBox));
                Assert.Empty(listBox.Items);

                // The text carries the pass's flag so that TextChanged fires in both passes.
                run(label, () => c.LableDelegate_Contro(label, "label " + worker));
                Assert.Equal("label " + worker, label.Text);
                run(textBox, () => c.delegate_TextBox_Control(textBox, "text " + worker));
                Assert.Equal("text " + worker, textBox.Text);
            }
            // Every change, also those asked for by the worker, was made on this (the controls') thread.
            Assert.Equal(new[] { Thread.CurrentThread.ManagedThreadId }, changedOn);
        }

        [Fact]
        public void A_worker_gets_back_the_error_of_a_value_the_control_refuses()
        {
            var c = Station.New();
            // The value 3 must survive both refused calls.
            number.Value = 3;
            // .NET rethrows the error itself; Mono wraps it in a TargetInvocationException.
            var error = Record.Exception(() => OnWorker(number, () => c.Num_Delegate_Control(number, 500)));
            // GetBaseException gives the ArgumentOutOfRangeException whether or not it arrives
            // wrapped.
            Assert.IsType<ArgumentOutOfRangeException>(error?.GetBaseException());
            Assert.Equal(3m, number.Value);
            // Called on the UI thread, the error is thrown directly with no marshalling.
            Assert.Throws<ArgumentOutOfRangeException>(() => c.Num_Delegate_Control(number, -1));
            Assert.Equal(3m, number.Value);
        }
    }
}
