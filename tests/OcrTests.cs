using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HalconDotNet;
using ImageVariableClass;
using velbevik;
using Xunit;

namespace Security.Tests
{
    // Jobs 6 and 7: OCR tools with a trained classifier or a text model, and the character-region tool.
    public class OcrTests
    {
        // Block letters, 3 x 5 cells, row by row.
        static readonly Dictionary<char, string> Glyphs = new Dictionary<char, string>
        {
            ['L'] = "100100100100111", ['T'] = "111010010010010", ['E'] = "111100111100111",
            ['H'] = "101101111101101", ['U'] = "101101101101111",
        };

        // Letters of 5-pixel cells (15 x 25 pixels), 20 pixels apart from (row, col) on, every other one 3 pixels lower.
        static HObject Letters(string text, int row, int col, int grey, int background, Action<System.Drawing.Graphics> more = null) =>
            Images.Make(160, 120, background, g =>
            {
                for (int i = 0; i < text.Length; i++)
                    for (int k = 0; k < 15; k++)
                        if (Glyphs[text[i]][k] == '1') g.FillRectangle(Images.Grey(grey), col + 20 * i + 5 * (k % 3), row + 3 * ((i + 1) % 2) + 5 * (k / 3), 5, 5);
                more?.Invoke(g);
            });

        static double[] Columns(HObject regions)
        {
            HOperatorSet.AreaCenter(regions, out HTuple area, out HTuple row, out HTuple column);
            return column.ToDArr();
        }

        // Area, row and column of each region, the row and column moved by (dRow, dCol).
        static double[] Places(HObject regions, double dRow = 0, double dCol = 0)
        {
            HOperatorSet.AreaCenter(regions, out HTuple area, out HTuple row, out HTuple column);
            return Enumerable.Range(0, area.Length).SelectMany(i => new[] { area[i].D, Math.Round(row[i].D + dRow, 2), Math.Round(column[i].D + dCol, 2) }).ToArray();
        }

        // Dark letters "LTEH" from (60, 50) and a dark L-shaped mark from (12, 12), all moved by (dRow, dCol).
        static HObject Label(int dRow, int dCol) => Letters("LTEH", 60 + dRow, 50 + dCol, 30, 220, g =>
        {
            g.FillRectangle(Images.Grey(30), 12 + dCol, 12 + dRow, 31, 9);
            g.FillRectangle(Images.Grey(30), 12 + dCol, 12 + dRow, 9, 25);
        });

        // A location tool taught on the mark of the unmoved label and run on the image, as a program does.
        static Shape_Matching Locate(JalmelinController c, HWindow w, HObject image)
        {
            var shape = new Shape_Matching();
            c.Int_Location_Parameter(shape, "mark");
            shape.P_str_List_Location_Set_Gray_level_Min[0] = 0;
            shape.P_str_List_Location_Set_Gray_level_Max[0] = 100;
            shape.Rectangle1 = new HTuple(new[] { 24.0, 27, 0, 20, 16 });
            c.Get_Location_Rectangle2_D(Label(0, 0), w, shape, 0, 12, "mark");
            shape.Rectangle1 = new HTuple(new[] { 0.0, 0, 55, 70 });
            c.Get_Location_Rectangle1_D(w, shape, 12, "area");
            c.FindShapeModel(image, w, shape);
            return shape;
        }

