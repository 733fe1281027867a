/*
 * Exercises the controller's data code reader, 1D code reader and barcode defect check on white
 * synthetic images into which ZXing.Net codes are drawn. Each test starts from Station.New and
 * makes a window of the image's size. It creates a tool and teaches its region, either with Set
 * plus the Crate and Get calls or through Rectangle1. It then asserts on the text read and on the
 * OK/NG lists, where false is OK and true is NG. Code, Draw and Set are shared by all four tests.
 * The last test first locates an L mark by shape matching, and the code read and defect check then
 * run against that found pose.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using HalconDotNet;
using ImageVariableClass;
using Xunit;
using ZXing;
using ZXing.Common;

namespace Security.Tests
{
    // Jobs 10-12: data code tools, 1D barcode tools and the barcode defect check, on codes that ZXing.Net writes.
    public class CodeTests
    {
        /// <summary>
        /// PureBarcode with no margin leaves only the symbol in the bitmap, so the x and y given to
        /// Draw are the symbol's own top-left corner and the region centres below can be worked out
        /// from them.
        /// </summary>
        static Bitmap Code(BarcodeFormat format, string text, int width, int height) =>
            new BarcodeWriter { Format = format, Options = new EncodingOptions { Width = width, Height = height, Margin = 0, PureBarcode = true } }.Write(text);

        /// <summary>
        /// Draws at the bitmap's own size with no scaling, so the drawn code keeps the module
        /// widths ZXing.Net wrote.
        /// </summary>
        static void Draw(Graphics g, Bitmap code, int x, int y) => g.DrawImage(code, new Rectangle(x, y, code.Width, code.Height));

        /// <summary>
        /// Fills an axis-parallel rectangle2: centre row and column, phi 0, half-length length1
        /// along the columns and length2 along the rows; Set(r, 50, 40, 34, 34) covers rows 16 to
        /// 84 and columns 6 to 74.
        /// </summary>
        static void Set(mRectangle2 r, double row, double column, double length1, double length2)
        {
            r.row1 = row; r.column1 = column; r.phi = 0; r.length1 = length1; r.length2 = length2;
        }

        [Fact]
        public void Data_code_tools_read_their_codes_log_each_read_and_give_NG_without_a_code()
        {
            var c = Station.New();
            HWindow window = Images.Window(240, 100);
            c.m_Data.m_Set_WindowHandle = window;
            // Both 48x48 matrices sit on rows 26 to 74, at columns 16 to 64 and 96 to 144; columns
            // 144 to 240 stay white for the empty tool.
            HObject image = Images.Make(240, 100, 255, g =>
            {
                Draw(g, Code(BarcodeFormat.DATA_MATRIX, "LOT-0042", 48, 48), 16, 26);
                Draw(g, Code(BarcodeFormat.DATA_MATRIX, "SN 77-B", 48, 48), 96, 26);
            });
            var tool = new QR_Code();
            c.Crea_Code_Mode(tool);
            // Each of the first seven model handles must hold exactly one value after
            // Crea_Code_Mode.
            Assert.All(tool.QR_Code_ModelID.Take(7), h => Assert.Equal(1, h.Length));

            c.Int_QR_Code_Parameter(tool, "first");
            // Centre (50, 40) is the first matrix's centre, row 26 + 24 and column 16 + 24, with a
            // 10-pixel margin on each side.
            Set(tool.QR_Code_Rec2_Template_num1[0], 50, 40, 34, 34);
            c.Crate_QR_Code_Region(image, window, tool, "draw");
            c.Get_QR_Code_Template_rectangle1(image, window, tool);
            c.Find_QR_Code(image, window, tool);
            Assert.Equal("LOT-0042", tool.P_str_List_Out_QR_Code_Date[0]);
            Assert.False(tool.P_str_List_QR_Code_Test_OK_NG[0]);

            c.Int_QR_Code_Parameter(tool, "second");
            // The second tool is taught from Rectangle1 through Get_QR_Code instead: row 50,
            // column 120 (96 + 24), phi 0 and half-lengths 34 put it over the second matrix.
            tool.Rectangle1 = new HTuple(new[] { 50.0, 120, 0, 34, 34 });
            c.Get_QR_Code(image, window, tool, 2, 12, "tool ");
            c.Int_QR_Code_Parameter(tool, "empty");
            // Centre column 200 with half-lengths 30 covers columns 170 to 230 and rows 20 to 80,
            // all white, so this tool has nothing to read.
            tool.Rectangle1 = new HTuple(new[] { 50.0, 200, 0, 30, 30 });
            c.Get_QR_Code(image, window, tool, 3, 12, "tool ");
            string log = c.Path_DataTxt();
            // The log is removed first so the lines read back come only from this
            // Auto_Find_QR_Code run: one line per tool in tool order, with an empty line for the
            // tool that read nothing, which is also the only NG.
            File.Delete(log);
            c.Auto_Find_QR_Code(image, window, tool);
            string[] lines = File.ReadAllLines(log);
            File.Delete(log);
            Assert.Equal(new[] { "LOT-0042", "SN 77-B", "" }, lines);
            Assert.Equal(new[] { false, false, true }, tool.P_str_List_QR_Code_Test_OK_NG.Take(3));

            // The asserts show the deleted tool is the last one added, "empty", and that the name
            // and rectangle lists shrink together.
            c.Delete_QR_Code_Select(tool);
            Assert.Equal(new[] { "first", "second" }, tool.List_Set_Name);
            Assert.Equal(2, tool.P_str_List_QR_Code_Rectangle.Count);

            // A tool without a region can't be read, yet it keeps its line.
            c.Int_QR_Code_Parameter(tool, "undrawn");
            c.Auto_Find_QR_Code(image, window, tool);
            // The log holds this run's lines only, since it was deleted above; the third line is
            // now that of "undrawn".
            lines = File.ReadAllLines(log);
            File.Delete(log);
            Assert.Equal(new[] { "LOT-0042", "SN 77-B", "" }, lines);
        }

        [Fact]
        public void One_code_tool_is_OK_only_when_it_reads_the_expected_text()
        {
            var c = Station.New();
            HWindow window = Images.Window(220, 120);
            c.m_Data.m_Set_WindowHandle = window;
            // The 180x40 code covers columns 20 to 200 and rows 20 to 60, so its centre is row 40,
            // column 110.
            HObject image = Images.Make(220, 120, 255, g => Draw(g, Code(BarcodeFormat.CODE_128, "PN-12345", 180, 40), 20, 20));
            var tool = new One_Code();
            c.Crea_One_Code_Mode(tool);
            c.Int_One_Code_Parameter(tool, "label");
            // Half-lengths 105 and 28 give columns 5 to 215 and rows 12 to 68, reaching 15 pixels
            // past each end of the code and 8 past its edges.
            Set(tool.One_Code_Rec2_Template_num1[0], 40, 110, 105, 28);
            c.Crate_One_Code_Region(image, window, tool, "draw");
            c.Get_One_Code_Template_rectangle1(image, window, tool);

            // P_str_List_Set_One_Code_Date holds the expected text; a read equal to it gives
            // false, that is OK.
            tool.P_str_List_Set_One_Code_Date[0] = "PN-12345";
            c.Find_One_Code(image, window, tool);
            Assert.Equal("PN-12345", tool.P_str_List_Out_One_Code_Date[0]);
            Assert.False(tool.P_str_List_One_Code_Test_OK_NG[0]);
            // One changed character is enough for NG even though the same text is still read.
            tool.P_str_List_Set_One_Code_Date[0] = "PN-12346";
            c.Find_One_Code(image, window, tool);
            Assert.Equal("PN-12345", tool.P_str_List_Out_One_Code_Date[0]);
            Assert.True(tool.P_str_List_One_Code_Test_OK_NG[0]);

            // Nothing read is NG even when no text is expected.
            c.Int_One_Code_Parameter(tool, "blank");
            // Rows 80 to 110 lie below the code, which ends at row 60, so the second tool reads an
            // empty string.
            Set(tool.One_Code_Rec2_Template_num1[1], 95, 110, 80, 15);
            c.Crate_One_Code_Region(image, window, tool, "draw");
            c.Get_One_Code_Template_rectangle1(image, window, tool);
            c.Find_One_Code(image, window, tool);
            Assert.Equal("", tool.P_str_List_Out_One_Code_Date[1]);
            Assert.True(tool.P_str_List_One_Code_Test_OK_NG[1]);
        }

        [Fact]
        public void Barcode_defect_is_NG_for_a_dark_or_light_spot_in_the_area_range()
        {
            var c = Station.New();
            HWindow window = Images.Window(260, 100);
            // Drawn at (30, 20), the 204x60 code covers columns 30 to 234 and rows 20 to 80.
            Bitmap code = Code(BarcodeFormat.CODE_128, "D-7", 204, 60);
            // Scans row 30 of the bitmap, which is image row 50, for its first dark pixel and adds
            // the draw offset 30, giving the image column where the first bar starts.
            int bar = 30 + Enumerable.Range(0, code.Width).First(x => code.GetPixel(x, 30).R < 128);
            // Paints the code, then one rectangle of the given grey; grey 255 is white, so it
            // clears bar pixels on the code and changes nothing off it.
            HObject Spotted(int grey, int x, int y, int w, int h) => Images.Make(260, 100, 255, g =>
            {
                Draw(g, code, 30, 20);
                g.FillRectangle(Images.Grey(grey), x, y, w, h);
            });
            var tool = new Barcode_Defect();
            c.Int_Barcode_Defect_Parameter(tool, "print");
            // Centre (50, 132) is the code's centre column 30 + 102; half-length 117 gives columns
            // 15 to 249, so the quiet zones at columns 15 to 30 and 234 to 249 are inspected as
            // well.
            Set(tool.Rec2_Template_num1, 50, 132, 117, 36);
            // A white 1x1 square on white leaves the image as drawn, giving the defect-free
            // reference the regions are taught on.
            HObject clean = Spotted(255, 0, 0, 1, 1);
            c.Crate_Barcode_Defect_Region(clean, window, tool, "draw");
            c.Crate_Barcode_Defect_Roi_Region(clean, window, tool, "");

            // A 3x3 dark speck in the quiet zone and a 2x3 gap in the first bar are NG; a 2x2 speck lies
            // below the tool's minimum area of 5.
            foreach (var (image, ng) in new[] { (clean, false), (Spotted(0, 20, 48, 3, 3), true), (Spotted(255, bar + 2, 45, 2, 3), true), (Spotted(0, 20, 48, 2, 2), false) })
            {
                // Test_OK_NG true means NG; every image runs through the same taught tool.
                c.jalmelin_Barcode_Defect(image, window, tool);
                Assert.Equal(ng, tool.Test_OK_NG);
            }
        }

        [Fact]
        public void Positioned_code_read_and_defect_check_follow_the_located_part()
        {
            var c = Station.New();
            HWindow window = Images.Window(260, 150);
            c.m_Data.m_Set_WindowHandle = window;
            // Before the shift, the matrix is drawn with its centre at row 38, column 100, and the
            // bars span columns 20 to 224 and rows 80 to 120.
            Bitmap matrix = Code(BarcodeFormat.DATA_MATRIX, "LOT-0042", 48, 48), bars = Code(BarcodeFormat.CODE_128, "D-7", 204, 40);
            // The scene shifted by (dx, dy) and turned about the mark's centre by deg, counter-clockwise.
            HObject Scene(int dx, int dy, bool spot = false, float deg = 0) => Images.Make(260, 150, 255, g =>
            {
                // Anti-aliasing softens the edges of the turned scenes.
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.TranslateTransform(36 + dx, 36 + dy);
                g.RotateTransform(-deg);
                g.TranslateTransform(-36 - dx, -36 - dy);
                // Two grey-100 bars form an L whose bounding box spans rows and columns 18 to 54,
                // centred on (36, 36), the point the scene turns about.
                g.FillRectangle(Images.Grey(100), 18 + dx, 18 + dy, 36, 12);
                g.FillRectangle(Images.Grey(100), 18 + dx, 18 + dy, 12, 36);
                Draw(g, matrix, 76 + dx, 14 + dy);
                Draw(g, bars, 20 + dx, 80 + dy);
                // The 3x3 speck at columns 228 to 230 lies right of the bars' end at 224, in their
                // quiet zone.
                if (spot) g.FillRectangle(Brushes.Black, 228 + dx, 98 + dy, 3, 3);
            });
            // moved is shifted by 20 columns and 14 rows; turned is shifted by (10, 12) and turned
            // by 6 degrees.
            HObject taught = Scene(0, 0), moved = Scene(20, 14), turned = Scene(10, 12, false, 6);
            var location = new Shape_Matching();
            c.Int_Location_Parameter(location, "mark");
            // As a five-value rectangle2 centred on the mark with half-lengths 22, it covers rows
            // and columns 14 to 58 and so holds the whole L.
            location.Rectangle1 = new HTuple(new[] { 36.0, 36, 0, 22, 22 });
            c.Get_Location_Rectangle2_D(taught, window, location, 0, 12, "mark ");
            // Four values here: the rectangle1 corners (0, 0) and (149, 259), the whole 260x150
            // image as search area.
            location.Rectangle1 = new HTuple(new[] { 0.0, 0, 149, 259 });
            c.Get_Location_Rectangle1_D(window, location, 12, "search");
            c.FindShapeModel(turned, window, location);
            // False means the mark was found in the turned scene.
            Assert.False(location.Location_Test_Ok_NG_Array[0]);

            var codes = new QR_Code();
            c.Crea_Code_Mode(codes);
            c.Int_QR_Code_Parameter(codes, "matrix");
            // Centred on the matrix as taught: row 14 + 24, column 76 + 24.
            codes.Rectangle1 = new HTuple(new[] { 38.0, 100, 0, 36, 36 });
            c.Get_QR_Code(taught, window, codes, 1, 12, "tool ");
            // The region is taught on the untouched image, while Find_QR_Code1 reads the turned
            // one, where the matrix is moved by (10, 12) and turned 6 degrees about the mark.
            c.Find_QR_Code1(turned, window, codes, location);
            Assert.Equal("LOT-0042", codes.P_str_List_Out_QR_Code_Date[0]);
            Assert.False(codes.P_str_List_QR_Code_Test_OK_NG[0]);

            // The defect check below takes its pose from location, so the mark is located in moved
            // first.
            c.FindShapeModel(moved, window, location);
            var defect = new Barcode_Defect();
            c.Int_Barcode_Defect_Parameter(defect, "print");
            // Centre (100, 122) is the bars' centre; half-lengths 114 and 26 cover columns 8 to
            // 236 and rows 74 to 126, so the speck's place is inside.
            Set(defect.Rec2_Template_num1, 100, 122, 114, 26);
            c.Crate_Barcode_Defect_Region(taught, window, defect, "draw");
            c.Crate_Barcode_Defect_Roi_Region(taught, window, defect, "");
            // A clean shifted scene is OK; the same scene with the speck is NG.
            c.jalmelin_Barcode_Defect_aff(moved, window, defect, location);
            Assert.False(defect.Test_OK_NG);
            c.jalmelin_Barcode_Defect_aff(Scene(20, 14, true), window, defect, location);
            Assert.True(defect.Test_OK_NG);
            // A turned clean code is OK; a speck in its quiet zone is still NG.
            foreach (float deg in new[] { 6f, -6f })
            {
                c.FindShapeModel(Scene(10, 0, false, deg), window, location);
                c.jalmelin_Barcode_Defect_aff(Scene(10, 0, false, deg), window, defect, location);
                Assert.False(defect.Test_OK_NG, $"clean at {deg}");
                c.jalmelin_Barcode_Defect_aff(Scene(10, 0, true, deg), window, defect, location);
                Assert.True(defect.Test_OK_NG, $"speck at {deg}");
            }
        }
    }
}
