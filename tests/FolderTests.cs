using System.IO;
using System.Linq;
using Global1;
using Xunit;

namespace Security.Tests
{
    // Job 18, folder parts: today's folder below Srveimage (images) and DataCopyFile (recipe backups).
    // The folder name comes from a hidden date format; CreateFile_Srve_Image and CreateFile_Srve_Mode2
    // parse every folder name as a date and then show a MessageBox, so they are not called.
    public class FolderTests
    {
        [Fact]
        public void Creates_todays_image_and_backup_folders_once()
        {
            var c = Station.New();
            foreach (string root in new[] { Global.gGetSrveimageDirPath(), Global.gGetDataCopyFileDirPath() })
            {
                Directory.Delete(root, true);
                Directory.CreateDirectory(root);
            }

            c.CreateFile_Srve_Image2();
            c.CreateFile_Srve_Mode();
            string images = Directory.GetDirectories(Global.gGetSrveimageDirPath()).Single();
            Assert.Single(Directory.GetDirectories(Global.gGetDataCopyFileDirPath()));

            File.WriteAllText(Path.Combine(images, "kept.txt"), "x");
            c.CreateFile_Srve_Image2();
            Assert.True(File.Exists(Path.Combine(images, "kept.txt")));
            Assert.Single(Directory.GetDirectories(Global.gGetSrveimageDirPath()));

            // A file where today's folder belongs: the failure is swallowed.
            Directory.Delete(images, true);
            File.WriteAllText(images, "in the way");
            c.CreateFile_Srve_Image2();
            Assert.Empty(Directory.GetDirectories(Global.gGetSrveimageDirPath()));
            File.Delete(images);
        }
    }
}
