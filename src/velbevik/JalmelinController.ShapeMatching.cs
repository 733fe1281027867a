/*
 * Teaches and runs Halcon shape-model location tools, keeping every setting and result in a
 * Shape_Matching object whose per-tool list slots are indexed by Select_Location_Tool. Teaching
 * works in stages. A rectangle comes from a drawing object or from stored parameters. The image is
 * reduced to that rectangle and thresholded between the tool's gray limits. A shape model is built
 * from the resulting region. Finally the model ID, search rectangle and transformed region are
 * stored, and List_int_Set_OK is set to 1. Searching reads those slots back, writes row, column,
 * angle and score into shared Location_Out_* fields and per-tool arrays, and sets
 * Location_Test_Ok_NG_Array by comparing the score with the tool's set threshold. Some searches
 * first move the tool's rectangle by the pose a reference Shape_Matching found, so one tool
 * follows another's mark. The search methods catch and discard exceptions, so a failed step leaves
 * earlier writes in place and reports nothing.
 */
using System;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Runtime.CompilerServices;


// Halcon 연결 HalconDotNet
using HalconDotNet;

using ImageControClass;
using DataVariables1;
using ImageVariableClass;
using Global1;
using ACCESS;
using TcpIpPront1;

using DSELight;

namespace velbevik
{
    public partial class JalmelinController : ImageControCs
    {
        #region  위치찾기___ 

        /// <summary>
        /// Builds the search rectangle from the stored Rectangle1 parameters, passing the font size
        /// and message along. The resulting region goes into Location_Rectangle and then into the
        /// selected tool's slot. Any exception is caught and dropped, and the slot then keeps its
        /// previous region.
        /// </summary>
        public void Get_Location_Rectangle1_D(HWindow WindowHandle, Shape_Matching mDataVariables, int fontsize, string str_Message)
        {
            try
            {
                int Tool_Num = mDataVariables.Select_Location_Tool;

                //이부분적용 7/14  search rep center get rectangle1 파라미터 적용
                Rectangle1template_D(WindowHandle, mDataVariables.Rectangle1, fontsize, str_Message, ref mDataVariables.Location_Rectangle);
                // Both fields now refer to the same region object. The list entry is what
                // FindShapeModel and the Count searches read as this tool's search area.
                mDataVariables.P_str_List_Location_Rectangle[Tool_Num] = mDataVariables.Location_Rectangle;
            }
            catch (Exception)
            {

            }
        }






        /// <summary>
        /// Runs the whole teaching sequence in one call for a rotated template rectangle: region,
        /// reduced image, gray threshold, shape model, trial search and transformed region, and
        /// then marks the tool as taught. SelectToo goes only to Rectangle2template_D; every list
        /// slot written here is chosen by Select_Location_Tool instead.
        /// </summary>
        public void Get_Location_Rectangle2_D(HObject mMani_Image, HWindow WindowHandle, Shape_Matching mDataVariables, int SelectToo, int fontsize, string str_Message)
        {
            try
            {

                int Tool_Num = mDataVariables.Select_Location_Tool;

                //이부분적용 7/14  search rep center get rectangle1 파라미터 적용
                Rectangle2template_D(WindowHandle, mDataVariables.Rectangle1, SelectToo, fontsize, str_Message, ref mDataVariables.Location_Template_Rectangle);

                // Location_ho_ImageReduced is read by both the threshold and the trial search
                // below, so this reduction has to come first.
                ReduceDomainAreaCenter2(mMani_Image, WindowHandle, mDataVariables.Location_Template_Rectangle, ref mDataVariables.Location_ho_ImageReduced);

                // The gray limits come from this tool's own Min and Max slots, so each tool can
                // separate a different brightness range inside its rectangle.
                ThresholdRegion(mDataVariables.Location_ho_ImageReduced, ref mDataVariables.Location_Union_Region_Thresold, mDataVariables.P_str_List_Location_Set_Gray_level_Min[Tool_Num], mDataVariables.P_str_List_Location_Set_Gray_level_Max[Tool_Num]);


                // The model is built from the thresholded region, with the tool's start angle and
                // angle extent setting the rotation range. Its handle is written into
                // Location_hv_ModelID.
                M_Jalmelin[0].CreateShapeModeXLD(WindowHandle, mDataVariables.Location_Union_Region_Thresold, mDataVariables.P_str_List_Location_Angle_Start[Tool_Num], mDataVariables.P_str_List_Location_Angle_Extent[Tool_Num], ref mDataVariables.Location_hv_ModelID);


                // The trial search runs on the reduced image and fills the shared Location_Out_*
                // pose and score fields. The model ID is passed by ref, so the callee may replace
                // it.
                FindShapeModelOut_xx(WindowHandle, mMani_Image, mDataVariables.Location_ho_ImageReduced, mDataVariables.P_str_List_Location_Angle_Start[Tool_Num], mDataVariables.P_str_List_Location_Angle_Extent[Tool_Num], ref mDataVariables.Location_hv_ModelID, ref mDataVariables.Location_Out_hv_Row, ref mDataVariables.Location_Out_hv_Column, ref mDataVariables.Location_Out_hv_Angle, ref mDataVariables.Location_Out_Test_Scores);


                // Storing the handle in the tool's slot is what lets FindShapeModel and the other
                // search methods find this model later.
                mDataVariables.P_str_List_Location_ModelID[Tool_Num] = mDataVariables.Location_hv_ModelID;

                HObject Location_Region3;
               HOperatorSet.GenEmptyObj(out Location_Region3);
                Location_Region3.Dispose();

                // The thresholded region is transformed through M_Jalmelin[0], and the result
                // becomes the tool's Affine_Rectangle. The affine searches read slot 0 of the
                // reference tool's list.
                M_Jalmelin[0].Shape_Trans_Region_Affine(WindowHandle, mDataVariables.Location_Union_Region_Thresold, ref Location_Region3);

                mDataVariables.P_str_List_Affine_Rectangle[Tool_Num] = Location_Region3;

                // This line is reached only when every step above completed without an exception,
                // so a value of 1 means a model ID was stored.
                mDataVariables.List_int_Set_OK[mDataVariables.Select_Location_Tool] = 1;
            }
            catch (Exception)
            {

            }
        }



