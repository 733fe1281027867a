/*
 * Checks three label inspections on synthetic images. The first is a variation-model label check,
 * taught and trained at shape-matched poses. The second is a per-character check taught from two
 * character rectangles, and the third is that same check steered by OCR text or by a Code 128's
 * text. Label and Characters draw the scenes with offsets so the tools must follow the parts,
 * Taught gives both character tests the same taught tool, and every assert reads Test_OK_NG true
 * as NG.
 */
using System.Globalization;
using System.Linq;
using HalconDotNet;
using ImageVariableClass;
using Xunit;
using ZXing;
using ZXing.Common;

namespace Security.Tests
{
    public class DefectTests
    {
        // A light label with a dark bar, moved by (dx, dy) from its taught place, with a dark spot if asked.
        static HObject Label(int dx, int dy, bool spot = false) => Images.Make(160, 120, 30, g =>
        {
            // Before the shift, the 50x30 label spans columns 35 to 85 and rows 35 to 65, centred
            // on row 50, column 60; the 5x5 spot at columns 60 to 65 and rows 55 to 60 lies inside
            // it, below the bar.
            g.FillRectangle(Images.Grey(200), 35 + dx, 35 + dy, 50, 30);
            g.FillRectangle(Images.Grey(90), 45 + dx, 42 + dy, 30, 6);
            if (spot) g.FillRectangle(Images.Grey(120), 60 + dx, 55 + dy, 5, 5);
        });

        [Fact]
        public void Label_defect_model_learns_good_labels_at_the_found_pose_and_finds_a_spot()
        {
            var controller = Station.New();
            HWindow window = Images.Window(160, 120);
            controller.m_Data.m_Set_WindowHandle = window;
            var tool = new Label_Defect();
            controller.Int_Label_Defect_Parameter(tool, "label");
            mRectangle2 r = tool.Defect_Rec2_Template_num1;
            // Centre (50, 60) with half-lengths 30 and 20 covers columns 30 to 90 and rows 30 to
            // 70, the label plus a 5-pixel border.
            r.row1 = 50; r.column1 = 60; r.phi = 0; r.length1 = 30; r.length2 = 20;
            controller.Crate_Label_Defect_Region(Label(0, 0), window, tool, "draw");
            controller.Crate_Label_Defect_Roi_Region(Label(0, 0), window, tool, "");
            var location = new Shape_Matching();
            controller.Int_Location_Parameter(location, "label");
            // The shape search angle starts at -10 with extent 20, a range centred on zero.
            location.P_str_List_Location_Angle_Start[0] = -10; location.P_str_List_Location_Angle_Extent[0] = 20;
            controller.Crete_Shape_Mode3(Label(0, 0), window, tool, location);
            controller.jalmelin_create_defect_variation_model2(Label(0, 0), window, tool);
            // An untrained model passes nothing.
            controller.FindShapeModel(Label(0, 0), window, location);
            controller.gac_Defect_Test_Results3(Label(0, 0), window, tool, location);
            Assert.True(tool.Defect_Test_OK_NG);
            // Each good label is located before training, so the model learns all three offsets at
            // the pose the matcher found.
            foreach (var (dx, dy) in new[] { (0, 0), (6, 4), (-5, 3) })
            {
                HObject good = Label(dx, dy);
                controller.FindShapeModel(good, window, location);
                controller.jalmelin_defect_train_variation_model(good, window, tool, location);
            }
            controller.jalmelin_clear_train_data_variation(tool);

            foreach (bool spot in new[] { false, true })
            {
                HObject label = Label(4, -5, spot);
                controller.FindShapeModel(label, window, location);
                // Label(4, -5) moves the label 4 columns right and 5 rows up, so the centre taught
                // at (50, 60) is found at (45, 64).
                Assert.Equal(new[] { 45.0, 64.0 }, new[] { location.Location_Out_hv_Row.D, location.Location_Out_hv_Column.D });
                controller.gac_Defect_Test_Results3(label, window, tool, location);
                // Only the spotted label is NG.
                Assert.Equal(spot, tool.Defect_Test_OK_NG);
            }
        }

        // Dark characters on a light label below a Code 128 of "AB10": "1" as a bar at column x1, "0" as a block
        // with a narrow slot at column x0; a hole breaks the 0's left stroke.
        static HObject Characters(int x1, int x0, int top, bool hole = false) => Images.Make(220, 110, 220, g =>
        {
            // The 160x25 code lands at columns 30 to 190 and rows 5 to 30, above the characters.
            var writer = new BarcodeWriter { Format = BarcodeFormat.CODE_128, Options = new EncodingOptions { Width = 160, Height = 25, Margin = 0, PureBarcode = true } };
            g.DrawImageUnscaled(writer.Write("AB10"), 30, 5);
            g.FillRectangle(Images.Grey(40), x1, top, 6, 30);
            // The "0" is a 20x30 block whose 4-wide light slot from x0 + 8 to x0 + 12 leaves two
            // dark strokes 8 pixels wide.
            g.FillRectangle(Images.Grey(40), x0, top, 20, 30);
            g.FillRectangle(Images.Grey(220), x0 + 8, top + 6, 4, 18);
            if (hole) g.FillRectangle(Images.Grey(220), x0, top + 12, 6, 6);
        });

        static void Set(mRectangle2 r, double row, double column, double length1, double length2)
        {
            r.row1 = row; r.column1 = column; r.phi = 0; r.length1 = length1; r.length2 = length2;
        }

