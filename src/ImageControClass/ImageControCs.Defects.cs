// The base class's HALCON procedures for label defects: the variation model and the per-character defect check.
using System;
using System.Collections.Generic;
using HalconDotNet;

namespace ImageControClass
{
    public partial class ImageControCs
    {
        /// <summary>
        /// Replaces whatever model the handle holds with a standard byte variation model the size
        /// of the whole image; align_variation_image keeps that size, so every aligned image fits
        /// it. A standard model must be trained and prepared before any compare.
        /// </summary>
        public void create_defect_variation_model2(HObject ho_Image, HObject ho_Defect_Rectangle, ref HTuple hv_VariationModelID)
        {
            HTuple hv_Width, hv_Height;
            if (hv_VariationModelID.Length > 0)
                HOperatorSet.ClearVariationModel(hv_VariationModelID);
            HOperatorSet.GetImageSize(ho_Image, out hv_Width, out hv_Height);
            HOperatorSet.CreateVariationModel(hv_Width, hv_Height, "byte", "standard", out hv_VariationModelID);
        }

        public void defect_train_variation_model(HObject ho_Image, HObject ho_Region, HObject ho_RefRegion, HTuple hv_Row, HTuple hv_Column, HTuple hv_Angle, HTuple hv_VariationModelID)
        {
            HObject ho_ImageTrans;
            // Training uses the aligned image, so every sample has the taught pose at the
            // reference centre and angle 0.
            align_variation_image(ho_Image, ho_RefRegion, hv_Row, hv_Column, hv_Angle, out ho_ImageTrans);
            HOperatorSet.TrainVariationModel(ho_ImageTrans, hv_VariationModelID);
            // Prepares after each added image, with an absolute threshold of 20 and a variation
            // threshold of 3 deviations: a pixel trained at mean 100 with deviation 10 passes
            // between 70 and 130.
            HOperatorSet.PrepareVariationModel(hv_VariationModelID, 20, 3);
            ho_ImageTrans.Dispose();
        }

        public void clear_train_data_variation(HTuple hv_VariationModelID)
        {
            // Drops the stored training images; the prepared model still compares, but it cannot
            // be trained further.
            HOperatorSet.ClearTrainDataVariationModel(hv_VariationModelID);
        }

        public void Defect_Test_Results3(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Region, HObject ho_RefRegion, HTuple hv_Row, HTuple hv_Column, HTuple hv_Angle, HTuple hv_VariationModelID, HTuple hv_MinArea, HTuple hv_MaxArea, ref bool Test_OK_NG)
        {
            // It starts as null because it is passed by ref to AffineTransFormation.
            HObject ho_RegionsError, ho_RegionAffineTrans = null;
            HTuple hv_NumError;
            variation_defects(ho_Image, ho_Region, ho_RefRegion, hv_Row, hv_Column, hv_Angle, hv_VariationModelID, hv_MinArea, hv_MaxArea, out ho_RegionsError);
            HOperatorSet.CountObj(ho_RegionsError, out hv_NumError);
            // Any error region left after the area filter makes the result NG; none keeps it OK.
            Test_OK_NG = hv_NumError.I > 0;
            AffineTransFormation(hv_WindowHandle, ho_Image, ho_RefRegion, ho_Region, hv_Row, hv_Column, hv_Angle, ref ho_RegionAffineTrans);
            disp_defect_result(hv_WindowHandle, ho_RegionAffineTrans, ho_RegionsError, Test_OK_NG);
        }