        // ###사각형 두개를 그리고 해당 위치의 결함을 모델로 지정해준다
        public void Get_Location_ROI_Template_rectangle1(HObject mMani_Image, HWindow WindowHandle, Shape_Matching mDataVariables)
        {

            // Reads the rectangle2 drawing object for the selected tool, turns it into a region in
            // Location_Template_Rectangle and saves that region per tool. There is no try block,
            // so a failure reaches the caller and the drawing object is then not cleared.
            int Tool_Num = mDataVariables.Select_Location_Tool;


            Get_drawing_object_rectangle2_user1(mDataVariables.Location_Template_DrawID, Tool_Num, ref mDataVariables.Location_Rec2_Template_num1);


            Rectangle2template(WindowHandle, mDataVariables.Location_Rec2_Template_num1,Tool_Num, ref mDataVariables.Location_Template_Rectangle);

            mDataVariables.List_Location_Template_Region[Tool_Num] = mDataVariables.Location_Template_Rectangle;

            // Clearing comes after the parameters were read, so the region above reflects the
            // user's last drawing. The drawing ID is passed by ref so it can be reset.
            Clear_drawing_object_user1(ref mDataVariables.Location_Template_DrawID);
           
        }



        // ###사각형 두개를 그리고 해당 위치의 결함을 모델로 지정해준다
        public void Get_Location_Template_rectangle1(HObject mMani_Image, HWindow WindowHandle, Shape_Matching mDataVariables)
        {

            // Works from the template rectangle already stored in Location_Template_Rectangle, for
            // example by Crate_Mote_Roi_Region. It reads nothing from the drawing object and only
            // clears it.
            int Tool_Num = mDataVariables.Select_Location_Tool;

            Clear_drawing_object_user1(ref mDataVariables.Location_Template_DrawID);

            // The reduced image keeps only the pixels inside the template rectangle, so the
            // threshold below cannot pick up anything outside it.
            ReduceDomainAreaCenter2(mMani_Image, WindowHandle, mDataVariables.Location_Template_Rectangle, ref mDataVariables.Location_ho_ImageReduced);

            // Leaves the region in Location_Union_Region_Thresold, which the brush edit and
            // Crete_Shape_Mode use next.
            ThresholdRegion(mDataVariables.Location_ho_ImageReduced, ref mDataVariables.Location_Union_Region_Thresold, mDataVariables.P_str_List_Location_Set_Gray_level_Min[Tool_Num], mDataVariables.P_str_List_Location_Set_Gray_level_Max[Tool_Num]);
        }


        // ###영역 생성공업용
        public void Create_Region_Location(HObject mMani_Image, HWindow WindowHandle, Shape_Matching mDataVariables, string StrMessage)
        {
            // Writes StrMessage and the string-table texts to WindowHandle with the fixed
            // arguments 12 and 32.
            disp_message(WindowHandle, StrMessage, StringLookup.StringTable.GetString(770), 12, 32, StringLookup.StringTable.GetString(756), StringLookup.StringTable.GetString(786));

            // The drawing routine receives the whole data object, so it can store the drawing ID
            // there for later reads.
            drawing_Rec1_Region(mMani_Image, WindowHandle, mDataVariables);



        }

       
        // ###영역 생성 끝공업용
        public void Crate_Mote_Region_END(HObject mMani_Image, HWindow WindowHandle, Shape_Matching mDataVariables, string StrMessage)
        {
            // Only WindowHandle and mDataVariables are used here; mMani_Image and StrMessage are
            // ignored.
            Get_Location_Area_rectangle1(WindowHandle, mDataVariables);
        }



        // ###영역 만들기 
        public void Crate_Mote_Region(HObject mMani_Image, HWindow WindowHandle, Shape_Matching mDataVariables, string StrMessage)
        {
            disp_message(WindowHandle, StrMessage, StringLookup.StringTable.GetString(770), 12, 32, StringLookup.StringTable.GetString(756), StringLookup.StringTable.GetString(786));

            // The template drawing goes to the window held in
            // M_Jalmelin[0].m_Data.m_Set_WindowHandle and not to the WindowHandle argument. The
            // argument receives only the message above.
            drawing_Rec2_Template(mMani_Image, M_Jalmelin[0].m_Data.m_Set_WindowHandle, mDataVariables);


        }


       
         // ## Roi사각형으로 영역지정
        public void Crate_Mote_Roi_Region(HObject mMani_Image, HWindow WindowHandle, Shape_Matching mDataVariables, string StrMessage)
        {
            // Forwards to Get_Location_ROI_Template_rectangle1; StrMessage is not used.
            Get_Location_ROI_Template_rectangle1(mMani_Image,  WindowHandle, mDataVariables);
        }


