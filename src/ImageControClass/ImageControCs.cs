// The base class of JalmelinController: the HALCON procedures that the controller calls, written
// in HDevelop-export style on HOperatorSet.
using System;
using System.Collections.Generic;
using HalconDotNet;
using ImageVariableClass;

namespace ImageControClass
{
    public class ImageControCs
    {
        // display, drawing, regions, images
        public void disp_message(HWindow hv_WindowHandle, HTuple hv_String, HTuple hv_CoordSystem, HTuple hv_Row, HTuple hv_Column, HTuple hv_Color, HTuple hv_Box)
        {
            throw new NotImplementedException();
        }

        public void Disp_rectangle1N1(HWindow hv_WindowHandle, HObject ho_Region, HTuple hv_Color, HTuple hv_Message)
        {
            throw new NotImplementedException();
        }

        public void Disp_rectangle1N4(HWindow hv_WindowHandle, HObject ho_Region, HTuple hv_Color, HTuple hv_Message)
        {
            throw new NotImplementedException();
        }

        public void DispImage(HWindow hv_WindowHandle, HObject ho_Object)
        {
            throw new NotImplementedException();
        }

        public void disPplay(HWindow hv_WindowHandle, HObject ho_Object)
        {
            throw new NotImplementedException();
        }

        public void Test_display_OK_NG(HWindow hv_WindowHandle, HObject ho_Image, bool Test_OK_NG)
        {
            throw new NotImplementedException();
        }

        public void Write_Window_Image(HWindow hv_WindowHandle, HTuple hv_Format, HTuple hv_FileName)
        {
            throw new NotImplementedException();
        }

        public void Save_Image(HObject ho_Image, HTuple hv_FileName)
        {
            throw new NotImplementedException();
        }

        public void CopyImaget(HObject ho_Image, ref HObject ho_DupImage)
        {
            throw new NotImplementedException();
        }

        public void SetSystemImageWidth(string Name, int Width)
        {
            HOperatorSet.SetSystem("width", Width);
        }

        public void SetSystemImageHeight(string Name, int Height)
        {
            HOperatorSet.SetSystem("height", Height);
        }

        public void create_drawing_object_rectangle1_user1(HObject ho_Image, HWindow hv_WindowHandle, HTuple hv_Row1, HTuple hv_Column1, HTuple hv_Row2, HTuple hv_Column2, HTuple hv_Color, HTuple hv_LineWidth, ref HTuple hv_DrawID)
        {
            throw new NotImplementedException();
        }

        public void create_drawing_object_rectangle2_user1(HObject ho_Image, HWindow hv_WindowHandle, HTuple hv_Row, HTuple hv_Column, HTuple hv_Phi, HTuple hv_Length1, HTuple hv_Length2, HTuple hv_Color, HTuple hv_LineWidth, ref HTuple hv_DrawID)
        {
            throw new NotImplementedException();
        }

        public void Get_drawing_object_rectangle1_user1(HTuple hv_DrawID, int Select, ref List<mRectangle1> Rectangles)
        {
            throw new NotImplementedException();
        }

        public void Get_drawing_object_rectangle2_user1(HTuple hv_DrawID, int Select, ref List<mRectangle2> Rectangles)
        {
            throw new NotImplementedException();
        }

        public void Clear_drawing_object_user1(ref HTuple hv_DrawID)
        {
            throw new NotImplementedException();
        }

        public void Rectangle1template(HWindow hv_WindowHandle, List<mRectangle1> Rectangles, int Select, ref HObject ho_Rectangle)
        {
            throw new NotImplementedException();
        }

        public void Rectangle1template_D(HWindow hv_WindowHandle, HTuple hv_Rectangle1, HTuple hv_FontSize, HTuple hv_Message, ref HObject ho_Rectangle)
        {
            throw new NotImplementedException();
        }

        public void Rectangle2template(HWindow hv_WindowHandle, List<mRectangle2> Rectangles, int Select, ref HObject ho_Rectangle)
        {
            throw new NotImplementedException();
        }

