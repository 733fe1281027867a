using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Global1;
using velbevik;
using Xunit;

namespace Security.Tests
{
    // Job 17: recipe (program) files in DataFile. The copy calls that cut a hidden suffix off the name
    // (Copy_File, Copy_File2, Copy_File3, Copy_And_Paste) and DelFileName2 are held back by hidden strings.
    public class RecipeFileTests
    {
        static List<string> Listed(JalmelinController c)
        {
            using (var list = new ListBox())
            {
                list.Items.Add("stale");
                c.Read_File(list);
                return list.Items.Cast<string>().ToList();
            }
        }

        [Fact]
        public void Creates_lists_restores_renames_and_deletes_recipes()
        {
            string id = Guid.NewGuid().ToString("N").Substring(0, 8), created = "N" + id, restored = "R" + id + ".prc";
            string backup = Path.GetTempFileName(), csvDir = Path.Combine(Path.GetTempPath(), "cvs" + id);
            File.WriteAllText(backup, "recipe 1");
            Directory.CreateDirectory(csvDir);
            var c = Station.New();

            c.Create_File(created);
            c.Copy_File4(restored, backup);
            List<string> listed = Listed(c);
            Assert.Contains(created + ".prc", listed);
            Assert.Single(listed, n => n.EndsWith(restored));
            Assert.DoesNotContain("stale", listed);
            string restoredPath = Directory.GetFiles(Global.gGetDataFileDirPath(), "*" + restored).Single();
            Assert.Equal("recipe 1", File.ReadAllText(restoredPath));

            c.Edit_File(restored, "E" + id);
            Assert.DoesNotContain(Listed(c), n => n.EndsWith(restored));
            Assert.Equal("recipe 1", File.ReadAllText(Directory.GetFiles(Global.gGetDataFileDirPath(), "*E" + id + "*").Single()));

            c.Copy_File_Cvs(backup, csvDir + Path.DirectorySeparatorChar);
            Assert.Equal("recipe 1", File.ReadAllText(Directory.GetFiles(csvDir).Single()));

            c.Copy_File4(restored, backup);
            c.DelFileName(restored);
            c.DelFileName("no such recipe");
            Assert.DoesNotContain(Listed(c), n => n.EndsWith(restored));

            foreach (string f in Directory.GetFiles(Global.gGetDataFileDirPath(), "*" + id + "*")) File.Delete(f);
            Directory.Delete(csvDir, true);
            File.Delete(backup);
        }

        [Fact]
        public void Suffix_is_cut_at_its_last_place_and_a_name_without_it_throws()
        {
            var c = Station.New();
            Assert.Equal("Line.prc", c.GetRemoveSuffixString("Line.prc.prc", ".prc"));
            Assert.Throws<ArgumentOutOfRangeException>(() => c.GetRemoveSuffixString("Line", ".prc"));
        }

        // The search pattern is entry 558: with the id text it matches no recipe, so only the clearing is checked.
        [Fact]
        public void Listings_by_pattern_start_from_an_empty_list()
        {
            var c = Station.New();
            var old = new List<string> { "stale" };
            var names = old;
            c.Read_File_List(ref names);
            Assert.NotSame(old, names);
            Assert.DoesNotContain("stale", names);
            using (var view = new ListView())
            {
                view.Items.Add("stale");
                c.Read_File2(view);
                foreach (ListViewItem item in view.Items) Assert.NotEqual("stale", item.Text);
            }
        }
    }
}