        // ##범위 지정하기
        public void Create_Region_Template(HObject mMani_Image, HWindow WindowHandle, Shape_Matching mDataVariables)
        {
            // Resetting the flag to 0 first means a tool whose region is being redone counts as
            // untaught until a model is built again and the flag returns to 1.
            mDataVariables.List_int_Set_OK[mDataVariables.Select_Location_Tool] = 0;

            // Rebuilds the reduced image and the threshold region from the stored template
            // rectangle with the tool's current gray limits.
            Get_Location_Template_rectangle1(mMani_Image, WindowHandle, mDataVariables);

            M_Jalmelin[0].DispImage(WindowHandle, mDataVariables.Location_ho_ImageReduced);

            // The region is drawn after the image, so it appears on top of the reduced image and
            // shows which pixels the model will use.
            M_Jalmelin[0].disPplay(WindowHandle, mDataVariables.Location_Union_Region_Thresold);

        }

       

        /// <summary>
        /// Redraws the reduced image and the current region; mMani_Image is not used.
        /// </summary>
        public void Refresh_Erase(HObject mMani_Image, HWindow WindowHandle, Shape_Matching mDataVariables)
        {
            M_Jalmelin[0].DispImage(WindowHandle, mDataVariables.Location_ho_ImageReduced);
            M_Jalmelin[0].disPplay(WindowHandle, mDataVariables.Location_Union_Region_Thresold);
        }


        /// <summary>
        /// Applies a brush edit of Brush_Size to the threshold region. The region is passed both as
        /// input and as the ref output, so the edit replaces it. Fill_Margin_Mode is passed through
        /// unchanged. Any exception is dropped, and the region keeps whatever state the callee
        /// left.
        /// </summary>
        public void Edit_Region_run2(HObject mMani_Image, HWindow WindowHandle, Shape_Matching mDataVariables,bool Fill_Margin_Mode)
        {
            try
            {

                M_Jalmelin[0].Region_Erase_Add(mMani_Image, WindowHandle, mDataVariables.Location_Union_Region_Thresold, StringLookup.StringTable.GetString(798), mDataVariables.Brush_Size,Fill_Margin_Mode, ref mDataVariables.Location_Union_Region_Thresold);

                M_Jalmelin[0].disPplay(WindowHandle, mDataVariables.Location_ho_ImageReduced);
                // Redrawing the region after the image keeps the edited outline visible on top.
                M_Jalmelin[0].disPplay(WindowHandle, mDataVariables.Location_Union_Region_Thresold);
            }
            catch (Exception)
            {

            }
        }




        // ##윤곽선 모델 생성공업용
        public void Crete_Shape_Mode(HObject mMani_Image, HWindow WindowHandle, Shape_Matching mDataVariables)
        {


            // Builds the model from the current threshold region, including any brush edits, runs
            // a trial search and stores the model ID and transformed region for the tool. There is
            // no try block, so on failure the exception reaches the caller and List_int_Set_OK is
            // not set to 1.
            int Tool_Num = mDataVariables.Select_Location_Tool;

            M_Jalmelin[0].CreateShapeModeXLD(WindowHandle, mDataVariables.Location_Union_Region_Thresold, mDataVariables.P_str_List_Location_Angle_Start[Tool_Num], mDataVariables.P_str_List_Location_Angle_Extent[Tool_Num], ref mDataVariables.Location_hv_ModelID);


            // This trial search overwrites the shared Location_Out_* fields, so they show this
            // tool's result until the next search runs.
            FindShapeModelOut_xx(WindowHandle, mMani_Image, mDataVariables.Location_ho_ImageReduced, mDataVariables.P_str_List_Location_Angle_Start[Tool_Num], mDataVariables.P_str_List_Location_Angle_Extent[Tool_Num], ref mDataVariables.Location_hv_ModelID, ref mDataVariables.Location_Out_hv_Row, ref mDataVariables.Location_Out_hv_Column, ref mDataVariables.Location_Out_hv_Angle, ref mDataVariables.Location_Out_Test_Scores);
            

            mDataVariables.P_str_List_Location_ModelID[Tool_Num] = mDataVariables.Location_hv_ModelID;

            HObject Location_Region3;
            HOperatorSet.GenEmptyObj(out Location_Region3);
            Location_Region3.Dispose();

            // Stores the transformed region for the tool; reference searches later read it from
            // slot 0.
            M_Jalmelin[0].Shape_Trans_Region_Affine(WindowHandle, mDataVariables.Location_Union_Region_Thresold, ref Location_Region3);

            mDataVariables.P_str_List_Affine_Rectangle[Tool_Num] = Location_Region3;
            mDataVariables.List_int_Set_OK[mDataVariables.Select_Location_Tool] = 1;
        }


