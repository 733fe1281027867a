/*
 * Tests the controller's shape and grey-value matching tools on synthetic 160 x 160 images. Grey
 * polygons are drawn at known rows, columns and turns, so each found pose can be checked against
 * the drawn one. Part builds a drawing action, Image paints any number of these onto one image,
 * Teach builds a tool's model and search rectangle, and At checks a result within tolerance. Each
 * test builds its own controller and window, so no state passes between tests. In the OK/NG arrays
 * and flags, true marks a failed (NG) check and false a pass.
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
using velbevik;
using Xunit;

namespace Security.Tests
{
    public class MatchingTests
    {
        // (row, column) corners around the centre of the enclosing rectangle: an L, and a rectangle with a notch.
        static readonly (double, double)[] L = { (-12, -15), (-12, 15), (-2, 15), (-2, -5), (12, -5), (12, -15) };
        static readonly (double, double)[] Notched = { (-9, -14), (-9, 6), (-3, 6), (-3, 14), (9, 14), (9, -14) };

        // Draws the part with its centre at (row, col), turned counter-clockwise by deg as HALCON counts angles.
        static Action<Graphics> Part((double, double)[] shape, double row, double col, double deg = 0) => g =>
        {
            // Degrees are changed to radians for Math.Sin and Math.Cos.
            double a = deg * Math.PI / 180;
            // Anti-aliasing shades border pixels partly, so a turned part has graded edges rather
            // than stair steps.
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // Each corner (dr, dc) is placed at column col + 0.5 + sin a·dr + cos a·dc and row row
            // + 0.5 + cos a·dr − sin a·dc. The 0.5 moves from HALCON pixel centres at whole
            // coordinates to GDI+ pixel centres at half coordinates. At 90 degrees the corner
            // (−12, −15) lands 12 columns left of and 15 rows below the centre: on screen, where
            // rows grow downwards, the turn runs counter-clockwise.
            g.FillPolygon(Images.Grey(200), shape.Select(p => new PointF((float)(col + 0.5 + Math.Sin(a) * p.Item1 + Math.Cos(a) * p.Item2),
                (float)(row + 0.5 + Math.Cos(a) * p.Item1 - Math.Sin(a) * p.Item2))).ToArray());
        };

        /// <summary>
        /// Draws the given parts in order onto one image. Image() with no parts holds nothing to
        /// find, and the tests use it to make a search fail.
        /// </summary>
        static HObject Image(params Action<Graphics>[] parts) => Images.Make(160, 160, 0, g => { foreach (var p in parts) p(g); });

        // Teaches the selected tool on the part in the template rectangle at (row, col) and sets its search rectangle.
        static void Teach(JalmelinController c, HWindow w, Shape_Matching tool, HObject image, double row, double col, HTuple search)
        {
            // Rectangle1 first carries the template as (row, column, angle, 22, 18). Its
            // half-lengths go beyond the L, whose corners reach 15 columns and 12 rows from its
            // centre.
            tool.Rectangle1 = new HTuple(row, col, 0, 22, 18);
            // The same field is reused, so the template must be taken here before the next line
            // overwrites it with the search rectangle.
            c.Get_Location_Rectangle2_D(image, w, tool, tool.Select_Location_Tool, 12, "t");
            // The search rectangle is given as top row, left column, bottom row, right column.
            tool.Rectangle1 = search;
            c.Get_Location_Rectangle1_D(w, tool, 12, "s");
        }

        // Within a pixel, and within a degree of the turn (half a degree for an unturned part).
        static void At(HTuple row, HTuple col, HTuple angle, double r, double c, double deg)
        {
            Assert.InRange(row.D, r - 1, r + 1);
            Assert.InRange(col.D, c - 1, c + 1);
            // Example: a part drawn at 20 degrees passes with 19 to 21, an unturned one only with
            // −0.5 to 0.5.
            double within = deg == 0 ? 0.5 : 1;
            // TupleDeg turns the reported radians into degrees before the check.
            Assert.InRange(angle.TupleDeg().D, deg - within, deg + within);
        }

        /// <summary>
        /// Checks the selected tool's last reported row, column and angle.
        /// </summary>
        static void At(Shape_Matching t, double r, double c, double deg) => At(t.Location_Out_hv_Row, t.Location_Out_hv_Column, t.Location_Out_hv_Angle, r, c, deg);

        static (JalmelinController, HWindow) New()
        {
            var controller = Station.New();
            HWindow window = Images.Window(160, 160);
            // The window is stored in m_Data before any tool method is called.
            controller.m_Data.m_Set_WindowHandle = window;
            return (controller, window);
        }

        [Fact]
        public void A_taught_location_is_found_shifted_and_turned_and_reported()
        {
            var (c, w) = New();
            var tool = new Shape_Matching();
            c.Int_Location_Parameter(tool, "mark");
            // The part is taught where it lies. The search rectangle from 40 to 120 in rows and
            // columns also holds the moved parts below.
            Teach(c, w, tool, Image(Part(L, 60, 60)), 60, 60, new HTuple(40, 40, 120, 120));
            // The model counts as built when List_int_Set_OK holds 1.
            Assert.Equal(1, tool.List_int_Set_OK[0]);
            At(tool, 60, 60, 0);
            // Matching the model in its own teaching image scores close to 1.
            Assert.InRange(tool.Location_Out_Test_Scores.D, 0.99, 1);
            // The area centre of the affine rectangle must be exactly the drawn centre (60, 60).
            HOperatorSet.AreaCenter(tool.P_str_List_Affine_Rectangle[0], out HTuple area, out HTuple refRow, out HTuple refCol);
            Assert.Equal(new[] { 60.0, 60 }, new[] { refRow.D, refCol.D });

            // The part is moved 30 rows and 40 columns and turned 20 degrees. FindShapeModel
            // reports into the array fields and the per-tool score list.
            c.FindShapeModel(Image(Part(L, 90, 100, 20)), w, tool);
            Assert.False(tool.Location_Test_Ok_NG_Array[0]);
            At(tool.Location_Array_Out_hv_Row[0], tool.Location_Array_Out_hv_Column[0], tool.Location_Out_hv_Angle, 90, 100, 20);
            Assert.InRange(tool.P_str_List_Location_Out_Test_Scores[0], 0.9, 1);

            var list = new ListBox();
            // The list line, the message and the named string render the same result. The list
            // line ends with the message after its ]: prefix, the message holds the score with
            // five decimals, and the named string starts with "mark1 " and ends with a fixed
            // suffix.
            c.Test_FindShapeModeResult(tool, list);
            string message = "", named = "";
            c.Test_FindShapeModemessagge(tool, ref message);
            c.Test_FindShapeModeResult2(tool, "mark", ref named);
            Assert.EndsWith("]:" + message, (string)list.Items[0]);
            Assert.Contains(tool.P_str_List_Location_Out_Test_Scores[0].ToString("F5"), message);
            Assert.StartsWith("mark1 ", named);
            Assert.EndsWith(";通过", named);

            // FindShapeModel_num1 writes the plain Location_Out_hv fields that At(tool, ...)
            // reads.
            c.FindShapeModel_num1(Image(Part(L, 80, 70, 6)), w, tool);
            Assert.False(tool.Location_Test_Ok_NG_Array[0]);
            At(tool, 80, 70, 6);

            // With no part in the image, the search fails with NG and a score of 0.
            c.FindShapeModel(Image(), w, tool);
            Assert.True(tool.Location_Test_Ok_NG_Array[0]);
            Assert.Equal(0, tool.P_str_List_Location_Out_Test_Scores[0]);
        }

        [Fact]
        public void Models_come_from_the_edited_template_region_and_from_a_label_defect_rectangle()
        {
            var c = Station.New();
            var tool = new Shape_Matching();
            c.Int_Location_Parameter(tool, "mark");
            // Beside the L, a 4 x 4 speck fills columns 77-80 and rows 74-77. This lies inside the
            // template rectangle (columns 38-82, rows 42-78), so the speck enters the template
            // region unless it is erased.
            HObject image = Image(Part(L, 60, 60), g => g.FillRectangle(Images.Grey(200), 77, 74, 4, 4));
            tool.Brush_Size = 3;
            // Unlike the other tests, the tool window here belongs to a UserWindow control, on
            // which the erasing stroke below is drawn.
            using (var control = new UserWindow { Width = 160, Height = 160 })
            {
                HWindow w = control.HalconWindow;
                c.m_Data.m_Set_WindowHandle = w;
                mRectangle2 template = tool.Location_Rec2_Template_num1[0];
                // Centre (60, 60) with half-lengths 22 and 18, the same template that Teach uses.
                template.row1 = 60; template.column1 = 60; template.length1 = 22; template.length2 = 18;
                // The model is made in this order: the rectangle is drawn, made into the ROI
                // region, cut into a template region, edited, and only then built into the shape
                // model.
                c.drawing_Rec2_Template(image, w, tool);
                c.Crate_Mote_Roi_Region(image, w, tool, "");
                c.Create_Region_Template(image, w, tool);
                // The user erases the speck beside the part.
                control.Draw(MouseButtons.Right, (78, 75), (78, 75));
                // The right-button stroke at column 78, row 75 lies in the speck. Taken as row and
                // column, the point would miss the speck.
                c.Edit_Region_run2(image, w, tool, true);
                c.Crete_Shape_Mode(image, w, tool);
                Assert.Equal(1, tool.List_int_Set_OK[0]);
                At(tool, 60, 60, 0);

                var defect = new Label_Defect();
                // The defect rectangle has the same centre as the template and is a little
                // smaller, with half-lengths 20 and 16.
                defect.Defect_Rec2_Template_num1 = new mRectangle2 { row1 = 60, column1 = 60, length1 = 20, length2 = 16 };
                image = Image(Part(L, 60, 60));
                // The two calls before Crete_Shape_Mode3 prepare the defect tool's region, from
                // which the location tool's model is built.
                c.drawing_Label_Defect_Rec2_Template(image, w, defect);
                c.Crate_Label_Defect_Roi_Region(image, w, defect, "");
                c.Crete_Shape_Mode3(image, w, defect, tool);
                // The part is moved 4 rows down and 3 columns right and turned 10 degrees. It is
                // found, so the model built from the defect region serves the location tool.
                c.FindShapeModel(Image(Part(L, 64, 63, 10)), w, tool);
                Assert.False(tool.Location_Test_Ok_NG_Array[0]);
                At(tool, 64, 63, 10);
            }
        }

        // Tools 0 (searching both parts), 1 and 2 (one part each) and 3 (not taught), and the image with two parts.
        static (JalmelinController, HWindow, Shape_Matching, HObject) TwoParts()
        {
            var (c, w) = New();
            var tool = new Shape_Matching();
            HObject taught = Image(Part(L, 60, 60));
            // Search rectangles are given as top, left, bottom, right. The first spans rows 35-95
            // and columns 30-130 around both parts, the second holds only the centre (60, 45), and
            // the third only (70, 115).
            var searches = new[] { new HTuple(35, 30, 95, 130), new HTuple(50, 35, 70, 55), new HTuple(60, 105, 80, 125) };
            for (int i = 0; i < 4; i++)
            {
                // Each call adds a tool to the same Shape_Matching, so it ends with four tools.
                // Only the first three are taught.
                c.Int_Location_Parameter(tool, "mark");
                if (i < 3) Teach(c, w, tool, taught, 60, 60, searches[i]);
            }
            // The parts differ from the taught one in place and turn: 10 degrees at (60, 45) and
            // −15 degrees at (70, 115).
            return (c, w, tool, Image(Part(L, 60, 45, 10), Part(L, 70, 115, -15)));
        }

        [Fact]
        public void Counting_and_auto_search_judge_each_tool()
        {
            var (c, w, tool, image) = TwoParts();
            tool.Select_Location_Tool = 0;
            // Counting with tool 0, whose search rectangle covers both parts, yields two matches.
            c.FindShapeModel_Count(image, w, tool);
            Assert.Equal(2, tool.HTuple_Location_Out_Test_Scores.Length);
            Assert.False(tool.Location_Test_Ok_NG_Array[0] || tool.OK_NG);
            // The order of the matches is not fixed, so the match with a row under 65 is taken as
            // the part at row 60.
            int first = tool.Location_Out_hv_Row[0].D < 65 ? 0 : 1;
            At(tool.Location_Out_hv_Row[first], tool.Location_Out_hv_Column[first], tool.Location_Out_hv_Angle[first], 60, 45, 10);
            At(tool.Location_Out_hv_Row[1 - first], tool.Location_Out_hv_Column[1 - first], tool.Location_Out_hv_Angle[1 - first], 70, 115, -15);
            // Out_Mark1_X holds the row of the first match.
            Assert.Equal(tool.Location_Out_hv_Row[0].D, tool.Out_Mark1_X);

            c.FindShapeModel_Count2(image, w, tool);
            Assert.Equal(2, tool.HTuple_Location_Out_Test_Scores.Length);
            // A failed search (the tool has no model) leaves no scores of the previous search.
            tool.Select_Location_Tool = 3;
            c.FindShapeModel_Count2(image, w, tool);
            Assert.True(tool.Location_Test_Ok_NG_Array[3]);
            Assert.Equal(0, tool.HTuple_Location_Out_Test_Scores.Length);

            // Auto_FindShapeMode runs every tool: tools 0-2 each find a part and pass, and tool 3
            // has no model and is NG.
            c.Auto_FindShapeMode(image, w, tool);
            Assert.Equal(new[] { false, false, false, true }, tool.Location_Test_Ok_NG_Array.Take(4));
            Assert.InRange(tool.P_str_List_Location_Out_Test_Scores[2], 0.9, 1);
        }

        [Fact]
        public void Line_distance_and_circle_between_located_parts()
        {
            var (c, w, tool, image) = TwoParts();
            tool.Select_Location_Tool = 1;
            // Tool 1 finds the part at (60, 45) and tool 2 the part at (70, 115).
            c.FindShapeModel(image, w, tool);
            tool.Select_Location_Tool = 2;
            c.FindShapeModel(image, w, tool);
            // The line between the two found centres has its midpoint at (65, 80). The row grows
            // by 10 over 70 columns, and HALCON angles count against the downward row axis, so the
            // angle is atan2(−10, 70), about −0.142 rad, checked within 0.04.
            c.Find_line_Position_Alage(image, w, tool);
            Assert.InRange(tool.hv_out_RowCenter.D, 64, 66);
            Assert.InRange(tool.hv_Out_ColCenter.D, 79, 81);
            Assert.InRange(tool.Out_Lime_hv_Angle.D, Math.Atan2(-10, 70) - 0.04, Math.Atan2(-10, 70) + 0.04);

            var other = new Shape_Matching();
            c.Int_Location_Parameter(other, "other");
            // other is never taught: it finds a part only through what
            // Import_Itemplate_Location_Parameter brings over from tool, within a search rectangle
            // equal to tool 1's.
            c.Import_Itemplate_Location_Parameter(tool, other);
            other.Rectangle1 = new HTuple(50, 35, 70, 55);
            c.Get_Location_Rectangle1_D(w, other, 12, "s");
            c.FindShapeModel(image, w, other);
            other.K = 0.5;
            // The two parts lie 10 rows and 70 columns apart. The asserted ranges hold half of
            // these: 5 for DXY1, and for DXY either 35 or half the straight distance, about 35.4.
            c.FindShapeMode_Dist(w, tool, other, 0);
            Assert.InRange(other.DXY.D, 34, 36);
            Assert.InRange(other.DXY1.D, 4, 6);
            Assert.False(other.Location_Test_Ok_NG_Array[0]);
            // Raising the lower limit to 7, above the 5 measured for DXY1, turns the same
            // measurement NG.
            other.List_Set_Lower_Limit1 = 7;
            c.FindShapeMode_Dist(w, tool, other, 0);
            Assert.True(other.Location_Test_Ok_NG_Array[0]);

            // Four points on a circle of radius 20 around row 40, column 50, at 0, 1, 2.5 and 4
            // radians. The fit returns false and gives back the centre and radius to six decimals.
            double[] phi = { 0, 1, 2.5, 4 };
            tool.hv_ROWS = phi.Select(p => 40 - 20 * Math.Sin(p)).ToArray();
            tool.hv_COWS = phi.Select(p => 50 + 20 * Math.Cos(p)).ToArray();
            Assert.False(c.jalmelin_R_Circle(w, tool));
            Assert.Equal(new[] { 40.0, 50, 20 }, new[] { tool.hv_RowCenter.D, tool.hv_ColCenter.D, tool.hv_Radius.D }.Select(v => Math.Round(v, 6)));
            // Three points on one line, with the column growing 2 per row, fit no circle, and the
            // call returns true.
            tool.hv_ROWS = new HTuple(10.0, 20, 30); tool.hv_COWS = new HTuple(15.0, 35, 55);
            Assert.True(c.jalmelin_R_Circle(w, tool));
        }

        [Fact]
        public void Tools_placed_by_the_reference_tool_follow_its_pose()
        {
            var (c, w) = New();
            // Both parts are taught from one image: the L at column 50 and the notched part 50
            // columns to its right.
            HObject taught = Image(Part(L, 60, 50), Part(Notched, 60, 100));
            // The reference's tool 0 and the placed tool 1 of another set; each set has a second tool.
            var reference = new Shape_Matching();
            c.Int_Location_Parameter(reference, "reference");
            Teach(c, w, reference, taught, 60, 50, new HTuple(40, 30, 90, 80));
            c.Int_Location_Parameter(reference, "spare");
            reference.Select_Location_Tool = 0;
            var tool = new Shape_Matching();
            c.Int_Location_Parameter(tool, "spare");
            c.Int_Location_Parameter(tool, "placed");
            // The placed tool is taught at (60, 100) with a tight search rectangle, rows 52-68 and
            // columns 92-108.
            Teach(c, w, tool, taught, 60, 100, new HTuple(52, 92, 68, 108));
            // Both parts moved together: the reference to (85, 65) and turned by 12 degrees.
            double a = 12 * Math.PI / 180, row = 85 - Math.Sin(a) * 50, col = 65 + Math.Cos(a) * 50;
            HObject moved = Image(Part(L, 85, 65, 12), Part(Notched, row, col, 12));

            // Searched on its own, the placed tool is NG, because (74.6, 113.9) lies outside its
            // search rectangle.
            c.FindShapeModel(moved, w, tool);
            Assert.True(tool.Location_Test_Ok_NG_Array[1]);
            c.FindShapeModel(moved, w, reference);
            // The reference's pose is found first, and FindShapeModelAffine then finds the placed
            // part. Here the reference comes before the tool in the arguments;
            // FindShapeModel_AffineTrans takes them the other way round.
            c.FindShapeModelAffine(moved, w, reference, tool);
            Assert.False(tool.Location_Test_Ok_NG_Array[1]);
            At(tool, row, col, 12);
            // Clearing the row makes the next check show that FindShapeModel_AffineTrans writes
            // its own result.
            tool.Location_Out_hv_Row = 0;
            c.FindShapeModel_AffineTrans(moved, w, tool, reference);
            Assert.False(tool.Location_Test_Ok_NG_Array[1]);
            At(tool, row, col, 12);

            c.FindShapeModel_Count(moved, w, reference);
            // FindShapeModel_Locat runs after the reference is counted, and reports the placed
            // part's row and column in Out_Mark1_X and Out_Mark1_Y.
            c.FindShapeModel_Locat(moved, w, tool, reference);
            Assert.False(tool.Location_Test_Ok_NG_Array[1]);
            Assert.InRange(tool.Out_Mark1_X, row - 1, row + 1);
            Assert.InRange(tool.Out_Mark1_Y, col - 1, col + 1);
        }

        [Fact]
        public void Ncc_tool_finds_the_grey_values_of_its_template_and_rebuilds_its_model()
        {
            var (c, w) = New();
            var tool = new Ncc_Matching();
            c.Int_Ncc_Parameter(tool, "grey");
            // The search angle range starts at −30 and extends 60, so it ends at 30, symmetric
            // about the taught turn.
            tool.List_Angle_Start[0] = -30;
            tool.List_Angle_Extent[0] = 60;
            HObject taught = Image(Part(L, 60, 60));
            mRectangle1 area = tool.Location_Rec1_Area[0];
            // The search area spans rows and columns 50-90 and holds every centre used below. The
            // template is centred at (60, 60) with half-lengths 18 and 15.
            area.row1 = 50; area.column1 = 50; area.row2 = 90; area.column2 = 90;
            mRectangle2 template = tool.Location_Rec2_Template_num1[0];
            template.row1 = 60; template.column1 = 60; template.length1 = 18; template.length2 = 15;
            // The area is set first, then the template. Each is drawn and made into a region
            // before Crate_Ncc_Template builds the model.
            c.drawing_Ncc_Region(taught, w, tool);
            c.Crate_Ncc_Region_END(taught, w, tool, "");
            c.drawing_Ncc_Rec_Template(taught, w, tool);
            c.Crate_Ncc_Roi_Region(taught, w, tool, "");
            c.Crate_Ncc_Template(taught, w, tool);
            Assert.Equal(1, tool.List_int_Set_OK[0]);

            // An unturned part must score at least 0.99 and a turned one 0.95, because a turned
            // part's anti-aliased edges differ from the taught grey values.
            foreach (var (row, col, deg) in new[] { (60, 60, 0), (70, 75, 6), (66, 58, -15) })
            {
                c.Find_Ncc_Matching(Image(Part(L, row, col, deg)), w, tool);
                At(tool.Out_hv_Row, tool.Out_hv_Column, tool.Out_hv_Angle, row, col, deg);
                Assert.InRange(tool.List_Out_Scores[0], deg == 0 ? 0.99 : 0.95, 1);
            }
            Assert.False(tool.Test_Ok_NG_Array[0]);
            // Test_Ncc_Matching_Result gathers the tool results into Total_OK_NG_Results, which
            // stays false while tool 0 passes.
            c.Test_Ncc_Matching_Result(tool);
            Assert.False(tool.Total_OK_NG_Results);
            var list = new ListBox();
            c.Test_Ncc_Result(tool, list);
            // The list line holds the score formatted with 0.##0, a label and the row, and ends
            // with OK.
            Assert.Contains(tool.List_Out_Scores[0].ToString("0.##0") + "  行坐标  : " + tool.Out_hv_Row, (string)list.Items[0]);
            Assert.EndsWith(" OK", (string)list.Items[0]);

            // An empty image makes the search NG with a score of 0, and the total then turns NG
            // too.
            c.Find_Ncc_Matching(Image(), w, tool);
            Assert.True(tool.Test_Ok_NG_Array[0]);
            Assert.Equal(0, tool.List_Out_Scores[0]);
            c.Test_Ncc_Matching_Result(tool);
            Assert.True(tool.Total_OK_NG_Results);
            // Test_Ncc_Matching_OK_NG_Rest clears both the tool's flag and the total.
            c.Test_Ncc_Matching_OK_NG_Rest(tool);
            Assert.False(tool.Test_Ok_NG_Array[0] || tool.Total_OK_NG_Results);

            // The new product is the notched part in the same template rectangle.
            c.Crate_Ncc_Template_Edit(Image(Part(Notched, 60, 60)), w, tool);
            // The notched part, moved and turned 20 degrees, is found with a score of at least
            // 0.95.
            c.Find_Ncc_Matching(Image(Part(Notched, 70, 55, 20)), w, tool);
            Assert.InRange(tool.List_Out_Scores[0], 0.95, 1);
            At(tool.Out_hv_Row, tool.Out_hv_Column, tool.Out_hv_Angle, 70, 55, 20);
        }
    }
}
