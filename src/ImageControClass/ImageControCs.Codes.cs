// The base class's HALCON procedures for QR and data codes, 1D barcodes and the barcode defect check.
using System;
using System.Collections.Generic;
using HalconDotNet;

namespace ImageControClass
{
    public partial class ImageControCs
    {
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
    }
}