        public void Crete_Shape_Mode3(HObject mMani_Image, HWindow WindowHandle, Label_Defect mDataVariables_Defect ,Shape_Matching mDataVariables)
        {

            // Teaches a tool directly from a detected defect. The defect rectangle becomes the
            // tool's search rectangle, affine rectangle and template region, and the model is
            // built from the image inside it, with no thresholding or trial search. If the model
            // build throws, the exception propagates and the flag stays at 0.
            int Tool_Num = mDataVariables.Select_Location_Tool;

            mDataVariables.List_int_Set_OK[Tool_Num] = 0;

            // All three slots receive the same region reference, so search, affine and template
            // steps for this tool all use the defect's rectangle.
            mDataVariables.P_str_List_Location_Rectangle[Tool_Num] = mDataVariables_Defect.Defect_Rectangle;
            mDataVariables.P_str_List_Affine_Rectangle[Tool_Num] = mDataVariables_Defect.Defect_Rectangle;
            mDataVariables.List_Location_Template_Region[Tool_Num] = mDataVariables_Defect.Defect_Rectangle;

            //결함을 모델로 지정해준다.
            M_Jalmelin[0].CreateShapeMode3H(WindowHandle, mMani_Image, mDataVariables.P_str_List_Location_Rectangle[Tool_Num], mDataVariables.P_str_List_Location_Angle_Start[Tool_Num], mDataVariables.P_str_List_Location_Angle_Extent[Tool_Num], ref mDataVariables.Location_hv_ModelID);

            mDataVariables.P_str_List_Location_ModelID[Tool_Num] = mDataVariables.Location_hv_ModelID;

            // The flag is set only after the model ID is stored, so a tool marked 1 always has a
            // model here.
            mDataVariables.List_int_Set_OK[Tool_Num] = 1;

            

        }
        #endregion

        #region Find_Mark

        /// <summary>
        /// Searches the tool's stored model inside its stored rectangle and records pose and score.
        /// The tool must already have a model ID and rectangle in its slots from one of the
        /// teaching methods.
        /// </summary>
        public void FindShapeModel(HObject mMani_Image, HWindow WindowHandle, Shape_Matching mDataVariables)
        {
            try
            {
                int i_Loc_Algo_Count_Index = mDataVariables.Select_Location_Tool;

                // The flag starts as true and becomes false only when a score reaches the
                // threshold, so a search that finds nothing, or that throws, leaves true. The
                // zeroed Location_Out_* fields mean a search that throws before writing leaves
                // zeros instead of another tool's values.
                mDataVariables.Location_Test_Ok_NG_Array[i_Loc_Algo_Count_Index] = true;
                mDataVariables.Location_Out_hv_Row = 0;
                mDataVariables.Location_Out_hv_Column = 0;
                mDataVariables.Location_Out_Test_Scores = 0;

                M_Jalmelin[0].FindShapeModelOut(WindowHandle, mMani_Image, mDataVariables.P_str_List_Location_Rectangle[i_Loc_Algo_Count_Index], mDataVariables.P_str_List_Location_Angle_Start[i_Loc_Algo_Count_Index], mDataVariables.P_str_List_Location_Angle_Extent[i_Loc_Algo_Count_Index], mDataVariables.P_str_List_Location_ModelID[i_Loc_Algo_Count_Index], ref mDataVariables.Location_Out_hv_Row, ref mDataVariables.Location_Out_hv_Column, ref mDataVariables.Location_Out_hv_Angle, ref mDataVariables.Location_Out_Test_Scores);

                // Row and column are copied into the per-tool arrays, so each index keeps its own
                // result even though Location_Out_* is shared. The angle is not copied and is
                // overwritten by the next search.
                mDataVariables.Location_Array_Out_hv_Row[i_Loc_Algo_Count_Index] = mDataVariables.Location_Out_hv_Row;
                mDataVariables.Location_Array_Out_hv_Column[i_Loc_Algo_Count_Index] = mDataVariables.Location_Out_hv_Column;
                mDataVariables.P_str_List_Location_Out_Test_Scores[i_Loc_Algo_Count_Index] = mDataVariables.Location_Out_Test_Scores;

                // The condition !(score < threshold) works as score >= threshold. With a threshold
                // of 0.7, a score of 0.82 or exactly 0.7 sets false, while 0.5 leaves true.
                if (!(mDataVariables.Location_Out_Test_Scores < mDataVariables.P_str_List_Location_Set_Test_Scores[i_Loc_Algo_Count_Index]))
                {
                    mDataVariables.Location_Test_Ok_NG_Array[i_Loc_Algo_Count_Index] = false;
                }

            }
            catch (Exception)
            {

            }
        }


