// The base class's HALCON procedures for OCR: character segmentation, the trained classifier and the text model.
using System;
using System.Collections.Generic;
using HalconDotNet;

namespace ImageControClass
{
    public partial class ImageControCs
    {
        // The character-region text model that Ocr_Parameter_Update last set; Region_Defect segments with it.
        HTuple hv_Character_TextModel = new HTuple();

        // Keeps the regions whose width and height both lie in their ranges.
        void select_shape_width_height(HObject ho_Regions, out HObject ho_SelectedRegions, HTuple hv_WidthMin, HTuple hv_WidthMax, HTuple hv_HeightMin, HTuple hv_HeightMax)
        {
            HTuple hv_Row1, hv_Column1, hv_Row2, hv_Column2;
            HObject ho_ObjectSelected;
            // The result starts empty, so when no region fits the caller gets an empty object
            // rather than an unset one.
            HOperatorSet.GenEmptyObj(out ho_SelectedRegions);
            // SmallestRectangle1 returns one rectangle per region in region order, so index i here
            // is region i + 1 below.
            HOperatorSet.SmallestRectangle1(ho_Regions, out hv_Row1, out hv_Column1, out hv_Row2, out hv_Column2);
            for (int hv_Index = 0; hv_Index < hv_Row1.Length; hv_Index++)
            {
                // Corner coordinates are inclusive, so a region from column 10 to 19 is 10 pixels
                // wide.
                HTuple hv_Width = hv_Column2[hv_Index] - hv_Column1[hv_Index] + 1;
                HTuple hv_Height = hv_Row2[hv_Index] - hv_Row1[hv_Index] + 1;
                if (hv_Width >= hv_WidthMin && hv_Width <= hv_WidthMax && hv_Height >= hv_HeightMin && hv_Height <= hv_HeightMax)
                {
                    // SelectObj counts from 1, hence the + 1.
                    HOperatorSet.SelectObj(ho_Regions, out ho_ObjectSelected, hv_Index + 1);
                    HOperatorSet.ConcatObj(ho_SelectedRegions, ho_ObjectSelected, out ho_SelectedRegions);
                }
            }
        }

        // A Learn_Chr of one string gives one class per letter.
        HTuple ocr_classes(HTuple hv_Learn_Chr, HTuple hv_Number)
        {
            // A tuple of several classes, or a single region, is used as it is; "AB12" with four
            // regions becomes "A", "B", "1", "2".
            if (hv_Learn_Chr.Length != 1 || hv_Number.I <= 1)
                return hv_Learn_Chr;
            HTuple hv_Classes = new HTuple();
            foreach (char c in hv_Learn_Chr.S)
                hv_Classes = hv_Classes.TupleConcat(c.ToString());
            return hv_Classes;
        }

        HTuple ocr_training_file(string FileName)
        {
            // The training file sits beside the classifier file with the extension changed, so
            // "model.omc" gives "model.trf".
            return System.IO.Path.ChangeExtension(FileName, ".trf");
        }

        HTuple ocr_text(HTuple hv_Class)
        {
            // The classes are joined in order into one string, and an empty class tuple gives an
            // empty text.
            HTuple hv_Text = "";
            for (int hv_Index = 0; hv_Index < hv_Class.Length; hv_Index++)
                hv_Text = hv_Text + hv_Class[hv_Index];
            return hv_Text;
        }

        // The weakest character's confidence, 0 when there is no character.
        HTuple ocr_confidence(HTuple hv_Confidences)
        {
            // The text counts only as good as its least certain character: confidences 0.98, 0.71
            // and 0.93 give 0.71.
            HTuple hv_Confidence = 0.0;
            if (hv_Confidences.Length > 0)
                HOperatorSet.TupleMin(hv_Confidences, out hv_Confidence);
            return hv_Confidence;
        }

        void disp_ocr_result(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Characters, HTuple hv_Text)
        {
            HTuple hv_Row1, hv_Column1, hv_Row2, hv_Column2;
            // The image is drawn again first, so overlays from earlier calls are cleared.
            DispImage(hv_WindowHandle, ho_Image);
            disp_region(hv_WindowHandle, ho_Characters, "green");
            // With no text or no character, only the regions are shown.
            if (hv_Text.Length == 0 || ho_Characters.CountObj() == 0)
                return;
            HOperatorSet.SmallestRectangle1(ho_Characters, out hv_Row1, out hv_Column1, out hv_Row2, out hv_Column2);
            // The text goes 4 pixels below the bottom of the first region's rectangle, starting at
            // its left edge.
            disp_message(hv_WindowHandle, hv_Text, "image", hv_Row2[0] + 4, hv_Column1[0], "green", "false");
        }