        public void Rectangle2template_D(HWindow hv_WindowHandle, HTuple hv_Rectangle2, HTuple hv_Select, HTuple hv_FontSize, HTuple hv_Message, ref HObject ho_Rectangle)
        {
            throw new NotImplementedException();
        }

        public void DrawRectangle1templateL(HWindow hv_WindowHandle, HObject ho_Image, HTuple hv_Message, HTuple hv_Color, ref HObject ho_Rectangle)
        {
            throw new NotImplementedException();
        }

        public void DrawRectangle2area(HWindow hv_WindowHandle, HObject ho_Image, HTuple hv_Message, ref HObject ho_Rectangle)
        {
            throw new NotImplementedException();
        }

        public void DrawRectang2e1templateMod(HWindow hv_WindowHandle, HObject ho_Image, HTuple hv_Color, HTuple hv_Color2, ref HObject ho_Rectangle)
        {
            throw new NotImplementedException();
        }

        public void ReduceDomainAreaCenter2(HObject ho_Image, HWindow hv_WindowHandle, HObject ho_Region, ref HObject ho_ImageReduced)
        {
            throw new NotImplementedException();
        }

        public void ThresholdRegion(HObject ho_ImageReduced, ref HObject ho_Region, HTuple hv_MinGray, HTuple hv_MaxGray)
        {
            throw new NotImplementedException();
        }

        public void Grayscale_Binarization(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Region, HTuple hv_MinGray, HTuple hv_MaxGray, HTuple hv_MinArea, HTuple hv_MaxArea, ref HObject ho_SelectedRegions)
        {
            throw new NotImplementedException();
        }

        public void Region_Erase_Add(HObject ho_Image, HWindow hv_WindowHandle, HObject ho_Region, HTuple hv_Mode, HTuple hv_Brush_Size, bool Fill_Margin_Mode, ref HObject ho_RegionOut)
        {
            throw new NotImplementedException();
        }

        public void AffineTransFormation(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_RefRegion, HObject ho_Region, HTuple hv_Row, HTuple hv_Column, HTuple hv_Angle, ref HObject ho_RegionAffineTrans)
        {
            throw new NotImplementedException();
        }

        public void AffineTransFormation_Image(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_RefRegion, HObject ho_Image2, HTuple hv_Row, HTuple hv_Column, HTuple hv_Angle, ref HObject ho_ImageAffineTrans)
        {
            throw new NotImplementedException();
        }

        public void Image_Preprocessing_scale_Image(HWindow hv_WindowHandle, HObject ho_Image, HTuple hv_Mult, HTuple hv_Add, ref HObject ho_ImageScaled)
        {
            throw new NotImplementedException();
        }

        // shape and NCC matching
        public void CreateShapeModeXLD(HWindow hv_WindowHandle, HObject ho_Location_Union_Region_Thresold, HTuple hv_AngleStart, HTuple hv_AngleExtent, ref HTuple hv_ModelID)
        {
            throw new NotImplementedException();
        }

        public void CreateShapeMode3H(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Region, HTuple hv_AngleStart, HTuple hv_AngleExtent, ref HTuple hv_ModelID)
        {
            throw new NotImplementedException();
        }

        public void FindShapeModelOut(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Region, HTuple hv_AngleStart, HTuple hv_AngleExtent, HTuple hv_ModelID, ref HTuple hv_Row, ref HTuple hv_Column, ref HTuple hv_Angle, ref HTuple hv_Score)
        {
            throw new NotImplementedException();
        }

        public void FindShapeModelOut_xx(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_ImageReduced, HTuple hv_AngleStart, HTuple hv_AngleExtent, ref HTuple hv_ModelID, ref HTuple hv_Row, ref HTuple hv_Column, ref HTuple hv_Angle, ref HTuple hv_Score)
        {
            throw new NotImplementedException();
        }

        public void FindShapeModelOut_3(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Region, HTuple hv_AngleStart, HTuple hv_AngleExtent, HTuple hv_ModelID, ref HTuple hv_Row, ref HTuple hv_Column, ref HTuple hv_Angle, ref HTuple hv_Score)
        {
            throw new NotImplementedException();
        }