        // ###윤곽선 찾는 거 새로운 틀에서 적용.
        public void FindShapeModelAffine(HObject mMani_Image, HWindow WindowHandle, Shape_Matching mShape_Matching, Shape_Matching mDataVariables)
        {
            try
            {

                // Moves this tool's search rectangle by the pose found in mShape_Matching and
                // searches inside the moved rectangle. mShape_Matching's
                // P_str_List_Affine_Rectangle[0] and its Location_Out_hv_Row, Column and Angle
                // must already hold the reference's taught region and the pose found on this
                // image, so the reference search has to run first.
                int i_Loc_Algo_Count_Index = mDataVariables.Select_Location_Tool;

                mDataVariables.Location_Test_Ok_NG_Array[i_Loc_Algo_Count_Index] = true;
                mDataVariables.Location_Out_hv_Row = 0;
                mDataVariables.Location_Out_hv_Column = 0;
                mDataVariables.Location_Out_Test_Scores = 0;


                //어핀트랜스폼 하기... 
                AffineTransFormation(WindowHandle, mMani_Image, mShape_Matching.P_str_List_Affine_Rectangle[0], mDataVariables.P_str_List_Location_Rectangle[i_Loc_Algo_Count_Index], mShape_Matching.Location_Out_hv_Row, mShape_Matching.Location_Out_hv_Column, mShape_Matching.Location_Out_hv_Angle, ref mShape_Matching.OutRectangle_AffineTrans);

                // The moved rectangle is stored in mShape_Matching.OutRectangle_AffineTrans, so
                // that field holds the rectangle of whichever tool ran last. The search itself
                // uses FindShapeModelOut_3.
                M_Jalmelin[0].FindShapeModelOut_3(WindowHandle, mMani_Image, mShape_Matching.OutRectangle_AffineTrans, mDataVariables.P_str_List_Location_Angle_Start[i_Loc_Algo_Count_Index], mDataVariables.P_str_List_Location_Angle_Extent[i_Loc_Algo_Count_Index], mDataVariables.P_str_List_Location_ModelID[i_Loc_Algo_Count_Index], ref mDataVariables.Location_Out_hv_Row, ref mDataVariables.Location_Out_hv_Column, ref mDataVariables.Location_Out_hv_Angle, ref mDataVariables.Location_Out_Test_Scores);

                mDataVariables.Location_Array_Out_hv_Row[i_Loc_Algo_Count_Index] = mDataVariables.Location_Out_hv_Row;
                mDataVariables.Location_Array_Out_hv_Column[i_Loc_Algo_Count_Index] = mDataVariables.Location_Out_hv_Column;
                mDataVariables.P_str_List_Location_Out_Test_Scores[i_Loc_Algo_Count_Index] = mDataVariables.Location_Out_Test_Scores;

                // Uses the same threshold rule as FindShapeModel: a score at or above the tool's
                // set score switches the flag to false.
                if (!(mDataVariables.Location_Out_Test_Scores < mDataVariables.P_str_List_Location_Set_Test_Scores[i_Loc_Algo_Count_Index]))
                {
                    mDataVariables.Location_Test_Ok_NG_Array[i_Loc_Algo_Count_Index] = false;
                }

            }
            catch (Exception)
            {

            }
        }


        // ### NUM윤곽선 찾는 거 새로운 틀에서 적용.
        public void FindShapeModel_num1(HObject mMani_Image, HWindow WindowHandle, Shape_Matching mDataVariables)
        {
            try
            {
                // Follows the same flow as FindShapeModel, but the search runs through this
                // class's FindShapeModelOut_Count_num1 instead of M_Jalmelin[0].FindShapeModelOut.
                int i_Loc_Algo_Count_Index = mDataVariables.Select_Location_Tool;

                mDataVariables.Location_Test_Ok_NG_Array[i_Loc_Algo_Count_Index] = true;
                mDataVariables.Location_Out_hv_Row = 0;
                mDataVariables.Location_Out_hv_Column = 0;
                mDataVariables.Location_Out_Test_Scores = 0;

                FindShapeModelOut_Count_num1(WindowHandle, mMani_Image, mDataVariables.P_str_List_Location_Rectangle[i_Loc_Algo_Count_Index], mDataVariables.P_str_List_Location_Angle_Start[i_Loc_Algo_Count_Index], mDataVariables.P_str_List_Location_Angle_Extent[i_Loc_Algo_Count_Index], mDataVariables.P_str_List_Location_ModelID[i_Loc_Algo_Count_Index], ref mDataVariables.Location_Out_hv_Row, ref mDataVariables.Location_Out_hv_Column, ref mDataVariables.Location_Out_hv_Angle, ref mDataVariables.Location_Out_Test_Scores);


                mDataVariables.Location_Array_Out_hv_Row[i_Loc_Algo_Count_Index] = mDataVariables.Location_Out_hv_Row;
                mDataVariables.Location_Array_Out_hv_Column[i_Loc_Algo_Count_Index] = mDataVariables.Location_Out_hv_Column;
                mDataVariables.P_str_List_Location_Out_Test_Scores[i_Loc_Algo_Count_Index] = mDataVariables.Location_Out_Test_Scores;

                if (!(mDataVariables.Location_Out_Test_Scores < mDataVariables.P_str_List_Location_Set_Test_Scores[i_Loc_Algo_Count_Index]))
                {
                    mDataVariables.Location_Test_Ok_NG_Array[i_Loc_Algo_Count_Index] = false;
                }

            }
            catch (Exception)
            {

            }
        }