        // The characters in the region: grey values MinGray..MaxGray, width and height in their ranges,
        // sorted in reading order.
        public void Find_Ocr_Learn(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Region, HTuple hv_MinGray, HTuple hv_MaxGray, HTuple hv_Set_Features_Widt_Min, HTuple hv_Set_Features_Widt_Max, HTuple hv_Set_Features_High_Min, HTuple hv_Set_Features_High_Max, ref HObject ho_Reg_sort)
        {
            HObject ho_ImageReduced, ho_Region1, ho_ConnectedRegions, ho_SelectedRegions;
            HOperatorSet.ReduceDomain(ho_Image, ho_Region, out ho_ImageReduced);
            HOperatorSet.Threshold(ho_ImageReduced, out ho_Region1, hv_MinGray, hv_MaxGray);
            HOperatorSet.Connection(ho_Region1, out ho_ConnectedRegions);
            select_shape_width_height(ho_ConnectedRegions, out ho_SelectedRegions, hv_Set_Features_Widt_Min, hv_Set_Features_Widt_Max, hv_Set_Features_High_Min, hv_Set_Features_High_Max);
            // The previous sorted object is released before it is replaced.
            ho_Reg_sort.Dispose();
            // "character" sorting orders the regions in reading order, row by row from the top and
            // left to right within a row, so classes and results follow that order.
            HOperatorSet.SortRegion(ho_SelectedRegions, out ho_Reg_sort, "character", "true", "row");
            disp_ocr_result(hv_WindowHandle, ho_Image, ho_Reg_sort, new HTuple());
        }

        // Appends the characters with their classes to the training file beside the classifier file.
        public void Find_Ocr_Generate_Training_Files(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Reg_sort, HTuple hv_Learn_Chr, string FileName, ref HTuple hv_OCRHandle)
        {
            HTuple hv_Number;
            // The region count decides whether a one-string Learn_Chr is split into letters.
            HOperatorSet.CountObj(ho_Reg_sort, out hv_Number);
            HTuple hv_Classes = ocr_classes(hv_Learn_Chr, hv_Number);
            // Samples are appended, so repeated calls add to the training data; the class tuple
            // should hold one class per region.
            HOperatorSet.AppendOcrTrainf(ho_Reg_sort, ho_Image, hv_Classes, ocr_training_file(FileName));
            disp_ocr_result(hv_WindowHandle, ho_Image, ho_Reg_sort, ocr_text(hv_Classes));
        }

        // Trains a classifier with the training file beside the classifier file and writes it to FileName.
        public void Find_Ocr_Learn_trainf(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Reg_sort, HTuple hv_Learn_Chr, string FileName, ref HTuple hv_OCRHandle)
        {
            HTuple hv_TrainingFile = ocr_training_file(FileName);
            HTuple hv_CharacterNames, hv_CharacterCount, hv_Error, hv_ErrorLog;
            // The classifier's classes are the names found in the training file, so every trained
            // character becomes an output class.
            HOperatorSet.ReadOcrTrainfNames(hv_TrainingFile, out hv_CharacterNames, out hv_CharacterCount);
            // Characters are scaled to 8 by 10 with constant interpolation, the net has 80 hidden
            // units, and the fixed seed 42 gives the same start weights on every training run.
            HOperatorSet.CreateOcrClassMlp(8, 10, "constant", "default", hv_CharacterNames, 80, "none", 10, 42, out hv_OCRHandle);
            // Training stops after 200 iterations or once the weights or the error change less
            // than the tolerances 1 and 0.01.
            HOperatorSet.TrainfOcrClassMlp(hv_OCRHandle, hv_TrainingFile, 200, 1, 0.01, out hv_Error, out hv_ErrorLog);
            // The trained classifier overwrites FileName and is also returned in hv_OCRHandle for
            // immediate use.
            HOperatorSet.WriteOcrClassMlp(hv_OCRHandle, FileName);
            disp_ocr_result(hv_WindowHandle, ho_Image, ho_Reg_sort, new HTuple());
        }

        public void Find_Ocr_Identify(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Reg_sort, HTuple hv_OCRHandle, ref HTuple hv_Confidence, ref string Text)
        {
            HTuple hv_Class, hv_Confidences;
            // One class and confidence come back per region, in the order of ho_Reg_sort, so Text
            // reads in reading order.
            HOperatorSet.DoOcrMultiClassMlp(ho_Reg_sort, ho_Image, hv_OCRHandle, out hv_Class, out hv_Confidences);
            Text = ocr_text(hv_Class).S;
            hv_Confidence = ocr_confidence(hv_Confidences);
            disp_ocr_result(hv_WindowHandle, ho_Image, ho_Reg_sort, Text);
        }

