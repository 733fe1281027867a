/*
 * Runs one add, change and delete cycle on the product database and, after each step, reads the
 * file back through a new controller, so the rows checked are those kept in the file.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ACCESS;
using Global1;
using Xunit;

namespace Security.Tests
{
    // Job 21: the product database, kept in the file Link_Database opens.
    public class DatabaseTests
    {
        static readonly string File_ = Path.Combine(Global.gGetDirPath1ress(), "Setting_Menu", "AccessData", "AccessDB.accdb");

        /// <summary>
        /// Rows seeds its list with one blank row, so the result shows only Get_Database's rows and
        /// nothing the caller put in.
        /// </summary>
        static List<AccseDdte> Rows()
        {
            var reader = Station.New();
            reader.Link_Database();
            var rows = new List<AccseDdte> { new AccseDdte() };
            reader.Get_Database(ref rows);
            return rows;
        }

        /// <summary>
        /// Tab and newline are kept inside fields, so the first row also checks that they survive
        /// storage.
        /// </summary>
        static string Text(AccseDdte r) => r.ID + "|" + r.Name + "|" + r.Val2 + "|" + r.Val3 + "|" + r.Val4;

        [Fact]
        public void Rows_added_changed_and_deleted_survive_a_new_controller_on_the_same_file()
        {
            // Deleting the file first means Link_Database must create it; finally deletes it again
            // so later runs start the same way.
            File.Delete(File_);
            try
            {
                var c = Station.New();
                c.Link_Database();
                Assert.True(File.Exists(File_));
                c.Add_Database("12.5", "a\tb", "line1\nline2");
                c.Add_Database("7", "", "x");
                // Add_Database names every row "Name" (the literal it passes); the caller's list is replaced.
                Assert.Equal(new[] { "1|Name|12.5|a\tb|line1\nline2", "2|Name|7||x" }, Rows().Select(Text));

                var rows = new List<AccseDdte>();
                c.Get_Database(ref rows);
                rows[1].Name = "Part B";
                rows[1].Val2 = "8";
                // Only the changed row is passed, and row 1 stays as it was.
                c.Change_Data(new List<AccseDdte> { rows[1] });
                Assert.Equal(new[] { "1|Name|12.5|a\tb|line1\nline2", "2|Part B|8||x" }, Rows().Select(Text));

                c.Del_AccseData("Part B");
                Assert.Equal(new[] { "1|Name|12.5|a\tb|line1\nline2" }, Rows().Select(Text));
                // An unknown name removes nothing; removing "Name" then leaves the table empty.
                c.Del_AccseData("no such name");
                c.Del_AccseData("Name");
                Assert.Empty(Rows());
            }
            finally { File.Delete(File_); }
        }
    }
}
