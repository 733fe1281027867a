/*
 * Exercises the controller's blob tools on images drawn in memory. Each test draws bright
 * rectangles or L-shaped parts, builds one Bolb whose regions are taught in turn through Tools,
 * runs a check, find or auto-find call, and asserts scores, OK/NG flags, positions, angles and log
 * lines. The positioned tests first teach a Shape_Matching location tool on a part at (60, 60).
 * They then run FindShapeModel on an image where the part has moved, so the blob region has to
 * follow the match. xUnit makes a new instance for each test, so Station.New() runs once per test.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using HalconDotNet;
using ImageVariableClass;
using velbevik;
using Xunit;

namespace Security.Tests
{
    // Job 4: blob tools. A tool's score is the area of the bright parts in its region whose area lies in
    // the feature range; a tool is OK (flag false) when its score lies within its limits.
    public class BlobTests : IDisposable
    {
        readonly JalmelinController c = Station.New();
        readonly string log;

        /// <summary>
        /// The log is deleted here as well as in Dispose so that no lines from an earlier run
        /// remain, since two tests compare the whole file with File.ReadAllLines.
        /// </summary>
        public BlobTests() { log = c.Path_DataTxt(); Dispose(); }

        public void Dispose() => File.Delete(log);

        // One tool per region, each given as rectangle2 [row, column, phi, length1, length2].
        Bolb Tools(HObject image, HWindow window, params double[][] regions)
        {
            // All regions share one Bolb, and index i addresses its lists. i picks the parameter
            // set named "blob" + i, the selected tool and the slot that Get_Bolb_Region_D teaches,
            // so Rectangle1 must be set before that call for each i.
            var tool = new Bolb();
            for (int i = 0; i < regions.Length; i++)
            {
                c.Int_Bolb_Parameter(tool, "blob" + i);
                tool.Select_Tool = i;
                tool.Rectangle1 = new HTuple(regions[i]);
                c.Get_Bolb_Region_D(image, window, tool, new Shape_Matching(), i, 12, "blob");
            }
            return tool;
        }

        /// <summary>
        /// One square 38 pixels along the part's column axis from its origin. This matches the
        /// offset in BlobAt and the column 98 = 60 + 38 of BlobRegion.
        /// </summary>
        static readonly (double Row, double Col)[] Blob = { (0, 38) };

        // The location tool's L-shaped part with its origin at (row, col), turned counter-clockwise by deg,
        // and a bright 25 x 25 square at each offset (row, column) in the part's frame.
        static HObject Parts(params (double Row, double Col, double Deg, (double Row, double Col)[] Blobs)[] parts) => Images.Make(200, 160, 0, g =>
        {
            // Anti-aliasing gives the edges of turned squares in-between greys, so the tests
            // assert areas in ranges such as 560..690 around 25 x 25 = 625.
            g.SmoothingMode = SmoothingMode.AntiAlias;
            foreach (var p in parts)
            {
                // The half-pixel shift puts the part origin at the centre of pixel (row, col),
                // since in GDI+ pixel x covers x to x + 1.
                g.TranslateTransform((float)p.Col + 0.5f, (float)p.Row + 0.5f);
                // With y pointing down, GDI+ turns positive angles clockwise on screen, so the
                // minus sign makes deg counter-clockwise, as BlobAt and the located angles expect.
                g.RotateTransform((float)-p.Deg);
                // The L is a bar 30 wide from y -12 to -2 plus a leg 10 wide from x -15 to -5 that
                // runs down to y 12, so the part spans 30 x 24 around its origin.
                g.FillPolygon(Images.Grey(200), new[] { new PointF(-15, -12), new PointF(15, -12), new PointF(15, -2), new PointF(-5, -2), new PointF(-5, 12), new PointF(-15, 12) });
                // Subtracting 12.5 centres each 25 x 25 square on its (row, column) offset.
                foreach (var b in p.Blobs) g.FillRectangle(Images.Grey(200), (float)b.Col - 12.5f, (float)b.Row - 12.5f, 25, 25);
                // The reset makes the next part's shift and turn start from the image origin, not
                // from this part's frame.
                g.ResetTransform();
            }
        });

        // Where the blob of a part found at (row, column, angle) lies.
        static double[] BlobAt(double row, double col, double angle) => new[] { row - Math.Sin(angle) * 38, col + Math.Cos(angle) * 38 };

        // A location tool taught on the part at (60, 60) that searches rows 10..150, columns 10..190.
        Shape_Matching Location(HWindow window)
        {
            // Rectangle1 first holds the rectangle2 (60, 60, 0, 22, 18), a 44 x 36 box around the
            // 30 x 24 part, for teaching. It is then overwritten with the search rectangle1 (10,
            // 10, 150, 190) for the second call, so each assignment must come right before its own
            // call.
            var location = new Shape_Matching();
            c.Int_Location_Parameter(location, "part");
            location.Rectangle1 = new HTuple(60.0, 60, 0, 22, 18);
            c.Get_Location_Rectangle2_D(Parts((60, 60, 0, Blob)), window, location, 0, 12, "part");
            location.Rectangle1 = new HTuple(10.0, 10, 150, 190);
            c.Get_Location_Rectangle1_D(window, location, 12, "search");
            return location;
        }

        /// <summary>
        /// A 40 x 40 region centred on the taught part's blob at (60, 60 + 38).
        /// </summary>
        static readonly double[] BlobRegion = { 60, 98, 0, 20, 20 };

        [Fact]
        public void Unpositioned_checks_score_the_blob_area_and_flag_it_against_the_limits()
        {
            // Region 0 spans rows 10..70 and columns 5..85. It holds the square at rows 20..44,
            // columns 20..44 (area 625, centre 32, 32), plus the dim square and the 10 x 10 one,
            // which the ranges drop. Region 1 spans rows 50..110 and columns 90..150 and holds the
            // square at rows 60..99, columns 100..139 (area 1600, centre 79.5, 119.5).
            HObject image = Images.Make(160, 120, 20, g =>
            {
                g.FillRectangle(Images.Grey(200), 20, 20, 25, 25);
                g.FillRectangle(Images.Grey(50), 55, 20, 25, 25);   // below the grey range
                g.FillRectangle(Images.Grey(200), 20, 55, 10, 10);  // below the feature range
                g.FillRectangle(Images.Grey(200), 100, 60, 40, 40);
            });
            HWindow window = Images.Window(160, 120);
            Bolb tool = Tools(image, window, new[] { 40, 45, 0, 40, 30.0 }, new[] { 80, 120, 0, 30, 30.0 });

            for (int i = 0; i < 2; i++)
            {
                tool.Select_Tool = i;
                c.Test_Bolb_Region_D(image, window, tool, new Shape_Matching());
            }
            Assert.Equal(new[] { 625.0, 1600 }, new[] { tool.P_str_List_Out_Scores[0], tool.P_str_List_Out_Scores[1] });
            Assert.Equal(new[] { 32.0, 32, 79.5, 119.5 }, new double[] { tool.Out_hv_Row[0], tool.Out_hv_Column[0], tool.Out_hv_Row[1], tool.Out_hv_Column[1] });
            // 1600 exceeds tool 1's upper limit P_str_List_Set_Test_Scores, as raising that limit
            // to 2000 below shows.
            Assert.Equal(new[] { false, true }, new[] { tool.Test_Ok_NG_Array[0], tool.Test_Ok_NG_Array[1] });

            for (int i = 0; i < 2; i++)
            {
                tool.Select_Tool = i;
                c.Find_Bolb2(image, window, tool);
            }
            Assert.Equal(new[] { false, true }, new[] { tool.Test_Ok_NG_Array[0], tool.Test_Ok_NG_Array[1] });

            // The angle of the line from blob 0 to blob 1 is taken only when both flags are false.
            c.Find_Bolb2_Alage(image, window, tool);
            // Flag 1 is still true here, so no angle is produced.
            Assert.Equal(0, tool.hv_Out3_AngleDeg.Length);
            tool.P_str_List_Set_Test_Scores[1] = 2000;
            c.Find_Bolb2(image, window, tool);
            c.Find_Bolb2_Alage(image, window, tool);
            // Rows grow downward, so the row difference is negated: atan2(-47.5, 87.5) is about
            // -28.5 degrees.
            Assert.Equal(Math.Atan2(-(79.5 - 32), 119.5 - 32) * 180 / Math.PI, tool.hv_Out3_AngleDeg.D, 6);
        }

        [Fact]
        public void Auto_find_logs_each_tool_and_gives_the_last_blobs_rotated_rectangle()
        {
            HObject image = Images.Make(160, 120, 20, g =>
            {
                // Region 0 (rows and columns 5..55) holds the 40 x 40 square, 1600 pixels, and
                // fails. Region 2 holds the 40 x 16 bar, 640 pixels before rasterising, turned 30
                // degrees counter-clockwise about (80, 110).
                g.FillRectangle(Images.Grey(200), 10, 10, 40, 40);
                g.TranslateTransform(110, 80);
                g.RotateTransform(-30);
                g.FillRectangle(Images.Grey(200), -20, -8, 40, 16);
            });
            HWindow window = Images.Window(160, 120);
            // The middle region holds no blob.
            Bolb tool = Tools(image, window, new[] { 30, 30, 0, 25, 25.0 }, new[] { 30, 125, 0, 15, 15.0 }, new[] { 80, 110, 0, 35, 35.0 });

            c.Auto_Find_Bolb2(image, window, tool, new Shape_Matching());

            double area = tool.P_str_List_Out_Scores[2];
            Assert.InRange(area, 600, 680);
            Assert.Equal(0.0, tool.P_str_List_Out_Scores[1]);
            // The log has one line per tool in tool order, with the score written into the OK or
            // NG text; the empty region logs 0 and fails.
            Assert.Equal(new[] { "Rectangle2分数结果NG_1600% 范围是否在 1~99", "Rectangle2分数结果NG_0% 范围是否在 1~99", "Rectangle2分数结果OK_" + area + "%" }, File.ReadAllLines(log));
            Assert.Equal(new[] { true, true, false }, tool.Test_Ok_NG_Array.Take(3));
            Assert.InRange(tool.hv_Out1_AngleDeg.D, 28.5, 31.5);
            // Only sin(angle - 30°) is bounded, so either direction of the bar's axis passes, 30
            // or 210 degrees.
            Assert.InRange(Math.Sin((tool.hv_Out2_AngleDeg.D - 30) * Math.PI / 180), -0.03, 0.03);
            Assert.InRange(tool.hv_Out_CoreRow.D, 79, 81);
            Assert.InRange(tool.hv_Out_CoreColumn.D, 109, 111);
            // Corner 1 lies back along the long side and up along the short side from the centre.
            Assert.InRange(tool.hv_Out_X1.D, 82, 84.5);
            Assert.InRange(tool.hv_Out_Y1.D, 88, 90.5);
        }

        [Fact]
        public void Calibration_turns_the_blob_points_into_millimetres_on_the_world_plane()
        {
            // The bright rectangle covers rows 40..59 and columns 60..99, centre (49.5, 79.5).
            // That lies inside the region's rows 30..70 and columns 50..110.
            HObject image = Images.Make(200, 150, 20, g => g.FillRectangle(Images.Grey(200), 60, 40, 40, 20));
            HWindow window = Images.Window(200, 150);
            Bolb tool = Tools(image, window, new[] { 50, 80, 0, 30, 20.0 });
            c.Auto_Find_Bolb2(image, window, tool, new Shape_Matching());
            // 10 um pixels, 10 mm focus, plane 0.5 m away turned 90 degrees about z and moved (10, 20) mm:
            // x = (row - 75) / 2 - 20 mm, y = 10 - (column - 100) / 2 mm.
            var camera = new HTuple(new HTuple("area_scan_division"), new HTuple(new[] { 0.01, 0, 1e-5, 1e-5, 100, 75, 200, 150 }));
            // A focus of 0.01 m, 1e-5 m pixels and a plane 0.5 m away give 0.01 / (0.5 * 1e-5) =
            // 2000 pixels per metre, so one pixel is 0.5 mm, hence the halving above.
            var pose = new HTuple(new[] { 0.01, 0.02, 0.5, 0, 0, 90, 0 });

            c.Calibration_Bolb_Conversion(ref tool, camera, pose);

            double[] world = { tool.Out_hv_Row[0], tool.Out_hv_Column[0], tool.hv_Out_X1, tool.hv_Out_Y1, tool.hv_Out_X3, tool.hv_Out_Y3, tool.hv_Out_CoreRow, tool.hv_Out_CoreColumn };
            // Traced through the formulas, centre (49.5, 79.5) gives (-32.75, 20.25). Corner 1 at
            // pixel (40, 60) gives (-37.5, 30), and corner 3 at (59, 99) gives (-28, 10.5). The
            // centre serves as both the point and the core.
            double[] expected = { -32.75, 20.25, -37.5, 30, -28, 10.5, -32.75, 20.25 };
            for (int i = 0; i < expected.Length; i++) Assert.Equal(expected[i], world[i], 6);
        }

        [Fact]
        public void Check_with_a_standard_moves_the_region_with_the_located_part()
        {
            HWindow window = Images.Window(200, 160);
            Shape_Matching location = Location(window);
            HObject image = Parts((110, 120, 20, Blob));
            c.FindShapeModel(image, window, location);
            Bolb tool = Tools(image, window, BlobRegion);

            // With no standard set, the region stays at (60, 98). The moved image has no square
            // there, so the score is 0 and the flag is NG.
            c.Test_Bolb_Region_D(image, window, tool, location);
            Assert.Equal(0.0, tool.P_str_List_Out_Scores[0]);
            Assert.True(tool.Test_Ok_NG_Array[0]);

            // Setting a standard for tool 0 moves its region with the part, which went from (60,
            // 60, 0°) to (110, 120, 20°).
            tool.List_Set_Standard[0] = 1;
            c.Test_Bolb_Region_D(image, window, tool, location);
            Assert.InRange(tool.P_str_List_Out_Scores[0], 560, 690);
            Assert.False(tool.Test_Ok_NG_Array[0]);
            // BlobAt turns the offset (0, 38) counter-clockwise with rows downward. For (110, 120,
            // 20°) it gives 110 - 38 sin 20° ≈ 97.0 and 120 + 38 cos 20° ≈ 155.7.
            double[] blob = BlobAt(110, 120, 20 * Math.PI / 180);
            Assert.InRange(tool.Out_hv_Row[0].D, blob[0] - 1, blob[0] + 1);
            Assert.InRange(tool.Out_hv_Column[0].D, blob[1] - 1, blob[1] + 1);
        }

        [Fact]
        public void Find_and_auto_find_check_the_moved_regions_score_against_both_limits()
        {
            HWindow window = Images.Window(200, 160);
            Shape_Matching location = Location(window);
            HObject image = Parts((110, 120, 20, Blob));
            c.FindShapeModel(image, window, location);
            Bolb tool = Tools(image, window, BlobRegion, BlobRegion);
            // Tool 1 has the same region and area as tool 0 but an upper limit of 500, so it fails
            // while tool 0 passes.
            tool.P_str_List_Set_Test_Scores[1] = 500;

            c.Auto_Find_Bolb(image, window, tool, location);
            double area = tool.P_str_List_Out_Scores[0];
            Assert.InRange(area, 560, 690);
            Assert.Equal(new[] { "Rectangle2分数结果OK_" + area + "%", "Rectangle2分数结果NG_" + area + "% 范围是否在 1~99" }, File.ReadAllLines(log));
            Assert.Equal(new[] { false, true }, new[] { tool.Test_Ok_NG_Array[0], tool.Test_Ok_NG_Array[1] });
            double[] blob = BlobAt(110, 120, 20 * Math.PI / 180);
            Assert.InRange(tool.hv_Out_CoreRow.D, blob[0] - 1, blob[0] + 1);
            Assert.InRange(tool.hv_Out_CoreColumn.D, blob[1] - 1, blob[1] + 1);

            tool.Test_Ok_NG_Array[0] = true;
            // Clearing the flag and the scores first shows that Find_Bolb sets them afresh rather
            // than leaving Auto_Find_Bolb's results.
            tool.P_str_List_Out_Scores[0] = tool.P_str_List_Out_Scores[1] = 0;
            for (int i = 0; i < 2; i++)
            {
                tool.Select_Tool = i;
                c.Find_Bolb(image, window, tool, location);
            }
            Assert.Equal(new[] { area, area }, new[] { tool.P_str_List_Out_Scores[0], tool.P_str_List_Out_Scores[1] });
            Assert.Equal(new[] { false, true }, new[] { tool.Test_Ok_NG_Array[0], tool.Test_Ok_NG_Array[1] });
            tool.Select_Tool = 0;
            tool.P_str_List_Set_Test_Scores_Lowerlimit[0] = 700;   // below the lower limit: NG
            c.Find_Bolb(image, window, tool, location);
            Assert.True(tool.Test_Ok_NG_Array[0]);
        }

        [Fact]
        public void Find_bolb3_passes_only_when_every_located_part_has_its_blob()
        {
            HWindow window = Images.Window(200, 160);
            Shape_Matching location = Location(window);
            foreach (bool secondHasBlob in new[] { true, false })
            {
                // The parts sit at (45, 50, 0°) and (115, 110, 10°), with blobs near (45, 88) and
                // (108.4, 147.4), both inside the search rows 10..150.
                HObject image = Parts((45, 50, 0, Blob), (115, 110, 10, secondHasBlob ? Blob : new (double, double)[0]));
                c.FindShapeModel_Count(image, window, location);
                // Matches below the location tool's minimum score (weak ones on the squares) are passed over.
                double[] scores = location.HTuple_Location_Out_Test_Scores.ToDArr();
                Assert.Equal(2, scores.Count(s => s >= 0.75));
                Bolb tool = Tools(image, window, BlobRegion);

                c.Find_Bolb3(image, window, tool, location);

                // One located part without its blob is enough to make the tool NG.
                Assert.Equal(!secondHasBlob, tool.Test_Ok_NG_Array[0]);
                // The position is the blob of the first located part whose blob is in range.
                int first = Enumerable.Range(0, scores.Length).First(k => scores[k] >= 0.75 && (secondHasBlob || location.Location_Out_hv_Row[k].D < 80));
                double[] blob = BlobAt(location.Location_Out_hv_Row[first], location.Location_Out_hv_Column[first], location.Location_Out_hv_Angle[first]);
                Assert.InRange(tool.Out_hv_Row[0].D, blob[0] - 1.5, blob[0] + 1.5);
                Assert.InRange(tool.Out_hv_Column[0].D, blob[1] - 1.5, blob[1] + 1.5);
            }
        }
    }
}
