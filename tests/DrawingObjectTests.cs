/*
 * Checks that drawing objects dragged on the station's window become the rectangles of a
 * shape-matching tool and a code tool, and that the find steps then use them. Each drag follows
 * the same order: the test seeds the rectangle, a drawing_ or Crate_ call puts it on the window,
 * UserWindow.Draw plays the mouse, and the matching END, ROI or Get call reads the dragged object
 * back into the tool. The template and model are built from the read-back rectangle, and the match
 * is then found on a shifted image.
 */
using System.Drawing;
using System.Windows.Forms;
using HalconDotNet;
using ImageVariableClass;
using Xunit;
using ZXing;
using ZXing.Common;

namespace Security.Tests
{
    // The drawing steps of jobs 2 and 12: the user drags the drawing object that the station shows on its window.
    public class DrawingObjectTests
    {
        /// <summary>
        /// Sets the centre and makes both half lengths equal, leaving phi as the tool's initialiser
        /// set it.
        /// </summary>
        static void Set(mRectangle2 r, double row, double column, double length)
        {
            r.row1 = row; r.column1 = column; r.length1 = length; r.length2 = length;
        }

        /// <summary>
        /// The order row, column, phi, length1, length2 is the order of the expected arrays below.
        /// </summary>
        static double[] Values(mRectangle2 r) => new[] { r.row1, r.column1, r.phi, r.length1, r.length2 };

        [Fact]
        public void Dragged_drawing_objects_become_the_tool_rectangles_that_the_finds_use()
        {
            var c = Station.New();
            // The symbol fills all 40 x 40 pixels with no margin, and it is drawn 4 pixels inside
            // a 48 x 48 white square, which leaves a quiet zone on every side.
            Bitmap code = new BarcodeWriter { Format = BarcodeFormat.DATA_MATRIX, Options = new EncodingOptions { Width = 40, Height = 40, Margin = 0, PureBarcode = true } }.Write("LOT-0042");
            // An L with its corner at (row, col), and the code.
            HObject Image(int row, int col) => Images.Make(200, 120, 0, g =>
            {
                // FillRectangle takes x, y, so the column comes first. The bar 30 wide and the leg
                // 14 high make the L asymmetric, so only one pose matches it.
                g.FillRectangle(Images.Grey(200), col, row, 30, 10);
                g.FillRectangle(Images.Grey(200), col, row + 10, 10, 14);
                g.FillRectangle(Brushes.White, 120, 36, 48, 48);
                g.DrawImage(code, new Rectangle(124, 40, 40, 40));
            });
            // The model image has the L's corner at row 36, column 36.
            HObject image = Image(36, 36);
            using (var control = new UserWindow { Width = 200, Height = 120 })
            {
                HWindow w = control.HalconWindow;
                c.m_Data.m_Set_WindowHandle = w;
                var tool = new Shape_Matching();
                c.Int_Location_Parameter(tool, "mark");
                // With the corner at (20, 20), the press at X 10, Y 10 falls inside the rectangle.
                // The expected result (5, 10) shows that the other corner starts at (0, 0).
                tool.Location_Rec1_Area[0].row2 = tool.Location_Rec1_Area[0].column2 = 20;
                c.drawing_Rec1_Region(image, w, tool);
                // Moved by (5, 10), then its lower right corner pulled to (110, 110).
                control.Draw(MouseButtons.Left, (10, 10), (20, 15), (30, 25), (110, 110)).Wait();
                c.Crate_Mote_Region_END(image, w, tool, "");
                mRectangle1 area = tool.Location_Rec1_Area[0];
                Assert.Equal(new[] { 5.0, 10, 110, 110 }, new[] { area.row1, area.column1, area.row2, area.column2 });

                Set(tool.Location_Rec2_Template_num1[0], 20, 20, 10);
                c.drawing_Rec2_Template(image, w, tool);
                // Moved to (45, 50), then the end of its main axis pulled out to 30, then the end of its second axis to 25.
                control.Draw(MouseButtons.Left, (20, 20), (50, 45), (60, 45), (80, 45), (50, 55), (50, 70)).Wait();
                c.Crate_Mote_Roi_Region(image, w, tool, "");
                // Centre at column 50 and row 45. The main axis end (60, 45) pulled to X 80 gives
                // 80 - 50 = 30. The second axis end (50, 55) pulled to Y 70 gives 70 - 45 = 25.
                Assert.Equal(new[] { 45.0, 50, 0, 30, 25 }, Values(tool.Location_Rec2_Template_num1[0]));
                c.Create_Region_Template(image, w, tool);
                c.Crete_Shape_Mode(image, w, tool);
                double row = tool.Location_Out_hv_Row.D, col = tool.Location_Out_hv_Column.D;
                // The L at (60, 66) is 24 rows and 30 columns from the model at (36, 36), and the
                // range allows one pixel either way.
                c.FindShapeModel(Image(60, 66), w, tool);
                // False marks a passed find. In ImageRegionTests a true flag makes the overall
                // result red.
                Assert.False(tool.Location_Test_Ok_NG_Array[0]);
                Assert.InRange(tool.Location_Array_Out_hv_Row[0].D, row + 23, row + 25);
                Assert.InRange(tool.Location_Array_Out_hv_Column[0].D, col + 29, col + 31);

                var codes = new QR_Code();
                c.Crea_Code_Mode(codes);
                c.Int_QR_Code_Parameter(codes, "code");
                Set(codes.QR_Code_Rec2_Template_num1[0], 20, 150, 10);
                c.Crate_QR_Code_Region(image, w, codes, "");
                // Centre (150, 20) moved to column 144, row 60. The axis ends pulled out give half
                // lengths of 30, so the rectangle spans rows 30 to 90 and columns 114 to 174,
                // around the white square.
                control.Draw(MouseButtons.Left, (150, 20), (144, 60), (154, 60), (174, 60), (144, 70), (144, 90)).Wait();
                c.Get_QR_Code_Template_rectangle1(image, w, codes);
                Assert.Equal(new[] { 60.0, 144, 0, 30, 30 }, Values(codes.QR_Code_Rec2_Template_num1[0]));
                c.Find_QR_Code(image, w, codes);
                Assert.Equal("LOT-0042", codes.P_str_List_Out_QR_Code_Date[0]);
            }
        }
    }
}