        public void Create_Incomplete_Area(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Rectangle, ref HObject ho_ImageReduced, ref HTuple hv_VarModelID, ref HTuple hv_ShapeModelID1)
        {
            HObject ho_EdgeAmplitude;
            HTuple hv_Width, hv_Height;
            // The reduced image goes back to the caller and serves as both the shape template and
            // the reference of the direct variation model.
            HOperatorSet.ReduceDomain(ho_Image, ho_Rectangle, out ho_ImageReduced);
            // A start of -10 degrees with an extent of 20 gives -10 to +10 degrees;
            // Find_Defect_Label searches the same range.
            HOperatorSet.CreateShapeModel(ho_ImageReduced, "auto", (new HTuple(-10)).TupleRad(), (new HTuple(20)).TupleRad(), "auto", "auto", "use_polarity", "auto", "auto", out hv_ShapeModelID1);
            if (hv_VarModelID.Length > 0)
                HOperatorSet.ClearVariationModel(hv_VarModelID);
            HOperatorSet.GetImageSize(ho_Image, out hv_Width, out hv_Height);
            HOperatorSet.CreateVariationModel(hv_Width, hv_Height, "byte", "direct", out hv_VarModelID);
            HOperatorSet.SobelAmp(ho_ImageReduced, out ho_EdgeAmplitude, "sum_abs", 3);
            // A direct model needs no training, and the Sobel amplitude acts as the variation
            // image, so edges tolerate more: with thresholds 20 and 1, a pixel of grey 100 and
            // amplitude 30 passes between 70 and 130, while a flat one passes between 80 and 120.
            HOperatorSet.PrepareDirectVariationModel(ho_ImageReduced, ho_EdgeAmplitude, hv_VarModelID, 20, 1);
            ho_EdgeAmplitude.Dispose();
            disp_region(hv_WindowHandle, ho_Rectangle, "green");
        }

        public void Find_Defect_Label(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_SearchRegion, HObject ho_Rectangle, HTuple hv_ShapeModelID, HTuple hv_VarModelID, HTuple hv_MinArea, HTuple hv_MaxArea, ref List<string> Scores, ref bool Test_OK_NG)
        {
            HObject ho_ImageSearch, ho_RegionsError, ho_RegionAffineTrans = null;
            HTuple hv_Row, hv_Column, hv_Angle, hv_Score, hv_NumError;
            HOperatorSet.ReduceDomain(ho_Image, ho_SearchRegion, out ho_ImageSearch);
            // Looks for a single instance inside the search region only, scoring at least 0.5,
            // with least-squares subpixel refinement and greediness 0.9.
            HOperatorSet.FindShapeModel(ho_ImageSearch, hv_ShapeModelID, (new HTuple(-10)).TupleRad(), (new HTuple(20)).TupleRad(), 0.5, 1, 0.5, "least_squares", 0, 0.9, out hv_Row, out hv_Column, out hv_Angle, out hv_Score);
            ho_ImageSearch.Dispose();
            if (hv_Score.Length == 0)
            {
                // A character that is not found counts as a defect.
                Scores.Add("0");
                Test_OK_NG = true;
                // An empty error set lets the shared display outline the search region in red with
                // nothing filled.
                HOperatorSet.GenEmptyObj(out ho_RegionsError);
                disp_defect_result(hv_WindowHandle, ho_SearchRegion, ho_RegionsError, Test_OK_NG);
                return;
            }
            Scores.Add(hv_Score.ToString());
            // The rectangle serves as both domain and reference because the shape model's origin
            // is the centre of gravity of the rectangle-reduced template, when it is the same
            // rectangle; aligning the found pose onto that centre lays the character over its
            // reference.
            variation_defects(ho_Image, ho_Rectangle, ho_Rectangle, hv_Row, hv_Column, hv_Angle, hv_VarModelID, hv_MinArea, hv_MaxArea, out ho_RegionsError);
            HOperatorSet.CountObj(ho_RegionsError, out hv_NumError);
            Test_OK_NG = hv_NumError.I > 0;
            AffineTransFormation(hv_WindowHandle, ho_Image, ho_Rectangle, ho_Rectangle, hv_Row, hv_Column, hv_Angle, ref ho_RegionAffineTrans);
            disp_defect_result(hv_WindowHandle, ho_RegionAffineTrans, ho_RegionsError, Test_OK_NG);
        }

