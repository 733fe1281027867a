using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using HalconDotNet;
using ImageVariableClass;
using Xunit;

namespace Security.Tests
{
    // Jobs 2 to 14, tool lists: each Int_*_Parameter adds one entry (with its defaults) to every
    // per-tool list; each Delete_*_Select removes the selected entry from every one of them.
    public class ToolListTests
    {
        // Every List<> field of a tool set, by name.
        static List<(string Name, IList List)> Lists(object tools) =>
            tools.GetType().GetFields()
                .Where(f => f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                .Select(f => (f.Name, (IList)f.GetValue(tools))).ToList();

        // Adds three tools, checking that each call grows every list by exactly one entry.
        static void AddThree(object tools, Action<string> add)
        {
            // Three tools are needed so that deleting the middle one leaves a neighbour on each
            // side to check. After the k-th add, every list must hold exactly k entries.
            for (int k = 1; k <= 3; k++)
            {
                add("tool" + k);
                foreach (var (name, list) in Lists(tools))
                    Assert.True(list.Count == k, $"{name} has {list.Count} entries after {k} adds");
            }
        }

        // Gives each entry of a list a value of its own (nulls become fresh objects).
        static void Stamp(IList list)
        {
            // Lists() keeps only List<> fields, so every list here has exactly one generic
            // argument.
            Type t = list.GetType().GetGenericArguments()[0];
            // Index-based values keep entries apart. An int list becomes 70, 71, 72, and after the
            // middle delete it must read 70, 72.
            for (int i = 0; i < list.Count; i++)
                list[i] = t == typeof(int) ? 70 + i : t == typeof(double) ? 70.5 + i : t == typeof(string) ? "v" + i
                        : list[i] ?? Activator.CreateInstance(t);
        }

        /// <summary>
        /// Value types and strings are compared by value. Any other entry must be the very same
        /// instance, so a delete that puts a new object in the slot fails.
        /// </summary>
        static bool Same(object a, object b) => a is ValueType || a is string ? Equals(a, b) : ReferenceEquals(a, b);

        // Stamps all entries, runs the delete (tool 1 selected by the caller) and checks that every
        // list lost entry 1 only: tool 0 and the former tool 2 keep their own values.
        static void DeleteMiddle(object tools, Action delete)
        {
            // Stamp runs before the snapshot is taken. ToArray copies the entries, so the delete's
            // shifting cannot change the expected values.
            var before = Lists(tools).ToDictionary(l => l.Name, l => { Stamp(l.List); return l.List.Cast<object>().ToArray(); });
            delete();
            foreach (var (name, list) in Lists(tools))
            {
                Assert.True(list.Count == 2, $"{name} has {list.Count} entries after the delete");
                // The former index 2 must now sit at index 1. An entry whose removal was skipped
                // leaves a count of 3 and fails the line above.
                Assert.True(Same(before[name][0], list[0]) && Same(before[name][2], list[1]), $"{name} lost the wrong entry");
            }
        }

        [Fact]
        public void Location_tools_are_added_with_defaults_and_deleted_by_selection()
        {
            var c = Station.New();
            var t = new Shape_Matching();
            AddThree(t, n => c.Int_Location_Parameter(t, n));
            // The newest tool becomes the selected one: index 2 after three adds.
            Assert.Equal((3, 2), (t.Count_Location_Tool, t.Select_Location_Tool));
            Assert.Equal("tool3", t.List_Set_Name[2]);
            Assert.Equal(0, t.List_int_Set_OK[2]);
            Assert.Equal(0.0, t.Location_Rec1_Area[2].row2);
            Assert.Equal(0.0, t.Location_Rec2_Template_num1[2].length1);
            Assert.Null(t.P_str_List_Location_ModelID[2]);
            Assert.Equal(0, t.P_str_List_Affine_Rectangle[2].CountObj());
            Assert.Equal(new[] { -50.0, 90, 0.75, 10, 250, 5000, 50, 0.1, 0.1 }, new double[] {
                t.P_str_List_Location_Angle_Start[2], t.P_str_List_Location_Angle_Extent[2], t.P_str_List_Location_Set_Test_Scores[2],
                t.P_str_List_Location_Set_Gray_level_Min[2], t.P_str_List_Location_Set_Gray_level_Max[2], t.P_str_List_Location_Camera_exposure[2],
                t.P_str_List_Location_Light_Aisle1[2], t.P_str_List_Location_Mark_X[2], t.P_str_List_Location_Mark_Y[2] });

            // Selecting the middle tool lets DeleteMiddle see both neighbours move correctly.
            t.Select_Location_Tool = 1;
            DeleteMiddle(t, () => c.Delete_Select(t));  // includes List_int_Set_OK
            Assert.Equal(2, t.Count_Location_Tool);
        }

        [Fact]
        public void Import_copies_the_first_imported_tool_into_the_selected_slot()
        {
            var c = Station.New();
            var import = new Shape_Matching();
            var t = new Shape_Matching();
            AddThree(import, n => c.Int_Location_Parameter(import, n));
            AddThree(t, n => c.Int_Location_Parameter(t, n));
            // Both sets get the same value stamps, so for ints the import is visible only because
            // slot 1 changes from 71 to 70. Reference entries are separate fresh objects in each
            // set.
            foreach (var l in Lists(import).Concat(Lists(t))) Stamp(l.List);
            var kept = Lists(t).ToDictionary(l => l.Name, l => l.List.Cast<object>().ToArray());
            // Only entry 0 of the imported set is captured; it is expected in the selected slot of
            // the target.
            var src = Lists(import).ToDictionary(l => l.Name, l => l.List[0]);

            t.Select_Location_Tool = 1;
            c.Import_Itemplate_Location_Parameter(import, t);
            foreach (var (name, list) in Lists(t))
                Assert.True(Same(src[name], list[1]) && Same(kept[name][0], list[0]) && Same(kept[name][2], list[2]) && list.Count == 3,
                            $"{name} not imported into slot 1 only");
            // An import overwrites the selected slot and never appends.
            Assert.Equal(3, t.Count_Location_Tool);
        }

        [Fact]
        public void Ncc_tools_are_added_with_defaults_and_deleted_by_selection()
        {
            var c = Station.New();
            var t = new Ncc_Matching();
            AddThree(t, n => c.Int_Ncc_Parameter(t, n));
            Assert.Equal((3, 2), (t.Count_Tool, t.Select_Tool));
            Assert.Equal(("tool3", 0), (t.List_Set_Name[2], t.List_int_Set_OK[2]));
            Assert.Null(t.List_ModelID[2]);
            // Both lists must hold the same region object, not two equal ones.
            Assert.Same(t.List_Region[2], t.P_str_List_Affine_Rectangle[2]);
            // Both fields are checked in one sum, which must be 0.0 for new tools.
            Assert.Equal(0.0, t.Location_Rec1_Area[2].column2 + t.Location_Rec2_Template_num1[2].phi);
            Assert.Equal(new[] { -5.0, 200, 0.8, 20, 253, 500, 999999999, 110 }, new double[] {
                t.List_Angle_Start[2], t.List_Angle_Extent[2], t.List_Set_Test_Scores[2], t.List_Set_Gray_level_Min[2],
                t.List_Set_Gray_level_Max[2], t.List_Set_Features_Min[2], t.List_Set_Features_Max[2], t.P_str_List_Location_Light_Aisle1[2] });

            t.Select_Tool = 1;
            // includes Location_Rec1_Area, Location_Rec2_Template_num1 and P_str_List_Affine_Rectangle
            DeleteMiddle(t, () => c.Delete_Ncc_Select(t));
            Assert.Equal(2, t.Count_Tool);
        }

        [Fact]
        public void Blob_tools_are_added_with_defaults_and_deleted_by_selection()
        {
            var c = Station.New();
            var t = new Bolb();
            AddThree(t, n => c.Int_Bolb_Parameter(t, n));
            Assert.Equal(3, t.Count_Tool);
            Assert.Equal("tool3", t.List_Set_Name[2]);
            Assert.Equal(new[] { 0.0, 0, 1000, 100, 70, 255, 500, 999999999, 0 }, new double[] {
                t.List_Set_Standard[2], t.List_Select_Standard[2], t.P_str_List_Set_Test_Scores[2], t.P_str_List_Set_Test_Scores_Lowerlimit[2],
                t.List_Set_Gray_level_Min[2], t.List_Set_Gray_level_Max[2], t.List_Set_Features_Min[2], t.List_Set_Features_Max[2],
                t.List_Set_Calculating_Angle[2] });

            t.Select_Tool = 1;
            DeleteMiddle(t, () => c.Delete_Bolb_Select(t));
            Assert.Equal(2, t.Count_Tool);
        }

        [Fact]
        public void Ocr_tools_are_added_with_defaults_and_deleted_by_selection()
        {
            var c = Station.New();
            var t = new Ocr();
            // Character_Width is set to 99 before every add, so 8 can only come from the add
            // resetting it.
            AddThree(t, n => { t.Character_Width = 99; c.Int_Ocr_Parameter(t, n); });
            Assert.Equal((3, 8, 10), (t.Count_Tool, t.Character_Width, t.Character_Height));
            Assert.Equal(("tool3", ""), (t.List_Set_Name[2], t.List_Set_Name_Library[2]));
            // Both handle tuples start empty, so their lengths add up to 0.
            Assert.Equal(0, t.List_hv_OCRHandle[2].Length + t.List_hv_TextModel[2].Length);
            Assert.Equal(new[] { 0.0, 0, 1000, 100, 200, 255, 500, 999999999, 13, 200, 15, 200, 0, 0, 0 }, new double[] {
                t.List_Set_Standard[2], t.List_Select_Standard[2], t.P_str_List_Set_Test_Scores[2], t.P_str_List_Set_Test_Scores_Lowerlimit[2],
                t.List_Set_Gray_level_Min[2], t.List_Set_Gray_level_Max[2], t.List_Set_Features_Min[2], t.List_Set_Features_Max[2],
                t.List_Set_Features_Widt_Min[2], t.List_Set_Features_Widt_Max[2], t.List_Set_Features_High_Min[2], t.List_Set_Features_High_Max[2],
                t.List_Set_Calculating_Angle[2], t.List_Set_Pretreatment_Image[2], t.List_Select_Pretreatment_Image[2] });

            t.Select_Tool = 1;
            // A non-empty value is set so that the check below proves the delete clears it.
            t.Phth_Character_Name = "chars";
            DeleteMiddle(t, () => c.Delete_Ocr_Select(t));
            Assert.Equal((2, ""), (t.Count_Tool, t.Phth_Character_Name));
        }

        [Fact]
        public void Qr_code_tools_are_added_selected_and_deleted_by_selection()
        {
            var c = Station.New();
            var t = new QR_Code();
            AddThree(t, n => c.Int_QR_Code_Parameter(t, n));
            Assert.Equal((3, 2, "tool3"), (t.Count_QR_Code_Tool, t.Select_QR_Code_Tool, t.List_Set_Name[2]));
            Assert.Equal(0.0, t.QR_Code_Rec2_Template_num1[2].length2);

            t.Select_QR_Code_Tool = 1;
            DeleteMiddle(t, () => c.Delete_QR_Code_Select(t));
            Assert.Equal(2, t.Count_QR_Code_Tool);
        }

        [Fact]
        public void Measure_pair_tools_are_added_with_defaults_and_deleted_by_selection()
        {
            var c = Station.New();
            var t = new Measure_Pairs1D();
            AddThree(t, n => c.Int_Measure_Pairs_Parameter(t, n));
            Assert.Equal((3, "tool3"), (t.Count_Tool, t.List_Set_Name[2]));
            Assert.Equal((20.0, 1.0, 5, 10), (t.List_Set_Scores_Upper_Limit[2], t.List_Set_Scores_Lower_Limit[2], t.List_Sigma[2].I, t.List_Threshold[2].I));
            Assert.Equal(("bilinear", "positive", "all"), (t.List_Interpolation_Type[2].S, t.List_Transition[2].S, t.List_Select[2].S));

            t.Select_Tool = 1;
            DeleteMiddle(t, () => c.Delete_Measure_Pairs_Select(t));
            Assert.Equal(2, t.Count_Tool);
        }

        [Fact]
        public void Measuring_centre_tools_are_added_with_defaults_and_deleted_by_selection()
        {
            var c = Station.New();
            var t = new Measurement_Center();
            AddThree(t, n => c.Int_Measurement_Center_Parameter(t, n));
            Assert.Equal((3, "tool3"), (t.Count_Tool, t.List_Set_Name[2]));
            Assert.Equal((100, 5, 1, 10), (t.List_MeasureLength1[2].I, t.List_MeasureLength2[2].I, t.List_MeasureSigma[2].I, t.List_MeasureThreshold[2].I));
            Assert.Equal(0, t.List_hv_MetrologyHandle[2].Length + t.List_hv_ArrayMetro1[2].Length);

            t.Select_Tool = 1;
            DeleteMiddle(t, () => c.Delete_Measurement_Center_Select(t));
            Assert.Equal(2, t.Count_Tool);
        }

        [Fact]
        public void One_code_and_preprocessing_tools_are_added_with_defaults()
        {
            var c = Station.New();
            var code = new One_Code();
            AddThree(code, n => c.Int_One_Code_Parameter(code, n));
            Assert.Equal((3, 2, "tool3", ""), (code.Count_One_Code_Tool, code.Select_One_Code_Tool, code.List_Set_Name[2], code.P_str_List_Set_One_Code_Date[2]));

            var pre = new Image_Preprocessing();
            AddThree(pre, n => c.Int_Image_Preprocessing_Parameter(pre, n));
            // New preprocessing tools start with Mult 4.722 and Add -635.
            Assert.Equal((3, 4.722, -635), (pre.Count_Tool, pre.Mult[2].D, pre.Add[2].I));
        }

        [Fact]
        public void Single_tool_kinds_are_reset_to_their_defaults()
        {
            var c = Station.New();
            // Non-default values are set first so that each check below proves the reset overwrote
            // them.
            var ocr = new OcrTool { List_int_Set_OK = 1, Rec2_Template_num1 = new mRectangle2 { row1 = 5 }, char_width = 1 };
            // The old Rectangle object is kept to prove the reset creates a new one instead of
            // reusing it.
            HObject oldOcr = ocr.Rectangle;
            c.Int_OCR_Parameter(ocr, "ocr");
            Assert.Equal((1, "ocr", 0, 0.0), (ocr.Count_Tool, ocr.List_Set_Name, ocr.List_int_Set_OK, ocr.Rec2_Template_num1.row1));
            Assert.Equal((37, 58, 5.1), (ocr.char_width.I, ocr.char_height.I, ocr.stroke_width.D));
            Assert.NotSame(oldOcr, ocr.Rectangle);

            // Count_Tool starts at 1 here because this reset adds one to it (1 becomes 2), while
            // the OCR reset sets it to 1.
            var bar = new Barcode_Defect { Count_Tool = 1, List_int_Set_OK = 1, Rec2_Template_num1 = new mRectangle2 { phi = 1 }, Feature_Minimum = 50 };
            HObject oldBar = bar.Rectangle;
            c.Int_Barcode_Defect_Parameter(bar, "bar");
            Assert.Equal((2, "bar", 0, 0.0), (bar.Count_Tool, bar.List_Set_Name, bar.List_int_Set_OK, bar.Rec2_Template_num1.phi));
            Assert.Equal((5L, 999999999999L), (bar.Feature_Minimum.L, bar.Feature_Maximum.L));
            Assert.NotSame(oldBar, bar.Rectangle);

            var label = new Label_Defect { List_int_Set_OK = 1, hv_VariationModelID = 7, Set_Defect_Minimum = 1 };
            c.Int_Label_Defect_Parameter(label, "label");
            Assert.Equal(("label", 0, 0, 20, 99999999), (label.List_Set_Name, label.List_int_Set_OK, label.hv_VariationModelID.Length,
                                                          label.Set_Defect_Minimum.I, label.Set_Defect_Maxmum.I));

            var single = new Lable_Single_Defect();
            // Index 35 is the last of the 36 entries the reset covers.
            single.List_int_Set_OK[35] = 1;
            single.hv_ShapeModelID1[99] = 3;
            // The name argument is not used; the 36 names come from the digits and capital
            // letters.
            c.Int_Lable_Single_Defect_Parameter(single, "ignored");
            Assert.Equal(36, single.Count_Tool);
            Assert.Equal("0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ", string.Concat(single.List_Set_Name.Take(36)));
            Assert.All(single.List_int_Set_OK.Take(36), ok => Assert.Equal(0, ok));
            Assert.Equal(0, single.hv_ShapeModelID1[99].Length);
            Assert.Equal((5L, 999999999999L), (single.Feature_Minimum.L, single.Feature_Maximum.L));
        }
    }
}
