/*
 * Tests the controller's logs: the on-screen queues, the day's test log, the day's CSV log and the
 * image notes. The constructor learns the log path and then clears every file and folder of the
 * day, so each test starts empty. Dispose clears them again afterwards. The first test writes and
 * reads back each log, and the second checks the empty, null and failing cases.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Global1;
using ImageVariableClass;
using velbevik;
using Xunit;

namespace Security.Tests
{
    // Job 19: the on-screen log queues, the day's test log (TestDatalog/<yyyyMMMdd>.txt), the day's CSV log
    // (TestDatalog/<day>/<day>.txt) and the image notes (Srveimage/<day>/<name>.txt).
    public class LogTests : IDisposable
    {
        /// <summary>
        /// The month part uses the current culture's abbreviation, as the controller's day folders
        /// are expected to.
        /// </summary>
        static readonly string Day = DateTime.Now.ToString("yyyyMMMdd");
        readonly JalmelinController c = Station.New();
        readonly string log, csvDir = Global.gGetTestDatalogDirPath() + Day, imgDir = Global.gGetSrveimageDirPath() + Day;

        public LogTests() { log = c.Path_DataTxt(); Dispose(); }

        public void Dispose()
        {
            // The second test leaves a directory at the log path, which File.Delete cannot remove.
            if (Directory.Exists(log)) Directory.Delete(log);
            File.Delete(log);
            foreach (var d in new[] { csvDir, imgDir }) if (Directory.Exists(d)) Directory.Delete(d, true);
        }

        static IEnumerable<string> Rows(ListView view) =>
            view.Items.Cast<ListViewItem>().Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text)));

        [Fact]
        public void Writes_and_reads_back_the_days_logs()
        {
            var queue = new Queue<string>();
            c.List_LOG("camera 1 ready", ref queue);
            // Each entry starts with a braced stamp ending in an apostrophe and one to three
            // digits.
            Assert.Matches(@"^\{.+'\d{1,3}\}camera 1 ready$", queue.Single());
            var items = new Queue<OutputItem2>();
            c.List_LOG_2("NG", "Red", ref items);
            Assert.Equal(("NG", "Red"), (items.Single().msg, items.Single().color));
            Assert.Matches(@".'\d{1,3}$", items.Single().time);

            // A successful write returns the line it wrote.
            Assert.Equal("12:00:01 part 1 OK", c.WritTestDataTxt("12:00:01 part 1 OK"));
            c.List_WritTestDataTxt("12:00:02 part 2, NG");
            c.WritTestDataTxt("A1");
            Assert.Equal(new[] { "12:00:01 part 1 OK", "12:00:02 part 2, NG", "A1" }, File.ReadAllLines(log));
            using (var view = new ListView())
            {
                c.ReadTestDataTxt(Day, view);
                // Each line is split at its first space into time and text, so "A1" leaves the
                // text column empty.
                Assert.Equal(new[] { "1|12:00:01|part 1 OK", "2|12:00:02|part 2, NG", "3|A1|" }, Rows(view));

                // Commas, quotes and a newline must come back unchanged in one field.
                c.WriteCSV_txt("Part, \"A\"", "OK");
                c.WriteCSV_txt("Part B\nline 2", "NG");
                string path = null;
                // True, with the path set, only once the day's CSV file exists.
                Assert.True(c.If_File_Cope_CVS(Day, ref path) && File.Exists(path));
                c.ReadCSV_txt(Day, view);
                string time = view.Items[0].SubItems[1].Text;
                Assert.NotEmpty(time);
                Assert.Equal(new[] { "1|" + time + "|Part, \"A\"|OK", "2|" + view.Items[1].SubItems[1].Text + "|Part B\nline 2|NG" }, Rows(view));
            }

            string note = c.WritTestDataImageTxt("cam1", "saved OK");
            Assert.EndsWith(":saved OK", note);
            // The note is the file's only line, in the day's image folder, named after the camera.
            Assert.Equal(new[] { note }, File.ReadAllLines(imgDir + Path.DirectorySeparatorChar + "cam1.txt"));
        }

        [Fact]
        public void Missing_logs_and_failed_writes()
        {
            Queue<OutputItem2> none = null;
            c.List_LOG_2("lost", "Red", ref none);   // swallowed
            using (var view = new ListView())
            {
                // Stale items must be cleared even when there is no file to read.
                view.Items.Add("stale");
                c.ReadTestDataTxt(Day, view);
                Assert.Empty(view.Items);
                view.Items.Add("stale");
                c.ReadCSV_txt(Day, view);
                Assert.Empty(view.Items);
            }
            string path = null;
            Assert.False(c.If_File_Cope_CVS(Day, ref path));
            // The path is filled in even when the check fails.
            Assert.Equal(Global.gGetTestDatalogDirPath() + "\\" + Day + "\\" + Day + ".txt", path);

            Directory.CreateDirectory(log);   // the day's log can't be opened
            // Unable to open the day's log, the write returns "FAIL" instead of throwing.
            Assert.Equal("FAIL", c.WritTestDataTxt("12:00:03 lost"));
        }
    }
}