        public void read_Ocr_class_mlp(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Reg_sort, string FileName, ref HTuple hv_OCRHandle)
        {
            // The handle from the file replaces the one passed in.
            HOperatorSet.ReadOcrClassMlp(FileName, out hv_OCRHandle);
            disp_ocr_result(hv_WindowHandle, ho_Image, ho_Reg_sort, new HTuple());
        }

        // A text model that finds and reads text with the classifier in FileName; shows what it finds in the region.
        public void Create_Ocr_Auto_OCRHandle(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Region, string FileName, ref HTuple hv_TextModel)
        {
            HObject ho_ImageReduced, ho_Characters;
            HTuple hv_TextResultID;
            // In auto mode the reader finds text regions by itself and reads them with the
            // classifier from FileName.
            HOperatorSet.CreateTextModelReader("auto", FileName, out hv_TextModel);
            HOperatorSet.ReduceDomain(ho_Image, ho_Region, out ho_ImageReduced);
            HOperatorSet.FindText(ho_ImageReduced, hv_TextModel, out hv_TextResultID);
            HOperatorSet.GetTextObject(out ho_Characters, hv_TextResultID, "all_lines");
            disp_ocr_result(hv_WindowHandle, ho_Image, ho_Characters, new HTuple());
            // The result is cleared after its regions are read; the text model is kept for
            // Find_Ocr_Auto_OCRHandle.
            HOperatorSet.ClearTextResult(hv_TextResultID);
        }

        public void Find_Ocr_Auto_OCRHandle(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Region, HTuple hv_TextModel, ref HTuple hv_Confidence, ref string Text)
        {
            HObject ho_ImageReduced, ho_Characters;
            HTuple hv_TextResultID, hv_Class, hv_Confidences;
            HOperatorSet.ReduceDomain(ho_Image, ho_Region, out ho_ImageReduced);
            HOperatorSet.FindText(ho_ImageReduced, hv_TextModel, out hv_TextResultID);
            HOperatorSet.GetTextObject(out ho_Characters, hv_TextResultID, "all_lines");
            HOperatorSet.GetTextResult(hv_TextResultID, "class", out hv_Class);
            HOperatorSet.GetTextResult(hv_TextResultID, "confidence", out hv_Confidences);
            // Classes and confidences are read before the result is cleared; they are plain values
            // and do not depend on it.
            HOperatorSet.ClearTextResult(hv_TextResultID);
            Text = ocr_text(hv_Class).S;
            hv_Confidence = ocr_confidence(hv_Confidences);
            disp_ocr_result(hv_WindowHandle, ho_Image, ho_Characters, Text);
        }

        // Sets the character size of the character-region text model, creating it when the handle is empty.
        public void Ocr_Parameter_Update(ref HTuple hv_TextModel, HTuple hv_char_width, HTuple hv_char_height, HTuple hv_stroke_width)
        {
            // An existing model is updated in place; only an empty handle gets a new manual-mode
            // model.
            if (hv_TextModel.Length == 0)
                HOperatorSet.CreateTextModelReader("manual", new HTuple(), out hv_TextModel);
            HOperatorSet.SetTextModelParam(hv_TextModel, "manual_char_width", hv_char_width);
            HOperatorSet.SetTextModelParam(hv_TextModel, "manual_char_height", hv_char_height);
            HOperatorSet.SetTextModelParam(hv_TextModel, "manual_stroke_width", hv_stroke_width);
            // Stored in the field so that Region_Defect segments with these character sizes.
            hv_Character_TextModel = hv_TextModel;
        }

        // The characters that the character-region text model finds in the rectangle, each dilated, in reading order.
        public void Region_Defect(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Rectangle, out HObject ho_RegionDilation, out int Count)
        {
            HObject ho_ImageReduced, ho_Characters;
            HTuple hv_TextResultID, hv_Number;
            // Without a call to Ocr_Parameter_Update, a manual model with default parameters is
            // created and kept in the field.
            if (hv_Character_TextModel.Length == 0)
                HOperatorSet.CreateTextModelReader("manual", new HTuple(), out hv_Character_TextModel);
            HOperatorSet.ReduceDomain(ho_Image, ho_Rectangle, out ho_ImageReduced);
            HOperatorSet.FindText(ho_ImageReduced, hv_Character_TextModel, out hv_TextResultID);
            HOperatorSet.GetTextObject(out ho_Characters, hv_TextResultID, "all_lines");
            HOperatorSet.ClearTextResult(hv_TextResultID);
            // Each character region is grown by a circle of radius 3.5 on its own, so the number
            // of regions does not change.
            HOperatorSet.DilationCircle(ho_Characters, out ho_RegionDilation, 3.5);
            HOperatorSet.CountObj(ho_RegionDilation, out hv_Number);
            // The HTuple count converts to int here.
            Count = hv_Number;
            disp_ocr_result(hv_WindowHandle, ho_Image, ho_RegionDilation, new HTuple());
        }
    }
}