        // Teaches "1" (slot 1) and "0" (slot 0) from their rectangles.
        static Lable_Single_Defect Taught(velbevik.JalmelinController controller, HWindow window)
        {
            var tool = new Lable_Single_Defect();
            controller.Int_Lable_Single_Defect_Parameter(tool, "chars");
            HObject image = Characters(40, 80, 50);
            // In Characters(40, 80, 50) the "1" spans columns 40 to 46 and the "0" columns 80 to
            // 100, both on rows 50 to 80, giving centres at columns 43 and 90, row 65; the
            // half-lengths add 5 and 4 pixels of margin.
            foreach (var (slot, column, length1) in new[] { (1, 43, 8), (0, 90, 14) })
            {
                // Select_Tool is set before the region calls so each pass works on its own slot.
                tool.Select_Tool = slot;
                Set(tool.Rec2_Template_num1, 65, column, length1, 19);
                controller.Crate_Lable_Single_Defect_Region(image, window, tool, "teach");
                controller.Crate_Lable_Single_Defect_Roi_Region(image, window, tool, "");
                controller.jalmelin_Create_Incomplete_Area(image, window, tool);
            }
            return tool;
        }

        [Fact]
        public void Taught_characters_are_found_again_and_a_broken_or_missing_one_is_a_defect()
        {
            var controller = Station.New();
            HWindow window = Images.Window(220, 110);
            Lable_Single_Defect tool = Taught(controller, window);
            // Slots 0 and 1 are marked taught and slot 2 is not.
            Assert.Equal(new[] { 1, 1, 0 }, tool.List_int_Set_OK.Take(3));

            tool.Select_Tool = 0;
            // The characters are moved 2 and 3 columns right and 2 rows up; the intact "0" is OK
            // with its single score above 0.9, parsed with the invariant culture so the decimal
            // point reads the same in any locale.
            controller.jalmelin_Find_Defect_Label(Characters(42, 83, 48), window, tool);
            Assert.False(tool.Test_OK_NG[0]);
            Assert.True(double.Parse(tool.List_str_Score.Single(), CultureInfo.InvariantCulture) > 0.9);
            // With the hole the "0" is still matched, as its score is not "0", yet it is NG.
            controller.jalmelin_Find_Defect_Label(Characters(42, 83, 48, true), window, tool);
            Assert.True(tool.Test_OK_NG[0]);
            Assert.NotEqual("0", tool.List_str_Score.Single());
            // A blank label image gives NG with score "0".
            controller.jalmelin_Find_Defect_Label(Images.Make(220, 110, 220), window, tool);
            Assert.True(tool.Test_OK_NG[0]);
            Assert.Equal("0", tool.List_str_Score.Single());
        }

        [Fact]
        public void Characters_are_checked_in_the_OCR_regions_by_the_OCR_text_or_the_code_text()
        {
            var controller = Station.New();
            HWindow window = Images.Window(220, 110);
            controller.m_Data.m_Set_WindowHandle = window;
            Lable_Single_Defect tool = Taught(controller, window);
            var ocr = new OcrTool();
            controller.Int_OCR_Parameter(ocr, "chars");
            // Centre (65, 70) with half-lengths 50 and 25 covers columns 20 to 120 and rows 40 to
            // 90, around both characters.
            Set(ocr.Rec2_Template_num1, 65, 70, 50, 25);
            controller.Crate_OCR_Region(Characters(40, 80, 50), window, ocr, "draw");
            controller.Crate_OCR_Roi_Region(Characters(40, 80, 50), window, ocr, "");
            // Character size 20x30 matches the drawn "0" block.
            ocr.char_width = 20; ocr.char_height = 30; ocr.stroke_width = 5;
            controller.jalmelin_Ocr_Parameter_Update(ocr);
            var code = new One_Code();
            controller.Crea_One_Code_Mode(code);
            controller.Int_One_Code_Parameter(code, "code");
            // Centred on the code's middle at row 17, column 110, with half-lengths 90 and 14.
            Set(code.One_Code_Rec2_Template_num1[0], 17, 110, 90, 14);
            controller.Crate_One_Code_Region(Characters(40, 80, 50), window, code, "draw");
            controller.Get_One_Code_Template_rectangle1(Characters(40, 80, 50), window, code);
            code.P_str_List_Set_One_Code_Date[0] = "AB10";

            foreach (bool hole in new[] { false, true })
            {
                HObject image = Characters(42, 83, 48, hole);
                controller.jalmelin_Find_Ocr(image, window, ocr);
                // OCR finds the two characters in each image, with or without the hole.
                Assert.Equal(2, ocr.Count_Num);
                // The OCR result text is set directly to "10", the drawn characters, so _2 checks
                // against a fixed text.
                ocr.hv_Out_OCR_01_0 = "10";
                controller.jalmelin_Find_Defect_Label_2(image, window, tool, ocr);
                Assert.Equal(hole, tool.Test_OK_NG[0]);
                // Both characters get a non-zero score, so both are matched in either image.
                Assert.Equal(2, tool.List_str_Score.Count(score => score != "0"));
                controller.Find_One_Code(image, window, code);
                Assert.Equal("AB10", code.Out_One_Code_Date);
                // _3 gets the code tool, which read "AB10", and gives the same verdict as _2.
                controller.jalmelin_Find_Defect_Label_3(image, window, tool, ocr, code);
                Assert.Equal(hole, tool.Test_OK_NG[0]);
            }
            // A text of another length than the OCR's character count is not checked and stays NG.
            ocr.hv_Out_OCR_01_0 = "0";
            controller.jalmelin_Find_Defect_Label_2(Characters(42, 83, 48), window, tool, ocr);
            Assert.True(tool.Test_OK_NG[0]);
        }
    }
}