        // The image moved so that the found pose (Row, Column, Angle) lies at the reference region's centre, angle 0.
        void align_variation_image(HObject ho_Image, HObject ho_RefRegion, HTuple hv_Row, HTuple hv_Column, HTuple hv_Angle, out HObject ho_ImageTrans)
        {
            HTuple hv_Area, hv_RefRow, hv_RefColumn, hv_HomMat2D;
            HOperatorSet.AreaCenter(ho_RefRegion, out hv_Area, out hv_RefRow, out hv_RefColumn);
            // Example: a pose at row 65, column 90, angle 0 with the reference centre at (50, 50)
            // shifts the image by -15 rows and -40 columns.
            HOperatorSet.VectorAngleToRigid(hv_Row, hv_Column, hv_Angle, hv_RefRow, hv_RefColumn, 0, out hv_HomMat2D);
            // Empty corners fill with 0 and the size is kept, so the result still fits a model
            // created for the full image.
            HOperatorSet.AffineTransImage(ho_Image, out ho_ImageTrans, hv_HomMat2D, "constant", "false");
        }

        // The parts of the aligned region whose grey values lie outside the model's band and whose area lies
        // in [MinArea, MaxArea], moved back onto the image.
        void variation_defects(HObject ho_Image, HObject ho_Region, HObject ho_RefRegion, HTuple hv_Row, HTuple hv_Column, HTuple hv_Angle, HTuple hv_VariationModelID, HTuple hv_MinArea, HTuple hv_MaxArea, out HObject ho_RegionsError)
        {
            HObject ho_ImageTrans, ho_ImageReduced, ho_RegionDiff, ho_ConnectedRegions, ho_SelectedRegions;
            HTuple hv_Area, hv_RefRow, hv_RefColumn, hv_HomMat2D;
            align_variation_image(ho_Image, ho_RefRegion, hv_Row, hv_Column, hv_Angle, out ho_ImageTrans);
            HOperatorSet.ReduceDomain(ho_ImageTrans, ho_Region, out ho_ImageReduced);
            HOperatorSet.CompareVariationModel(ho_ImageReduced, out ho_RegionDiff, hv_VariationModelID);
            HOperatorSet.Connection(ho_RegionDiff, out ho_ConnectedRegions);
            HOperatorSet.SelectShape(ho_ConnectedRegions, out ho_SelectedRegions, "area", "and", hv_MinArea, hv_MaxArea);
            HOperatorSet.AreaCenter(ho_RefRegion, out hv_Area, out hv_RefRow, out hv_RefColumn);
            // This is the inverse of the alignment, from the reference centre back to the found
            // pose, so the error regions land on the original image.
            HOperatorSet.VectorAngleToRigid(hv_RefRow, hv_RefColumn, 0, hv_Row, hv_Column, hv_Angle, out hv_HomMat2D);
            HOperatorSet.AffineTransRegion(ho_SelectedRegions, out ho_RegionsError, hv_HomMat2D, "nearest_neighbor");
            ho_ImageTrans.Dispose();
            ho_ImageReduced.Dispose();
            ho_RegionDiff.Dispose();
            ho_ConnectedRegions.Dispose();
            ho_SelectedRegions.Dispose();
        }

        void disp_defect_result(HWindow hv_WindowHandle, HObject ho_Region, HObject ho_RegionsError, bool Test_OK_NG)
        {
            HTuple hv_Row1, hv_Column1, hv_Row2, hv_Column2;
            disp_region(hv_WindowHandle, ho_Region, Test_OK_NG ? "red" : "green");
            HOperatorSet.SetDraw(hv_WindowHandle, "fill");
            HOperatorSet.DispObj(ho_RegionsError, hv_WindowHandle);
            HOperatorSet.SmallestRectangle1(ho_Region, out hv_Row1, out hv_Column1, out hv_Row2, out hv_Column2);
            // The verdict sits at the top-left corner of the region's bounding box, in image
            // coordinates.
            disp_message(hv_WindowHandle, Test_OK_NG ? "NG" : "OK", "image", hv_Row1, hv_Column1, Test_OK_NG ? "red" : "green", "false");
        }
    }
}