        [Fact]
        public void Trained_classifier_and_text_model_read_the_letters_of_another_image()
        {
            var c = Station.New();
            HWindow w = Images.Window(160, 120);
            var shape = new Shape_Matching();
            var ocr = new Ocr();
            c.Int_Ocr_Parameter(ocr, "text");
            ocr.Rectangle1 = new HTuple(new[] { 45.0, 80, 0, 75, 40 });
            // A speck too small and a letter too dark for the tool's size and grey ranges.
            HObject first = Letters("LTEH", 20, 20, 230, 40, g =>
            {
                g.FillRectangle(Images.Grey(230), 110, 60, 4, 4);
                g.FillRectangle(Images.Grey(150), 130, 20, 15, 25);
            });
            HObject second = Letters("HELT", 40, 60, 230, 40);
            c.Get_Ocr_Region_D(first, w, ocr, shape, 0, 12, "text");

            c.Test_Ocr_Learn(first, w, ocr, shape);
            Assert.Equal(4, ocr.ho_Reg_sort.CountObj());
            Assert.Equal(Columns(ocr.ho_Reg_sort).OrderBy(x => x), Columns(ocr.ho_Reg_sort));

            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            ocr.Phth_Character_Name = Path.Combine(dir, "letters.omc");
            ocr.Learn_Chr = "LTEH";
            c.jalmelin_Find_Ocr_Generate_Training_Files(first, w, ocr);
            c.jalmelin_Find_Ocr_Learn_trainf(first, w, ocr);
            Assert.True(File.Exists(ocr.Phth_Character_Name));

            c.Test_Ocr_Learn(second, w, ocr, shape);
            c.jalmelin_Find_Ocr_Identify(second, w, ocr);
            Assert.Equal("HELT", ocr.Out_Ocr_Shr_Name[0]);
            Assert.InRange(ocr.hv_Confidence[0].D, 0.9, 1.0);
            Assert.False(ocr.Test_Ok_NG_Array[0]);

            // A new tool reads the written classifier.
            var again = new Ocr();
            c.Int_Ocr_Parameter(again, "again");
            again.List_Region[0] = ocr.List_Region[0];
            again.List_Set_Name_Library[0] = ocr.Phth_Character_Name;
            c.Test_Ocr_Learn(second, w, again, shape);
            c.jalmelin_read_Ocr_class_mlp(second, w, again);
            c.jalmelin_Find_Ocr_Identify(second, w, again);
            Assert.Equal("HELT", again.Out_Ocr_Shr_Name[0]);

            // A text model reads with the classifier file by itself.
            ocr.Out_Ocr_Shr_Name[0] = "";
            c.jalmelin_Create_Ocr_Auto_OCRHandle(first, w, ocr);
            c.jalmelin_Find_Ocr_Auto_OCRHandle(second, w, ocr);
            Assert.Equal("HELT", ocr.Out_Ocr_Shr_Name[0]);
            Assert.InRange(ocr.hv_Confidence[0].D, 0.9, 1.0);
            Assert.False(ocr.Test_Ok_NG_Array[0]);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void Character_regions_are_what_the_text_model_of_the_set_size_finds_in_the_rectangle()
        {
            var c = Station.New();
            HWindow w = Images.Window(160, 120);
            c.m_Data.m_Set_WindowHandle = w;
            HObject image = Letters("LTEHU", 20, 20, 30, 220);
            var tool = new OcrTool();
            c.Int_OCR_Parameter(tool, "chars");
            tool.Rec2_Template_num1 = new mRectangle2 { row1 = 32, column1 = 55, phi = 0, length1 = 43, length2 = 20 };
            c.Crate_OCR_Region(image, w, tool, "draw");
            c.Crate_OCR_Roi_Region(image, w, tool, "");

            // The default size (37 x 58) is far larger than the letters; the U lies outside the rectangle.
            c.jalmelin_Ocr_Parameter_Update(tool);
            c.jalmelin_Find_Ocr(image, w, tool);
            Assert.Equal(0, tool.Count_Num);
            Assert.False(tool.Test_OK_NG);

            tool.char_width = 15; tool.char_height = 25; tool.stroke_width = 5;
            c.jalmelin_Ocr_Parameter_Update(tool);
            c.jalmelin_Find_Ocr(image, w, tool);
            Assert.Equal(4, tool.Count_Num);
            Assert.Equal(Columns(tool.ho_RegionDilation).OrderBy(x => x), Columns(tool.ho_RegionDilation));
            HOperatorSet.AreaCenter(tool.ho_RegionDilation, out HTuple area, out HTuple row, out HTuple column);
            Assert.True(area[0].D > 7 * 25, "the L is dilated");
        }

        [Fact]
        public void Positioned_learning_finds_the_characters_of_a_moved_label_in_the_taught_place()
        {
            var c = Station.New();
            HWindow w = Images.Window(160, 120);
            var ocr = new Ocr();
            c.Int_Ocr_Parameter(ocr, "text");
            ocr.List_Set_Gray_level_Min[0] = 0;
            ocr.List_Set_Gray_level_Max[0] = 100;
            ocr.Rectangle1 = new HTuple(new[] { 74.0, 87, 0, 45, 20 });
            Shape_Matching shape = Locate(c, w, Label(12, 15));
            c.Get_Ocr_Region_D(Label(0, 0), w, ocr, shape, 0, 12, "text");
            c.Test_Ocr_Learn(Label(0, 0), w, ocr, shape);
            double[] taught = Places(ocr.ho_Reg_sort);
            Assert.Equal(12, taught.Length);

            ocr.List_Set_Standard[0] = 1;
            c.Test_Ocr_Learn(Label(12, 15), w, ocr, shape);
            Assert.Equal(taught, Places(ocr.ho_Reg_sort));
        }

        [Fact]
        public void Located_character_regions_follow_the_label()
        {
            var c = Station.New();
            HWindow w = Images.Window(160, 120);
            c.m_Data.m_Set_WindowHandle = w;
            var tool = new OcrTool();
            c.Int_OCR_Parameter(tool, "chars");
            tool.Rec2_Template_num1 = new mRectangle2 { row1 = 74, column1 = 87, phi = 0, length1 = 45, length2 = 20 };
            c.drawing_OCR_Rec2_Template(Label(0, 0), w, tool);
            c.Get_OCR_ROI_Template_rectangle1(Label(0, 0), w, tool);
            tool.char_width = 15; tool.char_height = 25; tool.stroke_width = 5;
            c.jalmelin_Ocr_Parameter_Update(tool);
            c.jalmelin_Find_Ocr(Label(0, 0), w, tool);
            double[] taught = Places(tool.ho_RegionDilation, 12, 15);
            Assert.Equal(12, taught.Length);

            c.jalmelin_Find_Ocr_aff(Label(12, 15), w, tool, Locate(c, w, Label(12, 15)));
            Assert.Equal(taught, Places(tool.ho_RegionDilation));
            Assert.False(tool.Test_OK_NG);
        }
    }
}