        // ###윤곽선 찾는 거 전체 카운트 찾는 거 적용.
        public void FindShapeModel_Count(HObject mMani_Image, HWindow WindowHandle, Shape_Matching mDataVariables)
        {
            try
            {
                // Finds every instance of the model in the tool's rectangle, with one score per
                // instance in HTuple_Location_Out_Test_Scores, and decides the result from all of
                // them. The first passing instance also becomes the reference mark stored in
                // Out_Mark1_*.
                int i_Loc_Algo_Count_Index = mDataVariables.Select_Location_Tool;

                mDataVariables.Location_Test_Ok_NG_Array[i_Loc_Algo_Count_Index] = true;
                mDataVariables.Location_Out_hv_Row = 0;
                mDataVariables.Location_Out_hv_Column = 0;
                mDataVariables.Location_Out_Test_Scores = 0;
                // The score tuple is cleared and OK_NG marks no scores, so that a failed search
                // does not leave the previous image's results behind.
                mDataVariables.HTuple_Location_Out_Test_Scores = new HTuple();
                mDataVariables.OK_NG = true;


                M_Jalmelin[0].FindShapeModelOut_Count(WindowHandle, mMani_Image, mDataVariables.P_str_List_Location_Rectangle[i_Loc_Algo_Count_Index], mDataVariables.P_str_List_Location_Angle_Start[i_Loc_Algo_Count_Index], mDataVariables.P_str_List_Location_Angle_Extent[i_Loc_Algo_Count_Index], mDataVariables.P_str_List_Location_ModelID[i_Loc_Algo_Count_Index], ref mDataVariables.Location_Out_hv_Row, ref mDataVariables.Location_Out_hv_Column, ref mDataVariables.Location_Out_hv_Angle, ref mDataVariables.HTuple_Location_Out_Test_Scores);


                // Row and column here are tuples with one entry per instance, and they are stored
                // whole in the per-tool arrays.
                mDataVariables.Location_Array_Out_hv_Row[i_Loc_Algo_Count_Index] = mDataVariables.Location_Out_hv_Row;
                mDataVariables.Location_Array_Out_hv_Column[i_Loc_Algo_Count_Index] = mDataVariables.Location_Out_hv_Column;


                HTuple hv_index = new HTuple();
                bool reOK = true;
                bool OutMark1 = false;
                // The loop runs over indices 0 to length-1. With an empty tuple the bound is -1,
                // so the body never runs. Each pass overwrites the tool's score slot, so the slot
                // ends with the last instance's score; for example, scores [0.4, 0.9, 0.95] leave
                // 0.95.
                for (hv_index = 0; (int)hv_index <= (int)(new HTuple(mDataVariables.HTuple_Location_Out_Test_Scores.TupleLength()) - 1); hv_index = (HTuple)hv_index + 1)
                {
                    mDataVariables.P_str_List_Location_Out_Test_Scores[i_Loc_Algo_Count_Index] = (double)mDataVariables.HTuple_Location_Out_Test_Scores.TupleSelect(hv_index);
                    // With a threshold of 0.8 and scores [0.4, 0.9, 0.95], index 1 is the first to
                    // pass. reOK becomes false and Out_Mark1 takes index 1's pose. Index 2 also
                    // passes, but OutMark1 is already true, so the mark is not overwritten.
                    if (mDataVariables.P_str_List_Location_Out_Test_Scores[i_Loc_Algo_Count_Index] >= mDataVariables.P_str_List_Location_Set_Test_Scores[i_Loc_Algo_Count_Index])
                    {
                        reOK = false;

                        //이부분은 검사하기 위한 기준 부분이다.
                        if (!OutMark1)
                        {
                            mDataVariables.Out_Mark1_X = (double)mDataVariables.Location_Out_hv_Row.TupleSelect(hv_index);
                            mDataVariables.Out_Mark1_Y = (double)mDataVariables.Location_Out_hv_Column.TupleSelect(hv_index);
                            // X holds the row and Y the column, and the angle is converted from
                            // radians to degrees before it is stored.
                            mDataVariables.Out_Mark1_Arage = (double)mDataVariables.Location_Out_hv_Angle.TupleSelect(hv_index).TupleDeg();
                            OutMark1 = true;
                        }
                    }
                }
                if (!reOK)
                {
                    mDataVariables.Location_Test_Ok_NG_Array[i_Loc_Algo_Count_Index] = false;
                }
                // TupleLess(1) gives 1 only for an empty tuple, so OK_NG reflects the instance
                // count, while the array reflects whether any score passed. For example, three
                // scores all below the threshold give OK_NG false and leave the array true.
                mDataVariables.OK_NG = false;
                if ((int)(new HTuple(new HTuple(mDataVariables.HTuple_Location_Out_Test_Scores.TupleLength()).TupleLess(
                    1))) != 0)
                {
                    mDataVariables.OK_NG = true;
                }

            }
            catch (Exception)
            {

            }
        }


        public void FindShapeModel_Count2(HObject mMani_Image, HWindow WindowHandle, Shape_Matching mDataVariables)
        {
            try
            {
                // Works like FindShapeModel_Count but does not record the first passing instance
                // in Out_Mark1_*. It only updates the per-tool score, the flag and OK_NG.
                int i_Loc_Algo_Count_Index = mDataVariables.Select_Location_Tool;

                mDataVariables.Location_Test_Ok_NG_Array[i_Loc_Algo_Count_Index] = true;
                mDataVariables.Location_Out_hv_Row = 0;
                mDataVariables.Location_Out_hv_Column = 0;
                mDataVariables.Location_Out_Test_Scores = 0;


                // As in FindShapeModel_Count, the score tuple is cleared and OK_NG marks no
                // scores, so that a failed search does not leave the previous image's results.
                mDataVariables.HTuple_Location_Out_Test_Scores = new HTuple();
                mDataVariables.OK_NG = true;
                M_Jalmelin[0].FindShapeModelOut_Count(WindowHandle, mMani_Image, mDataVariables.P_str_List_Location_Rectangle[i_Loc_Algo_Count_Index], mDataVariables.P_str_List_Location_Angle_Start[i_Loc_Algo_Count_Index], mDataVariables.P_str_List_Location_Angle_Extent[i_Loc_Algo_Count_Index], mDataVariables.P_str_List_Location_ModelID[i_Loc_Algo_Count_Index], ref mDataVariables.Location_Out_hv_Row, ref mDataVariables.Location_Out_hv_Column, ref mDataVariables.Location_Out_hv_Angle, ref mDataVariables.HTuple_Location_Out_Test_Scores);


                mDataVariables.Location_Array_Out_hv_Row[i_Loc_Algo_Count_Index] = mDataVariables.Location_Out_hv_Row;
                mDataVariables.Location_Array_Out_hv_Column[i_Loc_Algo_Count_Index] = mDataVariables.Location_Out_hv_Column;

                HTuple hv_index = new HTuple();
                bool reOK = true;
                // As in FindShapeModel_Count, an empty score tuple skips the loop, and the score
                // slot ends with the last instance's value.
                for (hv_index = 0; (int)hv_index <= (int)(new HTuple(mDataVariables.HTuple_Location_Out_Test_Scores.TupleLength()) - 1); hv_index = (HTuple)hv_index + 1)
                {
                    mDataVariables.P_str_List_Location_Out_Test_Scores[i_Loc_Algo_Count_Index] = (double)mDataVariables.HTuple_Location_Out_Test_Scores.TupleSelect(hv_index);
                    if (mDataVariables.P_str_List_Location_Out_Test_Scores[i_Loc_Algo_Count_Index] >= mDataVariables.P_str_List_Location_Set_Test_Scores[i_Loc_Algo_Count_Index])
                    {
                        reOK = false;
                    }
                }
                if (!reOK)
                {
                    mDataVariables.Location_Test_Ok_NG_Array[i_Loc_Algo_Count_Index] = false;
                }
                mDataVariables.OK_NG = false;
                if ((int)(new HTuple(new HTuple(mDataVariables.HTuple_Location_Out_Test_Scores.TupleLength()).TupleLess(
                    1))) != 0)
                {
                    mDataVariables.OK_NG = true;
                }

            }
            catch (Exception)
            {

            }
        }

