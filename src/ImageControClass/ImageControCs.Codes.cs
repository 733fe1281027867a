// The base class's HALCON procedures for QR and data codes, 1D barcodes and the barcode defect check.
using System;
using System.Collections.Generic;
using HalconDotNet;

namespace ImageControClass
{
    public partial class ImageControCs
    {
        // A data code model for a print style; 'ecc200' names Data Matrix ECC 200, dot-printed codes have gaps
        // between their modules. The model's name is the caller's label only.
        public void CreateDataCode2dModelH(HTuple hv_ModelName, HTuple hv_CodeType, HTuple hv_PrintStyle, out HTuple hv_DataCodeHandle)
        {
            HTuple hv_SymbolType = hv_CodeType;
            if (hv_CodeType.S == "ecc200")
                hv_SymbolType = "Data Matrix ECC 200";
            HOperatorSet.CreateDataCode2dModel(hv_SymbolType, "default_parameters", "enhanced_recognition", out hv_DataCodeHandle);
            if (hv_PrintStyle.S == "dot_print")
                HOperatorSet.SetDataCode2dParam(hv_DataCodeHandle, "module_gap", "big");
        }

        // Tries the models in turn (empty slots are skipped) until one reads a symbol in the region;
        // NG when none does.
        public void FindDataCode2dH1(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Region, HTuple[] hv_DataCodeHandles, out string DecodedData, out bool Test_OK_NG)
        {
            HObject ho_ImageReduced, ho_SymbolXLDs;
            HTuple hv_ResultHandles, hv_DecodedDataStrings, hv_Row1, hv_Column1, hv_Row2, hv_Column2;
            DecodedData = "";
            Test_OK_NG = true;
            HOperatorSet.ReduceDomain(ho_Image, ho_Region, out ho_ImageReduced);
            HOperatorSet.SmallestRectangle1(ho_Region, out hv_Row1, out hv_Column1, out hv_Row2, out hv_Column2);
            for (int i = 0; i < hv_DataCodeHandles.Length && Test_OK_NG; i++)
            {
                if (hv_DataCodeHandles[i].Length == 0)
                    continue;
                HOperatorSet.FindDataCode2d(ho_ImageReduced, out ho_SymbolXLDs, hv_DataCodeHandles[i], new HTuple(), new HTuple(), out hv_ResultHandles, out hv_DecodedDataStrings);
                if (hv_DecodedDataStrings.Length > 0)
                {
                    DecodedData = hv_DecodedDataStrings[0].S;
                    Test_OK_NG = false;
                    HOperatorSet.SetColor(hv_WindowHandle, "green");
                    HOperatorSet.DispObj(ho_SymbolXLDs, hv_WindowHandle);
                }
            }
            if (Test_OK_NG)
                disp_region(hv_WindowHandle, ho_Region, "red");
            disp_message(hv_WindowHandle, Test_OK_NG ? "NG" : DecodedData, "image", hv_Row2, hv_Column1, Test_OK_NG ? "red" : "green", "false");
        }

        // A new bar code model in the handle's place; the model it held before is cleared.
        public void CreateBarCodeModeH(HTuple hv_BarCodeModeType, HTuple hv_BarCodeModeParam, ref HTuple hv_BarCodeHandle)
        {
            if (hv_BarCodeHandle.Length > 0)
                HOperatorSet.ClearBarCodeModel(hv_BarCodeHandle);
            HOperatorSet.CreateBarCodeModel(hv_BarCodeModeType, hv_BarCodeModeParam, out hv_BarCodeHandle);
        }

