/*
 * Tests the measuring tools on synthetic images whose edges lie at known half-pixel positions, so
 * each measured width, corner, centre or distance can be compared with exact numbers. Part and
 * Moved draw a bright 60 x 40 rectangle, either where it is taught or shifted and turned. Location
 * teaches a shape-matching tool on it, and DrawCentre gives a centre tool its rectangle through
 * simulated mouse input. The last two tests chain the tools: the location is found in the moved
 * image first, and the measuring tool then follows its pose. In the OK/NG arrays, true marks NG.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using HalconDotNet;
using ImageVariableClass;
using Xunit;

namespace Security.Tests
{
    // Jobs 13 and 14: measure pairs, the measuring centre and 2D distances, on bars and rectangles of known place.
    public class MeasuringTests
    {
        // A bright 60 x 40 rectangle centred at (row, col), turned by deg; where it is taught it covers columns
        // 40-99 and rows 30-69, so its edges lie at 39.5, 99.5, 29.5 and 69.5.
        static HObject Part(double row = 49.5, double col = 69.5, double deg = 0) => Images.Make(160, 120, 0, g =>
        {
            double a = deg * Math.PI / 180;
            // Anti-aliasing is used only for turned parts, so the unturned rectangle has hard
            // edges at exact half-pixel positions.
            if (deg != 0) g.SmoothingMode = SmoothingMode.AntiAlias;
            // Corners (±1, ±1) are scaled by the half-sizes 30 in columns and 20 in rows and
            // turned counter-clockwise, as in the matching tests. The 0.5 aligns HALCON and GDI+
            // pixel centres. At the defaults, x runs from 40 to 100, which fills columns 40-99.
            g.FillPolygon(Images.Grey(200), new[] { (-1, -1), (1, -1), (1, 1), (-1, 1) }.Select(k => new PointF(
                (float)(col + 0.5 + 30 * k.Item1 * Math.Cos(a) + 20 * k.Item2 * Math.Sin(a)),
                (float)(row + 0.5 - 30 * k.Item1 * Math.Sin(a) + 20 * k.Item2 * Math.Cos(a)))).ToArray());
        });

        // The part moved down and right and turned by 10 degrees.
        static HObject Moved() => Part(69.5, 94.5, 10);

        // A location tool taught on the part where Part() puts it.
        static Shape_Matching Location(velbevik.JalmelinController controller, HWindow window)
        {
            var location = new Shape_Matching();
            controller.m_Data.m_Set_WindowHandle = window;
            controller.Int_Location_Parameter(location, "part");
            // The template is centred on the part with half-lengths 36 and 26, six pixels beyond
            // the part's 30 and 20.
            location.Rectangle1 = new HTuple(49.5, 69.5, 0, 36, 26);
            // The tool index is given directly as 0, the only tool this location has.
            controller.Get_Location_Rectangle2_D(Part(), window, location, 0, 12, "");
            // The search rectangle covers the whole image, rows 0-119 and columns 0-159, so the
            // moved part can be found.
            location.Rectangle1 = new HTuple(0.0, 0, 119, 159);
            controller.Get_Location_Rectangle1_D(window, location, 12, "");
            return location;
        }

        // The user draws the centre tool's rectangle around the part where Part() puts it.
        static void DrawCentre(velbevik.JalmelinController controller, Measurement_Center tool)
        {
            using (var control = new UserWindow { Width = 160, Height = 120 })
            {
                // The first point, (70, 50) as (x, y), is about the part's centre (69.5, 49.5).
                // The others lie 28 columns right of it and 18 rows below it, just inside the
                // part's half-sizes of 30 and 20.
                control.Draw(MouseButtons.Left, (70, 50), (98, 50), (70, 68), (70, 68));
                // The tool is created inside the using block, while the control that received the
                // drawn points still exists.
                controller.Create_Measurement_Center(Part(), control.HalconWindow, tool);
            }
        }

        [Fact]
        public void Measure_pairs_give_the_bar_widths_checked_against_the_limits()
        {
            var controller = Station.New();
            // A 200 x 60 image with a background of grey 30 and three full-height bars of grey 200
            // at columns 30-39, 60-73 and 100-119, so they are 10, 14 and 20 wide.
            HObject image = Images.Make(200, 60, 30, g =>
            {
                g.FillRectangle(Images.Grey(200), 30, 0, 10, 60);
                g.FillRectangle(Images.Grey(200), 60, 0, 14, 60);
                g.FillRectangle(Images.Grey(200), 100, 0, 20, 60);
            });
            var tool = new Measure_Pairs1D();
            controller.Int_Measure_Pairs_Parameter(tool, "bars");
            tool.List_Sigma[0] = 1;
            using (var control = new UserWindow { Width = 200, Height = 60 })
            {
                // The first point, at column 80, lies between the second and third bars; the
                // second point is 70 columns to its right.
                control.Draw(MouseButtons.Left, (80, 30), (150, 30), (80, 40), (80, 40));
                controller.Crate_Measure_Pairs_Region(image, control.HalconWindow, tool, "draw");
            }
            HWindow window = Images.Window(200, 60);

            // Each bar gives one edge pair, so three pairs give widths 10, 14 and 20. All are
            // within the limits, so the result is OK.
            controller.Auto_Find_Measure_Pairs1D1(image, window, tool);
            Assert.Equal(3, tool.Count);
            Assert.Equal(new[] { 10.0, 14, 20 }, tool.List_Out_Scores.Take(3).Select(w => Math.Round(w, 6)));
            Assert.False(tool.Test_Ok_NG_Array[0]);
            var listBox = new ListBox();
            controller.Test_Measure_Pairs1D_Result(tool, listBox);
            Assert.Equal(3, listBox.Items.Count);
            // One list line is written per pair, and the third line is the 20-wide bar, pair 2.
            // The string form equals that last line without its prefix up to ]:.
            Assert.EndsWith("]:No Tool: 1Pair 2: 20=>OK", listBox.Items[2].ToString());
            string text = "";
            controller.Test_Measure_Pairs1D_Result_str(tool, ref text);
            Assert.Equal("No Tool: 1Pair 2: 20=>OK", text);

            // The 20-wide bar exceeds an upper limit of 15, so the tool turns NG.
            tool.List_Set_Scores_Upper_Limit[0] = 15;
            controller.Auto_Find_Measure_Pairs1D1(image, window, tool);
            Assert.True(tool.Test_Ok_NG_Array[0]);

            // The sum 10 + 14 + 20 is checked instead of each width.
            tool.List_Set_Scores_Upper_Limit[0] = 50;
            // Find_Measure_Pairs1D2 writes the sum 44 into every pair's score, and 44 lies within
            // the limit of 50.
            controller.Find_Measure_Pairs1D2(image, window, tool);
            Assert.Equal(new[] { 44.0, 44, 44 }, tool.List_Out_Scores.Take(3).Select(w => Math.Round(w, 6)));
            Assert.False(tool.Test_Ok_NG_Array[0]);

            // Negative pairs are the gaps between the bars; an image without bars has no pair: NG.
            tool.List_Transition[0] = "negative";
            tool.List_Set_Scores_Upper_Limit[0] = 20;
            // The gaps run between the edges at 39.5 and 59.5 and between 73.5 and 99.5, so they
            // are 20 and 26 wide. Only these two inner gaps are paired.
            controller.Auto_Find_Measure_Pairs1D1(image, window, tool);
            Assert.Equal(new[] { 20.0, 26 }, tool.List_Out_Scores.Take(tool.Count).Select(w => Math.Round(w, 6)));
            tool.List_Transition[0] = "positive";
            // A uniform image has no edges, so no pair is found.
            controller.Auto_Find_Measure_Pairs1D1(Images.Make(200, 60, 30), window, tool);
            Assert.Equal(0, tool.Count);
            Assert.True(tool.Test_Ok_NG_Array[0]);
        }

        [Fact]
        public void Measuring_centre_gives_the_corners_centre_and_angle_of_the_drawn_rectangle()
        {
            var controller = Station.New();
            HObject image = Part();
            var tool = new Measurement_Center();
            controller.Int_Measurement_Center_Parameter(tool, "centre");
            DrawCentre(controller, tool);
            HWindow window = Images.Window(160, 120);

            // An empty camera parameter tuple, an empty pose and 0 give results in pixels. The
            // corners run clockwise from the top left, followed by the centre and the angle, all
            // on the part's edges at 29.5, 39.5, 69.5 and 99.5.
            controller.Find_Measurement_Center(image, window, tool, new HTuple(), new HTuple(), 0);
            Assert.False(tool.Test_Ok_NG_Array[0]);
            double[] found = { tool.Out_Row1, tool.Out_Column1, tool.Out_Row2, tool.Out_Column2, tool.Out_Row3, tool.Out_Column3,
                tool.Out_Row4, tool.Out_Column4, tool.Out_Row_Center, tool.Out_Column_Center, tool.Out_Angle };
            // Adding 0 turns a −0 from rounding into 0.
            Assert.Equal(new[] { 29.5, 39.5, 29.5, 99.5, 69.5, 99.5, 69.5, 39.5, 49.5, 69.5, 0 }, found.Select(v => Math.Round(v, 3) + 0));
            var listBox = new ListBox();
            controller.Test_Measurement_Center_Result(tool, listBox);
            // Six list lines are written, and the fifth holds the centre. The centre string equals
            // that line after its ]: prefix.
            Assert.Equal(6, listBox.Items.Count);
            Assert.EndsWith("]:Ten: 1R_Center: 49.50C_Center: 69.5=>OK", listBox.Items[4].ToString());
            string centre = "", angle = "";
            controller.Test_Measurement_Center_Result_Str(tool, ref centre, ref angle);
            Assert.Equal("Ten: 1R_Center: 49.50C_Center: 69.5=>OK", centre);
            Assert.Equal("Ten: 1Angle: 0.00=>OK", angle);

            // Calibrated: a camera 0.5 m above the plane, focus 10 mm, 10 um cells, centre at the image origin.
            controller.Find_Measurement_Center(image, window, tool, new HTuple("area_scan_division", 0.01, 0.0, 1e-5, 1e-5, 0.0, 0.0, 160, 120),
                new HTuple(0.0, 0.0, 0.5, 0.0, 0.0, 0.0, 0), 1);
            // The results are half the pixel values, with rows and columns exchanged. Column 69.5
            // gives Out_Row_Center 34.75, row 49.5 gives Out_Column_Center 24.75, and the first
            // corner's column 39.5 and row 29.5 give 19.75 and 14.75. This fits 10 µm × 0.5 m / 10
            // mm = 0.5 mm per pixel.
            Assert.Equal(new[] { 34.75, 24.75, 19.75, 14.75 }, new[] { tool.Out_Row_Center, tool.Out_Column_Center, tool.Out_Row1, tool.Out_Column1 }.Select(v => Math.Round(v, 3)));

            // No rectangle in the image: NG, and the last results stay.
            controller.Find_Measurement_Center(Images.Make(160, 120, 0), window, tool, new HTuple(), new HTuple(), 0);
            Assert.True(tool.Test_Ok_NG_Array[0]);
            Assert.Equal(34.75, tool.Out_Row_Center, 3);
        }

        [Fact]
        public void Two_d_distances_from_four_line_tools_are_checked_against_their_limits()
        {
            var controller = Station.New();
            HObject image = Part();
            var tool = new Measurement_Center();
            HWindow window = Images.Window(160, 120);
            // Left, right, top and bottom edges, each drawn as a line from (x, y) to (x, y).
            var lines = new[] { ((41, 35), (41, 65)), ((98, 35), (98, 65)), ((50, 32), (90, 32)), ((50, 67), (90, 67)) };
            // Each pass adds a line tool, selects it, draws its line and measures it at once, so
            // every tool is checked right after it is made.
            for (int i = 0; i < 4; i++)
            {
                controller.Int_Measurement_Center_Parameter(tool, "edge" + i);
                tool.Select_Tool = i;
                using (var control = new UserWindow { Width = 160, Height = 120 })
                {
                    control.Draw(MouseButtons.Left, lines[i].Item1, lines[i].Item2);
                    controller.Create_Measurement_Center2D(image, control.HalconWindow, tool);
                }
                controller.Find_Measurement_Center2D(image, window, tool);
                Assert.False(tool.Test_Ok_NG || tool.Test_Ok_NG_Array[i]);
            }
            // The top tool's fitted line, given as row and column of both ends, runs along the
            // edge row 29.5 over the drawn span, columns 50 to 90.
            Assert.Equal(new[] { 29.5, 50, 29.5, 90 }, tool.hv_MetParameter[2].ToDArr().Select(v => Math.Round(v, 3)));
            // The left tool's mean point lies at row 50, midway between the drawn rows 35 and 65,
            // on the edge column 39.5.
            Assert.Equal(new[] { 50, 39.5 }, new[] { Math.Round(tool.Array_Average_Row[0], 3), Math.Round(tool.Array_Average_Cow[0], 3) });

            var edges = new Edge_Parameter2 { K = 0.5, Measurement2_Upper_Limit = 15 };
            // The part is 60 columns wide (39.5 to 99.5) and 40 rows high (29.5 to 69.5), and the
            // distances asserted are half of these, 30 and 20. The 20 exceeds
            // Measurement2_Upper_Limit of 15, so the second check is NG while the first passes.
            controller.jalmelin_Distance_Sl_2D_1(image, window, tool, edges);
            controller.jalmelin_Distance_Sl_2D_2(image, window, tool, edges);
            Assert.Equal(30, edges.Out_Measurement1_Distance.D, 3);
            Assert.Equal(20, edges.Out_Measurement2_Distance.D, 3);
            Assert.False(edges.Test1_OK_NG);
            Assert.True(edges.Test2_OK_NG);

            // Rebuilt to take dark-to-light edges only, the bottom tool measuring downwards finds the top edge.
            tool.Select_positive_negative = "positive";
            controller.Ref_2D_Measurement_Center(tool);
            controller.Find_Measurement_Center2D(image, window, tool);
            // Tool 3, drawn at row 67 near the bottom edge, now reports the top edge at row 29.5.
            Assert.Equal(29.5, tool.Array_Average_Row[3], 3);

            // Rebuilt with tool 3 measured last, selected tool 1 alone takes light-to-dark edges: the left edge.
            tool.Select_positive_negative = "negative";
            tool.Select_Tool = 1;
            controller.Ref_2D_Measurement_Center(tool);
            // Tools 1 and 3 are measured in turn, each selected first.
            foreach (int i in new[] { 1, 3 })
            {
                tool.Select_Tool = i;
                controller.Find_Measurement_Center2D(image, window, tool);
            }
            // Tool 1 now reports the left edge at column 39.5 instead of the right edge, and tool
            // 3 still reports the top edge at row 29.5.
            Assert.Equal(new[] { 39.5, 29.5 }, new[] { tool.Array_Average_Cow[1], tool.Array_Average_Row[3] }.Select(v => Math.Round(v, 3)));

            // Nothing to measure: NG.
            controller.Find_Measurement_Center2D(Images.Make(160, 120, 0), window, tool);
            // Both the selected tool 3 and the overall flag turn NG.
            Assert.True(tool.Test_Ok_NG && tool.Test_Ok_NG_Array[3]);
        }

        [Fact]
        public void Measure_pairs_after_a_location_follow_the_moved_part()
        {
            var controller = Station.New();
            HWindow window = Images.Window(160, 120);
            Shape_Matching location = Location(controller, window);
            var tool = new Measure_Pairs1D { K = 0.1 };
            controller.Int_Measure_Pairs_Parameter(tool, "length");
            tool.List_Sigma[0] = 1;
            // The measuring region crosses the part along its width. It is centred on the taught
            // part at angle 0 with half-lengths 45 and 5, so it reaches from column 24.5 to 114.5,
            // across the edges at 39.5 and 99.5.
            HOperatorSet.GenRectangle2(out HObject across, 49.5, 69.5, 0, 45, 5);
            tool.List_Region[0] = across;
            HObject moved = Moved();
            // The location is found in the moved image first and then passed to the measuring
            // calls.
            controller.FindShapeModel(moved, window, location);

            controller.Auto_Find_Measure_Pairs1D(moved, window, tool, location);
            // A single pair spans the turned part's 60-pixel width, and its score is 6.0.
            Assert.Equal(new[] { 1, 6.0 }, new[] { tool.Count, Math.Round(tool.List_Out_Scores[0], 1) });
            Assert.False(tool.Test_Ok_NG_Array[0]);
            // Clearing the score makes the next check show that Find_Measure_Pairs1D writes its
            // own result.
            tool.List_Out_Scores[0] = 0;
            controller.Find_Measure_Pairs1D(moved, window, tool, location);
            Assert.Equal(new[] { 1, 6.0 }, new[] { tool.Count, Math.Round(tool.List_Out_Scores[0], 1) });
        }

        [Fact]
        public void Measuring_centre_aligned_to_the_location_follows_the_moved_part()
        {
            var controller = Station.New();
            HWindow window = Images.Window(160, 120);
            Shape_Matching location = Location(controller, window);
            var tool = new Measurement_Center();
            controller.Int_Measurement_Center_Parameter(tool, "centre");
            tool.List_MeasureLength1[0] = 10;
            DrawCentre(controller, tool);
            // The metrology model is linked to the location tool before any search in the moved
            // image.
            controller.Jalmelin_Measurementcenter_SetMetrologyModelParam(tool, location);
            HObject moved = Moved();
            // The model has not been aligned yet, and the moved part is NG.
            controller.Find_Measurement_Center(moved, window, tool, new HTuple(), new HTuple(), 0);
            Assert.True(tool.Test_Ok_NG_Array[0]);

            controller.FindShapeModel(moved, window, location);
            // The order matters here: find the location in the moved image, align the model to it,
            // and only then measure.
            controller.jalmelin_Measurementcenter_AlignMetrologyModel(tool, location);
            controller.Find_Measurement_Center(moved, window, tool, new HTuple(), new HTuple(), 0);
            Assert.False(tool.Test_Ok_NG_Array[0]);
            // The centre matches Moved's (69.5, 94.5), and the angle its 10 degrees within 0.15.
            Assert.Equal(new[] { 69.5, 94.5 }, new[] { tool.Out_Row_Center, tool.Out_Column_Center }.Select(v => Math.Round(v, 1)));
            Assert.InRange(tool.Out_Angle, 9.85, 10.15);
        }
    }
}