        //###Location잡에서
        public void FindShapeModel_Locat(HObject mMani_Image, HWindow WindowHandle, Shape_Matching mDataVariables_2, Shape_Matching mShape_Matching)
        {
            // Tool_Num and i_Loc_Algo_Count_Index hold the same selected tool index.
            int Tool_Num = mDataVariables_2.Select_Location_Tool;

            // For each instance that the reference mShape_Matching found with a passing score,
            // moves this tool's rectangle to that instance's pose and searches this tool's model
            // there. The method relies on the reference's score and pose tuples from an earlier
            // Count search on the same image.
            try
            {
                HTuple hv_index = new HTuple();

                int i_Loc_Algo_Count_Index = mDataVariables_2.Select_Location_Tool;

                mDataVariables_2.Location_Test_Ok_NG_Array[i_Loc_Algo_Count_Index] = true;
                mDataVariables_2.Location_Out_hv_Row = 0;
                mDataVariables_2.Location_Out_hv_Column = 0;
                mDataVariables_2.Location_Out_Test_Scores = 0;

                bool reOK = true;
                bool OutMark1 = false;

                // If the reference found no instances, the body never runs and this tool stays
                // true with zeroed outputs.
                for (hv_index = 0; (int)hv_index <= (int)(new HTuple(mShape_Matching.HTuple_Location_Out_Test_Scores.TupleLength()) - 1); hv_index = (HTuple)hv_index + 1)
                {
                    // Both the score slot written and the threshold compared use this tool's index
                    // applied to mShape_Matching's lists, not the reference's own index.
                    mShape_Matching.P_str_List_Location_Out_Test_Scores[i_Loc_Algo_Count_Index] = (double)mShape_Matching.HTuple_Location_Out_Test_Scores.TupleSelect(hv_index);

                    if (mShape_Matching.P_str_List_Location_Out_Test_Scores[i_Loc_Algo_Count_Index] >= mShape_Matching.P_str_List_Location_Set_Test_Scores[i_Loc_Algo_Count_Index])
                    {
                        //어핀트랜스폼 하기...
                        AffineTransFormation(WindowHandle, mMani_Image, mShape_Matching.P_str_List_Affine_Rectangle[0], mDataVariables_2.P_str_List_Location_Rectangle[Tool_Num], mShape_Matching.Location_Out_hv_Row.TupleSelect(hv_index), mShape_Matching.Location_Out_hv_Column.TupleSelect(hv_index), mShape_Matching.Location_Out_hv_Angle.TupleSelect(hv_index), ref mShape_Matching.OutRectangle_AffineTrans);

                        // Each pass overwrites mDataVariables_2's Location_Out_* fields and
                        // per-tool arrays, so after the loop they hold the search made at the last
                        // passing reference instance.
                        FindShapeModelOut_Count_num1(WindowHandle, mMani_Image, mShape_Matching.OutRectangle_AffineTrans, mDataVariables_2.P_str_List_Location_Angle_Start[i_Loc_Algo_Count_Index], mDataVariables_2.P_str_List_Location_Angle_Extent[i_Loc_Algo_Count_Index], mDataVariables_2.P_str_List_Location_ModelID[i_Loc_Algo_Count_Index], ref mDataVariables_2.Location_Out_hv_Row, ref mDataVariables_2.Location_Out_hv_Column, ref mDataVariables_2.Location_Out_hv_Angle, ref mDataVariables_2.Location_Out_Test_Scores);

                        mDataVariables_2.Location_Array_Out_hv_Row[i_Loc_Algo_Count_Index] = mDataVariables_2.Location_Out_hv_Row;
                        mDataVariables_2.Location_Array_Out_hv_Column[i_Loc_Algo_Count_Index] = mDataVariables_2.Location_Out_hv_Column;
                        mDataVariables_2.P_str_List_Location_Out_Test_Scores[i_Loc_Algo_Count_Index] = mDataVariables_2.Location_Out_Test_Scores;

                        // Example: reference instances 0 and 2 pass. If the search at instance 0
                        // scores below this tool's threshold and the search at instance 2 scores
                        // above it, Out_Mark1_* takes instance 2's result and the tool ends false.
                        if ((double)(mDataVariables_2.Location_Out_Test_Scores) >= mDataVariables_2.P_str_List_Location_Set_Test_Scores[i_Loc_Algo_Count_Index])
                        {
                            reOK = false;

                            //이부분은 검사하기 위한 기준 부분이다.
                            if (!OutMark1)
                            {
                                mDataVariables_2.Out_Mark1_X = (double)(mDataVariables_2.Location_Out_hv_Row);
                                mDataVariables_2.Out_Mark1_Y = (double)(mDataVariables_2.Location_Out_hv_Column);
                                // Row goes into X and column into Y, and the angle is converted
                                // from radians to degrees, as in FindShapeModel_Count.
                                mDataVariables_2.Out_Mark1_Arage = (double)(mDataVariables_2.Location_Out_hv_Angle.TupleDeg());
                                OutMark1 = true;
                            }
                        }
                        // Once reOK is false it stays false, so the flag is set on the first
                        // passing search and rewritten with the same value on later passes.
                        if (!reOK)
                        {
                            mDataVariables_2.Location_Test_Ok_NG_Array[i_Loc_Algo_Count_Index] = false;
                        }

                    }
                }

  

            }
            catch (Exception)
            {

            }
        }

