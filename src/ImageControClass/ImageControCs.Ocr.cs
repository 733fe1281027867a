// The base class's HALCON procedures for OCR: character segmentation, the trained classifier and the text model.
using System;
using System.Collections.Generic;
using HalconDotNet;

namespace ImageControClass
{
    public partial class ImageControCs
    {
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
    }
}