        public void FindShapeModelOut_Count(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Region, HTuple hv_AngleStart, HTuple hv_AngleExtent, HTuple hv_ModelID, ref HTuple hv_Row, ref HTuple hv_Column, ref HTuple hv_Angle, ref HTuple hv_Score)
        {
            throw new NotImplementedException();
        }

        public void FindShapeModelOut_Count_num1(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Region, HTuple hv_AngleStart, HTuple hv_AngleExtent, HTuple hv_ModelID, ref HTuple hv_Row, ref HTuple hv_Column, ref HTuple hv_Angle, ref HTuple hv_Score)
        {
            throw new NotImplementedException();
        }

        public void Shape_Trans_Region_Affine(HWindow hv_WindowHandle, HObject ho_Location_Union_Region_Thresold, ref HObject ho_Location_Region3)
        {
            throw new NotImplementedException();
        }

        public void Create_Ncc_ModelH(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Region_ModelID, HTuple hv_AngleStart, HTuple hv_AngleExtent, ref HTuple hv_ModelID)
        {
            throw new NotImplementedException();
        }

        public void Find_Ncc_ModelOut(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Region, HTuple hv_AngleStart, HTuple hv_AngleExtent, HTuple hv_ModelID, HTuple hv_Set_Test_Scores, ref HTuple hv_Row, ref HTuple hv_Column, ref HTuple hv_Angle, ref HTuple hv_Score)
        {
            throw new NotImplementedException();
        }

        public void line_position_Alage(HWindow hv_WindowHandle, HObject ho_Image, HTuple hv_Row1, HTuple hv_Column1, HTuple hv_Row2, HTuple hv_Column2, ref HTuple hv_RowCenter, ref HTuple hv_ColCenter, ref HTuple hv_Angle)
        {
            throw new NotImplementedException();
        }

        public void Distance_PP(HWindow hv_WindowHandle, HTuple hv_Row, HTuple hv_Column, HTuple hv_Row2, HTuple hv_Column2, HTuple hv_K, ref HTuple hv_DXY, ref HTuple hv_DXY1)
        {
            throw new NotImplementedException();
        }

        public void R_Circle(HWindow hv_WindowHandle, HTuple hv_ROWS, HTuple hv_COWS, ref HTuple hv_RowCenter, ref HTuple hv_ColCenter, ref HTuple hv_Radius)
        {
            throw new NotImplementedException();
        }

        public void Calculating_Angle(HWindow hv_WindowHandle, HObject ho_Image, HTuple hv_Row, HTuple hv_Column, HTuple hv_Row2, HTuple hv_Column2, ref HTuple hv_AngleDeg)
        {
            throw new NotImplementedException();
        }

        // blob, geometry, calibration
        public void Find_Bolb(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Region, HTuple hv_MinGray, HTuple hv_MaxGray, HTuple hv_MinArea, HTuple hv_MaxArea, ref HTuple hv_Score, ref HTuple hv_Row, ref HTuple hv_Column, ref HTuple hv_Angle, ref HObject ho_SelectedRegions)
        {
            throw new NotImplementedException();
        }

        public void Find_Bolb_3(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Region, HTuple hv_MinGray, HTuple hv_MaxGray, HTuple hv_MinArea, HTuple hv_MaxArea, ref HTuple hv_Score, ref HTuple hv_Row, ref HTuple hv_Column, ref HTuple hv_Angle, ref HObject ho_SelectedRegions)
        {
            throw new NotImplementedException();
        }

        public void Find_Bolb_BU2(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Region, HTuple hv_MinGray, HTuple hv_MaxGray, HTuple hv_MinArea, HTuple hv_MaxArea, ref HTuple hv_Score, ref HTuple hv_Row, ref HTuple hv_Column, ref HTuple hv_Pi, ref HObject ho_SelectedRegions)
        {
            throw new NotImplementedException();
        }

        public void Rec_Position(HWindow hv_WindowHandle, HObject ho_SelectedRegions, ref HTuple hv_Out_X1, ref HTuple hv_Out_Y1, ref HTuple hv_Out_X2, ref HTuple hv_Out_Y2, ref HTuple hv_Out_X3, ref HTuple hv_Out_Y3, ref HTuple hv_Out_X4, ref HTuple hv_Out_Y4, ref HTuple hv_Out1_AngleDeg, ref HTuple hv_Out2_AngleDeg, ref HTuple hv_Out_CoreRow, ref HTuple hv_Out_CoreColumn)
        {
            throw new NotImplementedException();
        }