        //###어파인트랜스폼 상태로 찾는 방법..
        public void FindShapeModel_AffineTrans(HObject mMani_Image, HWindow WindowHandle, Shape_Matching mDataVariables, Shape_Matching mFind_benchmark)
        {
            try
            {

                // Works like FindShapeModelAffine but searches with
                // M_Jalmelin[0].FindShapeModelOut. mFind_benchmark supplies the reference region
                // at slot 0 and the pose, and it receives the moved rectangle.
                int i_Loc_Algo_Count_Index = mDataVariables.Select_Location_Tool;

                mDataVariables.Location_Test_Ok_NG_Array[i_Loc_Algo_Count_Index] = true;
                mDataVariables.Location_Out_hv_Row = 0;
                mDataVariables.Location_Out_hv_Column = 0;
                mDataVariables.Location_Out_Test_Scores = 0;


                // As in FindShapeModelAffine, the benchmark's reference rectangle is at index 0.
                AffineTransFormation(WindowHandle, mMani_Image, mFind_benchmark.P_str_List_Affine_Rectangle[0], mDataVariables.P_str_List_Location_Rectangle[i_Loc_Algo_Count_Index], mFind_benchmark.Location_Out_hv_Row, mFind_benchmark.Location_Out_hv_Column, mFind_benchmark.Location_Out_hv_Angle, ref mFind_benchmark.OutRectangle_AffineTrans);

                // Searches only inside the moved rectangle, so this tool's result depends on the
                // benchmark having been found on the same image first.
                M_Jalmelin[0].FindShapeModelOut(WindowHandle, mMani_Image, mFind_benchmark.OutRectangle_AffineTrans, mDataVariables.P_str_List_Location_Angle_Start[i_Loc_Algo_Count_Index], mDataVariables.P_str_List_Location_Angle_Extent[i_Loc_Algo_Count_Index], mDataVariables.P_str_List_Location_ModelID[i_Loc_Algo_Count_Index], ref mDataVariables.Location_Out_hv_Row, ref mDataVariables.Location_Out_hv_Column, ref mDataVariables.Location_Out_hv_Angle, ref mDataVariables.Location_Out_Test_Scores);

                mDataVariables.Location_Array_Out_hv_Row[i_Loc_Algo_Count_Index] = mDataVariables.Location_Out_hv_Row;
                mDataVariables.Location_Array_Out_hv_Column[i_Loc_Algo_Count_Index] = mDataVariables.Location_Out_hv_Column;
                mDataVariables.P_str_List_Location_Out_Test_Scores[i_Loc_Algo_Count_Index] = mDataVariables.Location_Out_Test_Scores;

                // Uses the same rule as FindShapeModel: a score at or above the set score switches
                // the flag to false.
                if (!(mDataVariables.Location_Out_Test_Scores < mDataVariables.P_str_List_Location_Set_Test_Scores[i_Loc_Algo_Count_Index]))
                {
                    mDataVariables.Location_Test_Ok_NG_Array[i_Loc_Algo_Count_Index] = false;
                }

            }
            catch (Exception)
            {

            }
        }



        public void Find_line_Position_Alage(HObject mMani_Image, HWindow WindowHandle, Shape_Matching mDataVariables)
        {
            try
            {
                // Uses fixed tool indices 1 and 2, not Select_Location_Tool, so both tools must
                // already have been searched. Their positions go to line_position_Alage, which
                // writes hv_out_RowCenter, hv_Out_ColCenter and Out_Lime_hv_Angle.
                line_position_Alage(WindowHandle, mMani_Image, mDataVariables.Location_Array_Out_hv_Row[1], mDataVariables.Location_Array_Out_hv_Column[1], mDataVariables.Location_Array_Out_hv_Row[2], mDataVariables.Location_Array_Out_hv_Column[2], ref mDataVariables.hv_out_RowCenter, ref mDataVariables.hv_Out_ColCenter, ref mDataVariables.Out_Lime_hv_Angle);
            }
            catch (Exception)
            {
                // On any exception both tools are set to true, the same value a search leaves when
                // no score reached the threshold.
                mDataVariables.Location_Test_Ok_NG_Array[1] = true;
                mDataVariables.Location_Test_Ok_NG_Array[2] = true;
            }
        }


        #endregion
    }
}