        // Reads a bar code of any type in the region; NG when nothing is read or the first read differs from
        // the expected text.
        public void FindBarCodeH4(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Region, HTuple hv_BarCodeHandle, string Expected, out string DecodedData, out bool Test_OK_NG)
        {
            HObject ho_ImageReduced, ho_SymbolRegions;
            HTuple hv_DecodedDataStrings, hv_Row1, hv_Column1, hv_Row2, hv_Column2;
            HOperatorSet.ReduceDomain(ho_Image, ho_Region, out ho_ImageReduced);
            HOperatorSet.FindBarCode(ho_ImageReduced, out ho_SymbolRegions, hv_BarCodeHandle, "auto", out hv_DecodedDataStrings);
            DecodedData = hv_DecodedDataStrings.Length > 0 ? hv_DecodedDataStrings[0].S : "";
            Test_OK_NG = hv_DecodedDataStrings.Length == 0 || DecodedData != Expected;
            disp_region(hv_WindowHandle, Test_OK_NG ? ho_Region : ho_SymbolRegions, Test_OK_NG ? "red" : "green");
            HOperatorSet.SmallestRectangle1(ho_Region, out hv_Row1, out hv_Column1, out hv_Row2, out hv_Column2);
            disp_message(hv_WindowHandle, DecodedData, "image", hv_Row2, hv_Column1, Test_OK_NG ? "red" : "green", "false");
        }

        // The bars run across the rectangle's long side: light gaps in a bar shorter than half the rectangle's
        // short side, and dark parts outside the bars, are spots; NG when a spot at least two pixels thick has its area in the range.
        public void Find_Barcode_Defect_One(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Rectangle, HTuple hv_MinArea, HTuple hv_MaxArea, out bool Test_OK_NG)
        {
            HObject ho_ImageReduced, ho_Dark, ho_BarLine, ho_Closed, ho_Bars, ho_Gaps, ho_Specks, ho_Spots, ho_Square, ho_ThickSpots, ho_ConnectedSpots, ho_Defects;
            HTuple hv_UsedThreshold, hv_Row, hv_Column, hv_Phi, hv_Length1, hv_Length2, hv_Number, hv_Row1, hv_Column1, hv_Row2, hv_Column2;
            HOperatorSet.ReduceDomain(ho_Image, ho_Rectangle, out ho_ImageReduced);
            HOperatorSet.BinaryThreshold(ho_ImageReduced, out ho_Dark, "max_separability", "dark", out hv_UsedThreshold);
            HOperatorSet.SmallestRectangle2(ho_Rectangle, out hv_Row, out hv_Column, out hv_Phi, out hv_Length1, out hv_Length2);
            HOperatorSet.GenRectangle2(out ho_BarLine, 0, 0, hv_Phi, 0.5, hv_Length2 / 2.0);
            HOperatorSet.Closing(ho_Dark, ho_BarLine, out ho_Closed);
            HOperatorSet.Opening(ho_Closed, ho_BarLine, out ho_Bars);
            HOperatorSet.Difference(ho_Closed, ho_Dark, out ho_Gaps);
            HOperatorSet.Difference(ho_Closed, ho_Bars, out ho_Specks);
            HOperatorSet.Union2(ho_Gaps, ho_Specks, out ho_Spots);
            HOperatorSet.GenRectangle1(out ho_Square, 0, 0, 1, 1);
            HOperatorSet.Opening(ho_Spots, ho_Square, out ho_ThickSpots);
            HOperatorSet.Connection(ho_ThickSpots, out ho_ConnectedSpots);
            HOperatorSet.SelectShape(ho_ConnectedSpots, out ho_Defects, "area", "and", hv_MinArea, hv_MaxArea);
            HOperatorSet.CountObj(ho_Defects, out hv_Number);
            Test_OK_NG = hv_Number.I > 0;
            disp_region(hv_WindowHandle, ho_Rectangle, Test_OK_NG ? "red" : "green");
            disp_region(hv_WindowHandle, ho_Defects, "red");
            HOperatorSet.SmallestRectangle1(ho_Rectangle, out hv_Row1, out hv_Column1, out hv_Row2, out hv_Column2);
            disp_message(hv_WindowHandle, Test_OK_NG ? "NG" : "OK", "image", hv_Row2, hv_Column1, Test_OK_NG ? "red" : "green", "false");
        }
    }
}