        public void ImagePoints_ToWorld_Plane(HTuple hv_CameraParameters, HTuple hv_CameraPose, HTuple hv_Row, HTuple hv_Column, ref double X, ref double Y)
        {
            throw new NotImplementedException();
        }

        // codes
        public void CreateDataCode2dModelH(HTuple hv_SymbolType, HTuple hv_GenParamName, HTuple hv_GenParamValue, out HTuple hv_DataCodeHandle)
        {
            throw new NotImplementedException();
        }

        public void FindDataCode2dH1(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Region, HTuple[] hv_DataCodeHandles, out string DecodedData, out bool Test_OK_NG)
        {
            throw new NotImplementedException();
        }

        public void CreateBarCodeModeH(HTuple hv_BarCodeModeType, HTuple hv_BarCodeModeParam, ref HTuple hv_BarCodeHandle)
        {
            throw new NotImplementedException();
        }

        public void FindBarCodeH4(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Region, HTuple hv_BarCodeHandle, string Expected, out string DecodedData, out bool Test_OK_NG)
        {
            throw new NotImplementedException();
        }

        public void Find_Barcode_Defect_One(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Rectangle, HTuple hv_MinArea, HTuple hv_MaxArea, out bool Test_OK_NG)
        {
            throw new NotImplementedException();
        }

        // OCR
        public void Find_Ocr_Learn(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Region, HTuple hv_MinGray, HTuple hv_MaxGray, HTuple hv_Set_Features_Widt_Min, HTuple hv_Set_Features_Widt_Max, HTuple hv_Set_Features_High_Min, HTuple hv_Set_Features_High_Max, ref HObject ho_Reg_sort)
        {
            throw new NotImplementedException();
        }

        public void Find_Ocr_Generate_Training_Files(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Reg_sort, HTuple hv_Learn_Chr, string FileName, ref HTuple hv_OCRHandle)
        {
            throw new NotImplementedException();
        }

        public void Find_Ocr_Learn_trainf(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Reg_sort, HTuple hv_Learn_Chr, string FileName, ref HTuple hv_OCRHandle)
        {
            throw new NotImplementedException();
        }

        public void Find_Ocr_Identify(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Reg_sort, HTuple hv_OCRHandle, ref HTuple hv_Confidence, ref string Text)
        {
            throw new NotImplementedException();
        }

        public void read_Ocr_class_mlp(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Reg_sort, string FileName, ref HTuple hv_OCRHandle)
        {
            throw new NotImplementedException();
        }

        public void Create_Ocr_Auto_OCRHandle(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Region, string FileName, ref HTuple hv_TextModel)
        {
            throw new NotImplementedException();
        }

        public void Find_Ocr_Auto_OCRHandle(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Region, HTuple hv_TextModel, ref HTuple hv_Confidence, ref string Text)
        {
            throw new NotImplementedException();
        }

        public void Ocr_Parameter_Update(ref HTuple hv_TextModel, HTuple hv_char_width, HTuple hv_char_height, HTuple hv_stroke_width)
        {
            throw new NotImplementedException();
        }

        public void Region_Defect(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Rectangle, out HObject ho_RegionDilation, out int Count)
        {
            throw new NotImplementedException();
        }

        // defects
        public void create_defect_variation_model2(HObject ho_Image, HObject ho_Defect_Rectangle, ref HTuple hv_VariationModelID)
        {
            throw new NotImplementedException();
        }

        public void defect_train_variation_model(HObject ho_Image, HObject ho_Region, HObject ho_RefRegion, HTuple hv_Row, HTuple hv_Column, HTuple hv_Angle, HTuple hv_VariationModelID)
        {
            throw new NotImplementedException();
        }

        public void clear_train_data_variation(HTuple hv_VariationModelID)
        {
            throw new NotImplementedException();
        }

