/*
 * Exercises the controller's image steps on images built by Images.Make and on buffer windows:
 * grey scaling, location and NCC regions from typed values, regions drawn with the mouse, brush
 * edits, image saving and read-back, and the overall result display. Each test makes a fresh
 * controller, initialises a tool with its Int_ method, sets fields, and calls the steps in the
 * order a job does. Regions are checked through area and centre. For a rectangle from row r1 to
 * r2, the area is (r2 - r1 + 1)(c2 - c1 + 1) and the centre row is (r1 + r2) / 2.
 */
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using HalconDotNet;
using ImageVariableClass;
using Xunit;

namespace Security.Tests
{
    public class ImageRegionTests
    {
        /// <summary>
        /// Returns area, centre row and centre column as doubles, so expected arrays can mix them.
        /// </summary>
        static double[] AreaCenter(HObject region)
        {
            HOperatorSet.AreaCenter(region, out HTuple area, out HTuple row, out HTuple column);
            return new[] { area.D, row.D, column.D };
        }

        [Fact]
        public void Preprocessing_scales_each_grey_value_and_clips_it()
        {
            var controller = Station.New();
            // Background 100 with a 200 square over rows and columns 0 to 9.
            HObject image = Images.Make(40, 30, 100, g => g.FillRectangle(Images.Grey(200), 0, 0, 10, 10));
            var tool = new Image_Preprocessing();
            controller.Int_Image_Preprocessing_Parameter(tool, "stretch");
            // The background becomes 100 * 2 + 10 = 210. The square becomes 410, which the byte
            // image clips to 255.
            tool.Mult[0] = 2; tool.Add[0] = 10;

            controller.jalmelin_Image_Preprocessing_scale_Image(image, Images.Window(40, 30), tool);

            using (var result = Images.Pixels(tool.Out_Image[0]))
            {
                // GetPixel takes x, y. (20, 20) is background and (5, 5) lies in the square.
                Assert.Equal(210, result.GetPixel(20, 20).R);
                Assert.Equal(255, result.GetPixel(5, 5).R);
                Assert.Equal(new[] { 40, 30 }, new[] { result.Width, result.Height });
            }
            Assert.False(tool.Test_Ok_NG_Array[0]);
            Assert.True(tool.Input_Image[0].IsInitialized());
        }

        [Fact]
        public void Location_rectangles_entered_in_the_fields_become_the_tool_regions()
        {
            var controller = Station.New();
            HObject image = Images.Make(120, 100, 20, g =>
            {
                // Square one covers rows 30 to 49 and columns 40 to 59. Square two covers rows 80
                // to 89 and columns 100 to 109.
                g.FillRectangle(Images.Grey(200), 40, 30, 20, 20);
                g.FillRectangle(Images.Grey(200), 100, 80, 10, 10);
            });
            HWindow window = Images.Window(120, 100);
            controller.m_Data.m_Set_WindowHandle = window;
            var tool = new Shape_Matching();
            controller.Int_Location_Parameter(tool, "mark");
            mRectangle1 area = tool.Location_Rec1_Area[0];
            // Rows 10 to 89 and columns 20 to 109 give 80 * 90 pixels centred on (49.5, 64.5).
            area.row1 = 10; area.column1 = 20; area.row2 = 89; area.column2 = 109;
            mRectangle2 template = tool.Location_Rec2_Template_num1[0];
            // With phi 0, half lengths 20 and 15 cover columns 30 to 70 (41) and rows 25 to 55
            // (31).
            template.row1 = 40; template.column1 = 50; template.phi = 0; template.length1 = 20; template.length2 = 15;

            controller.drawing_Rec1_Region(image, window, tool);
            controller.Get_Location_Area_rectangle1(window, tool);
            Assert.Equal(new[] { 80.0 * 90, 49.5, 64.5 }, AreaCenter(tool.P_str_List_Location_Rectangle[0]));
            // Reading the area back is expected to leave no drawing object ids.
            Assert.Equal(0, tool.Location_Area_DrawID.Length);

            controller.drawing_Rec2_Template(image, window, tool);
            controller.Get_Location_ROI_Template_rectangle1(image, window, tool);
            Assert.Equal(new[] { 41.0 * 31, 40, 50 }, AreaCenter(tool.List_Location_Template_Region[0]));

            // The template is thresholded with the tool's grey range: only the square inside it remains.
            tool.P_str_List_Location_Set_Gray_level_Min[0] = 100;
            // Square one lies wholly inside the template and square two lies outside it, so 400
            // pixels remain, centred on (39.5, 49.5).
            controller.Create_Region_Template(image, window, tool);
            Assert.Equal(new[] { 400.0, 39.5, 49.5 }, AreaCenter(tool.Location_Union_Region_Thresold));
            Assert.Equal(0, tool.List_int_Set_OK[0]);
        }