        public void Defect_Test_Results3(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Region, HObject ho_RefRegion, HTuple hv_Row, HTuple hv_Column, HTuple hv_Angle, HTuple hv_VariationModelID, HTuple hv_MinArea, HTuple hv_MaxArea, ref bool Test_OK_NG)
        {
            throw new NotImplementedException();
        }

        public void Create_Incomplete_Area(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Rectangle, ref HObject ho_ImageReduced, ref HTuple hv_VarModelID, ref HTuple hv_ShapeModelID1)
        {
            throw new NotImplementedException();
        }

        public void Find_Defect_Label(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_SearchRegion, HObject ho_Rectangle, HTuple hv_ShapeModelID, HTuple hv_VarModelID, HTuple hv_MinArea, HTuple hv_MaxArea, ref List<string> Scores, ref bool Test_OK_NG)
        {
            throw new NotImplementedException();
        }

        // measuring
        public void Measure_Pairs(HWindow hv_WindowHandle, HObject ho_Image, HTuple hv_MeasureHandle, HTuple hv_Sigma, HTuple hv_Threshold, HTuple hv_Transition, HTuple hv_Select, HObject ho_Region, HTuple hv_K, ref List<double> Distances)
        {
            throw new NotImplementedException();
        }

        public void Create_Measurementcenter2(HWindow hv_WindowHandle, HObject ho_Image, HTuple hv_MeasureLength1, HTuple hv_MeasureLength2, HTuple hv_MeasureSigma, HTuple hv_MeasureThreshold, out HTuple hv_MetrologyHandle, out HTuple hv_ArrayMetro1)
        {
            throw new NotImplementedException();
        }

        public void Create_Measurementcenter3(HWindow hv_WindowHandle, HObject ho_Image, HTuple hv_MeasureLength1, HTuple hv_MeasureLength2, HTuple hv_MeasureSigma, HTuple hv_MeasureThreshold, out HTuple hv_MetrologyHandle, out HTuple hv_ArrayMetro1)
        {
            throw new NotImplementedException();
        }

        public void Create_Measurementcenter2_Ref(HTuple hv_Select_positive_negative, HTuple hv_Select_bicubic_bilinear_nearest_neighbor, HTuple hv_num_measures, HTuple hv_MeasureLength1, HTuple hv_MeasureLength2, HTuple hv_MeasureSigma, HTuple hv_MeasureThreshold, HTuple hv_measure_select, out HTuple hv_MetrologyHandle, out HTuple hv_ArrayMetro1)
        {
            throw new NotImplementedException();
        }

        public void Measurementcenter_SetMetrologyModelParam(HObject ho_RefRegion, out HTuple hv_MetrologyHandle)
        {
            throw new NotImplementedException();
        }

        public void Measurementcenter_AlignMetrologyModel(HTuple hv_Row, HTuple hv_Column, HTuple hv_Angle, out HTuple hv_MetrologyHandle)
        {
            throw new NotImplementedException();
        }

        public void MeasurementCcenter(HWindow hv_WindowHandle, HObject ho_Image, HTuple hv_CameraParameters, HTuple hv_CameraPose, HTuple hv_Set_Calibration, HTuple hv_MetrologyHandle, HTuple hv_ArrayMetro1, out List<double> Rows, out List<double> Columns, out double RowCenter, out double ColumnCenter, out double Angle, out double Angle2)
        {
            throw new NotImplementedException();
        }

        public void Metrology_object_measures2D(HWindow hv_WindowHandle, HObject ho_Image, HTuple hv_MetrologyHandle, HTuple hv_ArrayMetro1, out HTuple hv_MetParameter, out double Array_Average_Row, out double Array_Average_Cow)
        {
            throw new NotImplementedException();
        }

        public void Distance_Sl_2D(HWindow hv_WindowHandle, HTuple hv_Line1, HTuple hv_Line2, HTuple hv_Index, HTuple hv_TextRow, HTuple hv_TextColumn, HTuple hv_K, HTuple hv_LowerLimit, HTuple hv_UpperLimit, ref HTuple hv_Distance, ref bool Test_OK_NG)
        {
            throw new NotImplementedException();
        }
    }
}