        [Fact]
        public void Ncc_rectangles_become_regions_and_binarization_keeps_the_parts_in_the_area_range()
        {
            var controller = Station.New();
            HObject image = Images.Make(120, 100, 20, g =>
            {
                // A 20 x 20 square at rows and columns 30 to 49, and a 10 x 10 square at rows 30
                // to 39 and columns 60 to 69.
                g.FillRectangle(Images.Grey(200), 30, 30, 20, 20);
                g.FillRectangle(Images.Grey(200), 60, 30, 10, 10);
            });
            HWindow window = Images.Window(120, 100);
            controller.m_Data.m_Set_WindowHandle = window;
            var tool = new Ncc_Matching();
            controller.Int_Ncc_Parameter(tool, "grey");
            mRectangle1 area = tool.Location_Rec1_Area[0];
            // Rows 5 to 94 and columns 5 to 114 give 90 * 110 pixels, centred on (49.5, 59.5).
            area.row1 = 5; area.column1 = 5; area.row2 = 94; area.column2 = 114;
            mRectangle2 template = tool.Location_Rec2_Template_num1[0];
            // Half lengths 30 and 20 give 61 columns and 41 rows.
            template.row1 = 40; template.column1 = 50; template.phi = 0; template.length1 = 30; template.length2 = 20;

            controller.drawing_Ncc_Region(image, window, tool);
            controller.Crate_Ncc_Region_END(image, window, tool, "");
            Assert.Equal(new[] { 90.0 * 110, 49.5, 59.5 }, AreaCenter(tool.List_Region[0]));

            controller.drawing_Ncc_Rec_Template(image, window, tool);
            controller.Crate_Ncc_Roi_Region(image, window, tool, "");
            Assert.Equal(61.0 * 41, AreaCenter(tool.Region_ModelID)[0]);
            Assert.Same(tool.Region_Area, tool.P_str_List_Affine_Rectangle[0]);

            tool.List_Set_Gray_level_Min[0] = 100; tool.List_Set_Gray_level_Max[0] = 255;
            // Both squares pass the grey range. The 200 to 1000 range keeps the 400-pixel square
            // and drops the 100-pixel one.
            tool.List_Set_Features_Min[0] = 200; tool.List_Set_Features_Max[0] = 1000;
            controller.Crate_Ncc_Grayscale_binarization(image, window, tool);
            Assert.Equal(new[] { 400.0, 39.5, 39.5 }, AreaCenter(tool.Region_ModelID));
        }

        [Fact]
        public void Ncc_regions_drawn_by_the_user_or_given_as_values_become_the_tool_regions()
        {
            var controller = Station.New();
            HObject image = Images.Make(120, 100, 20);
            var tool = new Ncc_Matching();
            controller.Int_Ncc_Parameter(tool, "grey");
            using (var control = new UserWindow { Width = 120, Height = 100 })
            {
                // A click made before the draw is not one of its corners.
                control.Draw(MouseButtons.Left, (100, 90), (100, 90)).Wait();
                // Not awaited: Draw's first 300 ms pause lets Crate_Ncc_Region3 start waiting.
                // Rows 10 to 39 and columns 20 to 59 give 30 * 40 pixels.
                control.Draw(MouseButtons.Left, (20, 10), (59, 39));
                controller.Crate_Ncc_Region3(image, control.HalconWindow, tool, "search area");
                Assert.Equal(new[] { 40.0 * 30, 24.5, 39.5 }, AreaCenter(tool.List_Region[0]));

                // Centre, then the end of the long axis, then a point at the half width.
                control.Draw(MouseButtons.Left, (60, 50), (80, 50), (60, 40), (60, 40));
                // Centre at row 50, column 60. The axis end at X 80 gives half length 20, and the
                // point at Y 40 gives 10, so the rectangle has 41 columns and 21 rows.
                controller.Crate_Ncc_Template_Region(image, control.HalconWindow, tool, "template");
                Assert.Equal(new[] { 41.0 * 21, 50, 60 }, AreaCenter(tool.Region_ModelID));
            }

            // Rows 5 to 14 and columns 6 to 25 give 10 * 20 pixels, centred on (9.5, 15.5).
            tool.Rectangle1 = new HTuple(5, 6, 14, 25);
            controller.Get_Ncc_Rectangle1_D(Images.Window(120, 100), tool, 14, "area");
            Assert.Equal(new[] { 10.0 * 20, 9.5, 15.5 }, AreaCenter(tool.List_Region[0]));
        }

        [Fact]
        public void Brush_adds_and_erases_a_disc_where_the_user_presses()
        {
            var controller = Station.New();
            HObject image = Images.Make(100, 80, 0);
            var tool = new Shape_Matching();
            controller.Int_Location_Parameter(tool, "mark");
            // A 20 x 20 square of 400 pixels centred on (19.5, 19.5), the start for both brush
            // strokes.
            HOperatorSet.GenRectangle1(out tool.Location_Union_Region_Thresold, 10, 10, 29, 29);
            tool.Location_ho_ImageReduced = image;
            tool.Brush_Size = 5;
            using (var control = new UserWindow { Width = 100, Height = 80 })
            {
                // The press at X 60, Y 50 lies outside the square, so the added disc's area adds
                // to 400 in full.
                control.Draw(MouseButtons.Left, (60, 50), (60, 50));
                controller.Edit_Region_run2(image, control.HalconWindow, tool, true);
                HOperatorSet.GenCircle(out HObject disc, 50, 60, 5);
                Assert.Equal(400 + AreaCenter(disc)[0], AreaCenter(tool.Location_Union_Region_Thresold)[0]);

                // The right button with false erases the same disc and leaves only the square.
                control.Draw(MouseButtons.Right, (60, 50), (60, 50));
                controller.Edit_Region_run2(image, control.HalconWindow, tool, false);
                Assert.Equal(new[] { 400.0, 19.5, 19.5 }, AreaCenter(tool.Location_Union_Region_Thresold));
            }

            // A buffer window has no mouse: the region stays as it was.
            controller.Edit_Region_run2(image, Images.Window(100, 80), tool, true);
            Assert.Equal(400.0, AreaCenter(tool.Location_Union_Region_Thresold)[0]);
        }

        [Fact]
        public void Saved_and_taken_images_read_back_with_their_size_and_grey_values()
        {
            var controller = Station.New();
            // Grey 30 with a 180 bar over rows 12 to 19 and columns 10 to 29, so (15, 15) is in
            // the bar and (50, 40) is background.
            HObject Part() => Images.Make(64, 48, 30, g => g.FillRectangle(Images.Grey(180), 10, 12, 20, 8));
            // A unique name lets the wildcard search find exactly this file among others in the
            // folder.
            string name = Guid.NewGuid().ToString("N");

            controller.Save_Image_Mode(Part(), name + ".png");
            string saved = Directory.GetFiles(Global1.Global.gGetSrveimageDirPath(), "*" + name + ".png").Single();
            string errorImage = Path.Combine(Path.GetTempPath(), name + ".bmp");
            controller.Write_Err_Image(Part(), "bmp", errorImage);
            HWindow window = Images.Window(64, 48);
            controller.DispImage(window, Part());
            HObject shown = new HObject();
            // Reads what the window now shows back into an image, the third route checked below.
            controller.Window_Image(window, ref shown);

            foreach (var bmp in new[] { Images.Load(saved), Images.Load(errorImage), Images.Pixels(shown) })
                using (bmp)
                {
                    Assert.Equal(new[] { 64, 48 }, new[] { bmp.Width, bmp.Height });
                    Assert.Equal(180, bmp.GetPixel(15, 15).G);
                    Assert.Equal(30, bmp.GetPixel(50, 40).G);
                }
            File.Delete(saved);
            File.Delete(errorImage);

            // The format follows the name's extension.
            foreach (var (extension, format) in new[] { (".jpeg", ImageFormat.Jpeg), (".tiff", ImageFormat.Tiff) })
            {
                controller.Save_Image_Mode(Part(), name + extension);
                saved = Directory.GetFiles(Global1.Global.gGetSrveimageDirPath(), "*" + name + extension).Single();
                // RawFormat comes from the file's content, so this checks the encoding, not the
                // extension.
                using (var image = System.Drawing.Image.FromFile(saved)) Assert.Equal(format, image.RawFormat);
                File.Delete(saved);
            }
        }

        [Fact]
        public void The_overall_result_is_shown_green_when_every_tool_passed_and_red_otherwise()
        {
            var controller = Station.New();
            var location = new Shape_Matching();
            // Scans every pixel of the window's image for the exact colour.
            bool Shows(System.Drawing.Color color, HWindow window)
            {
                HObject shown = new HObject();
                controller.Window_Image(window, ref shown);
                using (var bmp = Images.Pixels(shown))
                    return Enumerable.Range(0, bmp.Width * bmp.Height).Any(i => bmp.GetPixel(i % bmp.Width, i / bmp.Width).ToArgb() == color.ToArgb());
            }
            void Display(HWindow window) => controller.Window_Display_Results(window, Images.Make(200, 100, 60), controller.m_Data,
                location, new Shape_Matching(), new QR_Code(), new One_Code(), new Bolb(), new Measure_Pairs1D(), new Ncc_Matching(),
                new Measurement_Center(), new Region_Circle());

            HWindow passed = Images.Window(200, 100);
            // Freshly created tools are expected to count as passed.
            Display(passed);
            Assert.True(Shows(System.Drawing.Color.Lime, passed) && !Shows(System.Drawing.Color.Red, passed));

            controller.Int_Location_Parameter(location, "mark");
            // One failing tool is enough to turn the result red with no lime left.
            location.Location_Test_Ok_NG_Array[0] = true;
            HWindow failed = Images.Window(200, 100);
            Display(failed);
            Assert.True(Shows(System.Drawing.Color.Red, failed) && !Shows(System.Drawing.Color.Lime, failed));
        }
    }
}
