/*
 * Runs per-tool image checks on a HALCON image for NCC matching and blob (area) tools. Their
 * settings live in parallel per-tool lists inside Ncc_Matching, Bolb and Image_Preprocessing
 * objects, addressed by Select_Tool or by a loop index. The check methods first set the tool's
 * Test_Ok_NG_Array entry to true, and clear it to false only when the measured score meets that
 * tool's limits. Exceptions are caught and dropped, so a failure leaves the entry true. Blob
 * regions can be moved to the pose of a shape-matching result by an affine transform before
 * measuring. Blob positions can afterwards be converted to world-plane coordinates.
 */
using System;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using Global1;
using DSELight;
using DataVariables1;
using ACCESS;
using HalconDotNet;
using ImageVariableClass;
using ImageControClass;
namespace velbevik
{
    public partial class JalmelinController: ImageControCs
    {
        #region 详细信息
        //---------目标要求----------------------
        // 1、相机拍照-image格式
        //----------整体方法和流程----------------
        //1、调用halcon方法
        //2、确定OK/NG
        //----------------结尾------------------
        #endregion
        /// <summary>
        /// 绘制NCC匹配工具
        /// </summary>
        /// <param name="WindowHandle"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Find_Ncc_Matching(HObject mMani_Image, HWindow WindowHandle, Ncc_Matching mDataVariables)
        {
            // Any exception from the index lookups or the HALCON call is swallowed here, so once
            // the entry has been set true below it stays true if anything later throws.
            try
            {
                // Select_Tool must be a valid index into Test_Ok_NG_Array and every List_*
                // collection; an out-of-range value throws and ends in the empty catch.
                int Select_Tool = mDataVariables.Select_Tool;
                mDataVariables.Test_Ok_NG_Array[Select_Tool] = true;
                // Match row, column, angle and score go to single shared fields (Out_hv_Row,
                // Out_hv_Column, Out_hv_Angle, Out_Test_Scores), not per-tool slots, so a later
                // call for another tool overwrites them; only the score is copied into the
                // per-tool list next.
                Find_Ncc_ModelOut(WindowHandle, mMani_Image, mDataVariables.List_Region[Select_Tool], 
                    mDataVariables.List_Angle_Start[Select_Tool], mDataVariables.List_Angle_Extent[Select_Tool], 
                    mDataVariables.List_ModelID[Select_Tool], mDataVariables.List_Set_Test_Scores[Select_Tool], 
                    ref mDataVariables.Out_hv_Row, ref mDataVariables.Out_hv_Column, ref mDataVariables.Out_hv_Angle,
                    ref mDataVariables.Out_Test_Scores);
                mDataVariables.List_Out_Scores[Select_Tool] = mDataVariables.Out_Test_Scores;
                // The tool passes only when its score is strictly above the set score: with a set
                // score of 0.7, an output of 0.71 clears the entry to false, while exactly 0.7
                // leaves it true.
                if (!(mDataVariables.List_Out_Scores[Select_Tool] <= mDataVariables.List_Set_Test_Scores[Select_Tool]))
                {
                    mDataVariables.Test_Ok_NG_Array[Select_Tool] = false;
                }
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Folds the per-tool flags into Total_OK_NG_Results. It starts false and becomes true if
        /// any of the first Count_Tool entries is true, so one failing tool is enough; with
        /// Count_Tool of zero it stays false. It only reads Test_Ok_NG_Array, so the per-tool
        /// checks have to run first.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Test_Ncc_Matching_Result(Ncc_Matching mDataVariables)
        {
            mDataVariables.Total_OK_NG_Results = false;
            for (int i = 0; i < mDataVariables.Count_Tool; i++)
            {

                if (mDataVariables.Test_Ok_NG_Array[i])
                {
                    mDataVariables.Total_OK_NG_Results = true;
                }
            }
        }
        /// <summary>
        /// Clears the combined result and the first Count_Tool flags to false; entries at or past
        /// Count_Tool keep whatever they held. Test_Ok_NG_Array must hold at least Count_Tool
        /// entries.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Test_Ncc_Matching_OK_NG_Rest(Ncc_Matching mDataVariables)
        {
            mDataVariables.Total_OK_NG_Results = false;
            for (int i = 0; i < mDataVariables.Count_Tool; i++)
            {

                mDataVariables.Test_Ok_NG_Array[i] = false;
            }
        }
        /// <summary>
        /// 初始化Rectangle2
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Int_Bolb_Parameter(Bolb mDataVariables,string mTextbox)
        {
            // Appends one blob tool: Count_Tool grows by one and each settings list gets one
            // default entry, keeping the lists the same length so index i means the same tool in
            // all of them. The new tool starts with standard 0 (no positioning), score limits 100
            // to 1000, gray range 70 to 255, feature range 500 to 999999999 and an empty region to
            // be drawn later. Test_Ok_NG_Array, P_str_List_Out_Scores, Out_hv_Row and
            // Out_hv_Column are not extended here.
            mDataVariables.Count_Tool++;
            mDataVariables.List_Set_Name.Add(mTextbox);
            mDataVariables.List_Region.Add(new HObject());
            mDataVariables.List_Set_Standard.Add(0);
            mDataVariables.List_Select_Standard.Add(0);
            mDataVariables.P_str_List_Set_Test_Scores.Add(1000);
            mDataVariables.P_str_List_Set_Test_Scores_Lowerlimit.Add(100);
            mDataVariables.List_Set_Gray_level_Min.Add(70);
            mDataVariables.List_Set_Gray_level_Max.Add(255);
            mDataVariables.List_Set_Features_Min.Add(500);
            mDataVariables.List_Set_Features_Max.Add(999999999);
            mDataVariables.List_Set_Calculating_Angle.Add(0);
        }
        /// <summary>
        /// Removes the tool at Select_Tool from every settings list, and tools after it move down
        /// one index. With three tools and Select_Tool 1, the former tool 2 becomes tool 1.
        /// Count_Tool is decremented before the removals, and the per-tool result arrays are not
        /// shifted here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Delete_Bolb_Select(Bolb mDataVariables)
        {
            mDataVariables.Count_Tool --;
            int select = mDataVariables.Select_Tool;
            mDataVariables.List_Set_Name.RemoveAt(select);
            mDataVariables.List_Region.RemoveAt(select);
            mDataVariables.List_Set_Standard.RemoveAt(select);
            mDataVariables.List_Select_Standard.RemoveAt(select);
            mDataVariables.P_str_List_Set_Test_Scores.RemoveAt(select);
            mDataVariables.P_str_List_Set_Test_Scores_Lowerlimit.RemoveAt(select);
            mDataVariables.List_Set_Gray_level_Min.RemoveAt(select);
            mDataVariables.List_Set_Gray_level_Max.RemoveAt(select);
            mDataVariables.List_Set_Features_Min.RemoveAt(select);
            mDataVariables.List_Set_Features_Max.RemoveAt(select);
            mDataVariables.List_Set_Calculating_Angle.RemoveAt(select);
        }
        /// <summary>
        /// 绘制Rectangle2选择工具
        /// </summary>
        /// <param name="WindowHandle"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Crate_Bolb_Region(HObject mMani_Image, HWindow WindowHandle, Bolb mDataVariables, string StrMessage)  //绘制Rectangle2选择工具
        {
            // Shows the prompt as a boxed black message at row 12, column 32 of the window before
            // the interactive drawing starts.
            disp_message(WindowHandle, StrMessage, "window", 12, 32, "black", "true");
            // The drawn rectangle lands in the shared Region_Rectangle field and is then stored in
            // the selected tool's slot; List_Region must already have an entry at Select_Tool,
            // which Int_Bolb_Parameter provides.
            DrawRectang2e1templateMod(WindowHandle, mMani_Image, "20", "20", ref mDataVariables.Region_Rectangle);
            int select = mDataVariables.Select_Tool;
            mDataVariables.List_Region[select] = mDataVariables.Region_Rectangle;
        }
        /// <summary>
        /// 绘制Rectangle2对比工具
        /// </summary>
        /// <param name="WindowHandle"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Get_Bolb_Region_D(HObject mMani_Image, HWindow WindowHandle,Bolb mDataVariables, Shape_Matching mShape_Matching, int SelectToo,int fontsize, string str_Message)  //绘制Rectangle2对比工具
        {
            // Marks the selected tool true, then builds its region from the stored Rectangle1 with
            // the given tool number, font size and message, and stores it through the shared
            // Region_Rectangle field. No score check follows, so the entry stays true until a
            // check method runs.
            int select = mDataVariables.Select_Tool;
            mDataVariables.Test_Ok_NG_Array[select] = true;
            Rectangle2template_D(WindowHandle, mDataVariables.Rectangle1, SelectToo, fontsize, str_Message, ref mDataVariables.Region_Rectangle);
            mDataVariables.List_Region[select] = mDataVariables.Region_Rectangle;

        }
        /// <summary>
        /// 检测Rectangle2工具
        /// </summary>
        /// <param name="WindowHandle"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Test_Bolb_Region_D(HObject mMani_Image, HWindow WindowHandle, Bolb mDataVariables, Shape_Matching mShape_Matching)
            
        {
            try
            {
               // List_Set_Standard chooses the mode: 0 measures in the region as drawn, and any
               // other value first moves the region to the shape-matching pose. A tool created by
               // Int_Bolb_Parameter starts at 0.
               int Select_Tool = mDataVariables.Select_Tool;
                //先设置全部为ok
                mDataVariables.Test_Ok_NG_Array[Select_Tool] = true;
                if (mDataVariables.List_Set_Standard[Select_Tool] == 0)
                {
                    //执行后续determination Blob
                        Find_Bolb_No_Positioning(mMani_Image, WindowHandle, mDataVariables, mShape_Matching);
                }
                else
                {
                    Find_Bolb_Positioning(mMani_Image, WindowHandle, mDataVariables, mShape_Matching);
                    //执行后续determination Blob
                }
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// 检测无定位Rectangle2工具
        /// </summary>
        /// <param name="WindowHandle"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Find_Bolb_No_Positioning(HObject mMani_Image, HWindow WindowHandle, Bolb mDataVariables, Shape_Matching mShape_Matching)
            
        {
            // Select_Tool is read outside the try, so a null mDataVariables throws to the caller
            // instead of being swallowed.
            int Select_Tool = mDataVariables.Select_Tool;
            try
            {
                mDataVariables.Test_Ok_NG_Array[Select_Tool] = true;
                int List_Select_Standard = mDataVariables.List_Select_Standard[Select_Tool];
                // Measures inside the stored region with the tool's gray and feature limits. Row
                // and column go to the tool's own slots, while the score, angle and selected
                // regions go to shared fields that the next tool overwrites.
                Find_Bolb_3(WindowHandle, mMani_Image, mDataVariables.List_Region[Select_Tool], mDataVariables.List_Set_Gray_level_Min[Select_Tool],
                    mDataVariables.List_Set_Gray_level_Max[Select_Tool], mDataVariables.List_Set_Features_Min[Select_Tool],
                    mDataVariables.List_Set_Features_Max[Select_Tool],
                    ref mDataVariables.Out_Test_Scores, ref mDataVariables.Out_hv_Row[Select_Tool], ref mDataVariables.Out_hv_Column[Select_Tool],
                    ref mDataVariables.Out_hv_Angle, ref mDataVariables.Out_ho_SelectedRegions);
                mDataVariables.P_str_List_Out_Scores[Select_Tool] = mDataVariables.Out_Test_Scores;
                mDataVariables.Test_Ok_NG = false;
                //判断面积分数 匹配分数是否 是否在范围内
                if (mDataVariables.P_str_List_Set_Test_Scores[Select_Tool] >= mDataVariables.P_str_List_Out_Scores[Select_Tool] &&
                   mDataVariables.P_str_List_Set_Test_Scores_Lowerlimit[Select_Tool] <= mDataVariables.P_str_List_Out_Scores[Select_Tool])
                {
                    // Both limits are inclusive: with the defaults 100 and 1000 from
                    // Int_Bolb_Parameter, scores of 100, 500 or 1000 reach here, while 99 or 1001
                    // leave the entry true.
                    mDataVariables.Test_Ok_NG_Array[Select_Tool] = false;
                }
            }
            catch (Exception ex)
            {

            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Find_Bolb_Positioning(HObject mMani_Image, HWindow WindowHandle, Bolb mDataVariables, Shape_Matching mShape_Matching)
        {
            int Select_Tool = mDataVariables.Select_Tool;
            try
            {
                mDataVariables.Test_Ok_NG_Array[Select_Tool] = true;
                //根据是定位工具还是对比工具获得图像
                int List_Select_Standard = mDataVariables.List_Select_Standard[Select_Tool];
                // List_Select_Standard picks which reference rectangle from mShape_Matching
                // anchors this tool, and the region is carried to the location pose currently held
                // in Location_Out_hv_Row/Column/Angle. The moved region goes to
                // mShape_Matching.OutRectangle_AffineTrans, a shared field each positioned tool
                // overwrites. The blob search then uses that moved region, while the stored region
                // in List_Region stays as drawn.
                AffineTransFormation(WindowHandle, mMani_Image, mShape_Matching.P_str_List_Affine_Rectangle[List_Select_Standard], mDataVariables.List_Region[Select_Tool],
                    mShape_Matching.Location_Out_hv_Row, mShape_Matching.Location_Out_hv_Column, mShape_Matching.Location_Out_hv_Angle, ref mShape_Matching.OutRectangle_AffineTrans);
                //后续Balb检测
                Find_Bolb_3(WindowHandle, mMani_Image, mShape_Matching.OutRectangle_AffineTrans, mDataVariables.List_Set_Gray_level_Min[Select_Tool], 
                    mDataVariables.List_Set_Gray_level_Max[Select_Tool], mDataVariables.List_Set_Features_Min[Select_Tool], mDataVariables.List_Set_Features_Max[Select_Tool],  
                    ref mDataVariables.Out_Test_Scores, ref mDataVariables.Out_hv_Row[Select_Tool], ref mDataVariables.Out_hv_Column[Select_Tool], 
                    ref mDataVariables.Out_hv_Angle, ref mDataVariables.Out_ho_SelectedRegions);
                // The same inclusive range check as the unpositioned path follows: lower limit <=
                // score <= upper limit clears the entry to false.
                mDataVariables.P_str_List_Out_Scores[Select_Tool] = mDataVariables.Out_Test_Scores;
                mDataVariables.Test_Ok_NG = false;
                //判断面积分数 匹配分数是否 是否在范围内
                mDataVariables.Test_Ok_NG = false;
                if (mDataVariables.P_str_List_Set_Test_Scores[Select_Tool] >= mDataVariables.P_str_List_Out_Scores[Select_Tool] &&
                   mDataVariables.P_str_List_Set_Test_Scores_Lowerlimit[Select_Tool] <= mDataVariables.P_str_List_Out_Scores[Select_Tool])
                {
                    mDataVariables.Test_Ok_NG_Array[Select_Tool] = false;
                }
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Positioned blob check that anchors on reference rectangle 0 and the single current
        /// location pose, whatever List_Set_Standard or List_Select_Standard hold. Besides the
        /// score, it derives the blob's corner points, two angles and centre through Rec_Position
        /// into shared fields, which Calibration_Bolb_Conversion later converts.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Find_Bolb(HObject mMani_Image, HWindow WindowHandle, Bolb mDataVariables, Shape_Matching mShape_Matching)
            
        {
            int i = mDataVariables.Select_Tool;
            // toolNumber is the one-based number used only in the display label. The zero-based i
            // is used for indexing.
            int toolNumber = i + 1;
            try
            {
                mDataVariables.Test_Ok_NG_Array[i] = true;
                //对置平移
                AffineTransFormation(WindowHandle, mMani_Image, mShape_Matching.P_str_List_Affine_Rectangle[0], mDataVariables.List_Region[i],
                 mShape_Matching.Location_Out_hv_Row, mShape_Matching.Location_Out_hv_Column, mShape_Matching.Location_Out_hv_Angle, ref mShape_Matching.OutRectangle_AffineTrans);
                // Draws the moved region in green with a label built from the one-based number:
                // tool index 0 gives Rectangle21_Location_2.
                Disp_rectangle1N4(WindowHandle, mShape_Matching.OutRectangle_AffineTrans, "green", "Rectangle2" + toolNumber.ToString() + "_Location_2");
                Find_Bolb(WindowHandle, mMani_Image, mShape_Matching.OutRectangle_AffineTrans, mDataVariables.List_Set_Gray_level_Min[i], mDataVariables.List_Set_Gray_level_Max[i], mDataVariables.List_Set_Features_Min[i], mDataVariables.List_Set_Features_Max[i], ref mDataVariables.Out_Test_Scores, ref mDataVariables.Out_hv_Row[i], ref mDataVariables.Out_hv_Column[i], ref mDataVariables.Out_hv_Angle, ref mDataVariables.Out_ho_SelectedRegions);
                // Rec_Position reads the regions just selected by the blob search. Its corner,
                // angle and centre outputs are single fields, so they describe only the most
                // recently measured tool.
                Rec_Position(WindowHandle, mDataVariables.Out_ho_SelectedRegions, ref mDataVariables.hv_Out_X1, ref mDataVariables.hv_Out_Y1, ref mDataVariables.hv_Out_X2, ref mDataVariables.hv_Out_Y2, ref mDataVariables.hv_Out_X3, ref mDataVariables.hv_Out_Y3, ref mDataVariables.hv_Out_X4, ref mDataVariables.hv_Out_Y4, ref mDataVariables.hv_Out1_AngleDeg, ref mDataVariables.hv_Out2_AngleDeg, ref mDataVariables.hv_Out_CoreRow, ref mDataVariables.hv_Out_CoreColumn);
                mDataVariables.P_str_List_Out_Scores[i] = mDataVariables.Out_Test_Scores;
                mDataVariables.Test_Ok_NG = false;
                //判断面积分数 是否在范围内
                if (mDataVariables.P_str_List_Set_Test_Scores[i] >= mDataVariables.P_str_List_Out_Scores[i] &&
                    mDataVariables.P_str_List_Out_Scores[i] >= mDataVariables.P_str_List_Set_Test_Scores_Lowerlimit[i])
                {

                    mDataVariables.Test_Ok_NG_Array[i] = false;
                }
            }
            catch (Exception ex)
            {

            }

        }
        /// <summary>
        /// Runs one blob tool once per instance found by the location search, moving the tool's
        /// region to each instance's own pose. The entry ends false only when no accepted instance
        /// falls outside the score range. If the score tuple is empty, or no instance reaches the
        /// location threshold, nothing sets anyOutOfRange and the entry also ends false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Find_Bolb3(HObject mMani_Image, HWindow WindowHandle, Bolb mDataVariables, Shape_Matching mShape_Matching)
            
        {
            //第0工具进行寻找NCC工具，然后对比
            int i = mDataVariables.Select_Tool;
            try
            {
                mDataVariables.Test_Ok_NG_Array[i] = true;
                //获得寻找位置工具编号
                int Select_Location_Tool = mShape_Matching.Select_Location_Tool;
                //获得寻找定位
                HTuple hvLocationI = new HTuple();
                bool anyOutOfRange = false; //用于判断是不是分数全部都不匹配
                // Blob outputs for each instance go into these locals first, so the tool's stored
                // row and column come only from the first instance in range, not from the last one
                // measured.
                HTuple hv_Row = 0;
                HTuple hv_Column = 0;
                HTuple hv_Pi = 0;
                bool hv_First = false;

                // hvLocationI runs from 0 to the tuple length minus one, so three scores give 0, 1
                // and 2. The row, column and angle tuples of the location result are indexed with
                // the same value, so they must be at least as long as the score tuple.
                for (hvLocationI = 0; (int)hvLocationI <= (int)(new HTuple(mShape_Matching.HTuple_Location_Out_Test_Scores.TupleLength()) - 1); hvLocationI = (HTuple)hvLocationI + 1)        // 用于刷新分数结果OK1~10个OK位置
                {
                    // The location tool's score slot is overwritten for every instance, so after
                    // the loop it holds the last instance's score, not the highest one.
                    mShape_Matching.P_str_List_Location_Out_Test_Scores[Select_Location_Tool] = (double)mShape_Matching.HTuple_Location_Out_Test_Scores.TupleSelect(hvLocationI);
                    // Instances scoring below the location threshold are skipped entirely and do
                    // not affect anyOutOfRange.
                    if (mShape_Matching.P_str_List_Location_Out_Test_Scores[Select_Location_Tool] >= mShape_Matching.P_str_List_Location_Set_Test_Scores[Select_Location_Tool])
                    {
                        //对置平移
                        AffineTransFormation(WindowHandle, mMani_Image, mShape_Matching.P_str_List_Affine_Rectangle[0], mDataVariables.List_Region[i],
                                            mShape_Matching.Location_Out_hv_Row.TupleSelect(hvLocationI), mShape_Matching.Location_Out_hv_Column.TupleSelect(hvLocationI),
                                            mShape_Matching.Location_Out_hv_Angle.TupleSelect(hvLocationI), ref mShape_Matching.OutRectangle_AffineTrans);
                        //后续Balb检测
                        Find_Bolb_BU2(WindowHandle, mMani_Image, mShape_Matching.OutRectangle_AffineTrans , 
                            mDataVariables.List_Set_Gray_level_Min[i], mDataVariables.List_Set_Gray_level_Max[i], 
                            mDataVariables.List_Set_Features_Min[i], mDataVariables.List_Set_Features_Max[i],
                            ref mDataVariables.Out_Test_Scores, ref hv_Row, ref hv_Column,
                            ref hv_Pi, ref mDataVariables.Out_ho_SelectedRegions);
                        

                        // The per-tool blob score likewise keeps only the latest accepted
                        // instance's value, whether or not it was in range.
                        mDataVariables.P_str_List_Out_Scores[i] = mDataVariables.Out_Test_Scores;
                        mDataVariables.Test_Ok_NG = false;
                        //判断面积分数 匹配分数是否 是否在范围内
                        if (mDataVariables.P_str_List_Set_Test_Scores[i] >= mDataVariables.P_str_List_Out_Scores[i] &&
                              mDataVariables.P_str_List_Out_Scores[i] >= mDataVariables.P_str_List_Set_Test_Scores_Lowerlimit[i])
                        {
                            #region 防止重复识别同一位置
                              
                            // hv_First latches on the first instance in range, so later in-range
                            // instances do not replace the stored position. The stored angle is
                            // the location instance's angle, not the blob angle returned in hv_Pi.
                            if (!hv_First)
                            {
                                hv_First = true;
                                mDataVariables.Out_hv_Row[i] = hv_Row;
                                mDataVariables.Out_hv_Column[i] = hv_Column;
                                mDataVariables.Out_hv_Angle = mShape_Matching.Location_Out_hv_Angle.TupleSelect(hvLocationI);
                            }
                            #endregion

                        }
                        else
                        {
                            // anyOutOfRange becomes true as soon as any accepted location instance has a
                            // blob score outside the range.
                            anyOutOfRange = true;
                        }
                    }
                }
                // The final flag depends only on anyOutOfRange, so it is set after all instances have been
                // examined.
                if (!anyOutOfRange)
                {
                    mDataVariables.Test_Ok_NG_Array[i] = false;
                }
            }
            catch (Exception ex)
            {

            }

        }
        /// <summary>
        /// Unpositioned blob check that uses the region exactly as stored, with the same inclusive
        /// score range as the other blob checks. Row and column go to the tool's slots and the
        /// angle to the shared Out_hv_Angle. Rec_Position is not called, so the corner and centre
        /// fields keep values from an earlier check.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Find_Bolb2(HObject mMani_Image, HWindow WindowHandle, Bolb mDataVariables)  //具体检测工具
        {
            int i = mDataVariables.Select_Tool;
            int toolNumber = i + 1;
            try
            {
                mDataVariables.Test_Ok_NG_Array[i] = true;
                
                // The label uses toolNumber, the index plus one, so index 2 is drawn as
                // Rectangle23_Location_2.
                Disp_rectangle1N4(WindowHandle, mDataVariables.List_Region[i], "green", "Rectangle2" + toolNumber.ToString() + "_Location_2");
                Find_Bolb_BU2(WindowHandle, mMani_Image, mDataVariables.List_Region[i], mDataVariables.List_Set_Gray_level_Min[i], mDataVariables.List_Set_Gray_level_Max[i], mDataVariables.List_Set_Features_Min[i], mDataVariables.List_Set_Features_Max[i], ref mDataVariables.Out_Test_Scores, ref mDataVariables.Out_hv_Row[i], ref mDataVariables.Out_hv_Column[i], ref mDataVariables.Out_hv_Angle, ref mDataVariables.Out_ho_SelectedRegions);
               
                mDataVariables.P_str_List_Out_Scores[i] = mDataVariables.Out_Test_Scores;
                mDataVariables.Test_Ok_NG = false;
                //判断面积分数 匹配分数是否 是否在范围内
                if (mDataVariables.P_str_List_Set_Test_Scores[i] >= mDataVariables.P_str_List_Out_Scores[i] &&
                    mDataVariables.P_str_List_Out_Scores[i] >= mDataVariables.P_str_List_Set_Test_Scores_Lowerlimit[i])
                {
                    //获得行为Out_hv_Row,列Out_hv_Column，Out_hv_Angle
                    mDataVariables.Test_Ok_NG_Array[i] = false;
                }
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Computes an angle from the blob centres of tools 0 and 1, regardless of Select_Tool, and
        /// only when both of their entries are false, meaning both passed their score checks. The
        /// result goes to hv_Out3_AngleDeg; if either tool failed, that field keeps its previous
        /// value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Find_Bolb2_Alage(HObject mMani_Image, HWindow WindowHandle, Bolb mDataVariables)
        {
            int i = mDataVariables.Select_Tool;
            int nextTool = i + 1;
            try
            {
                if (!mDataVariables.Test_Ok_NG_Array[0] && !mDataVariables.Test_Ok_NG_Array[1])
                {
                    // Tool 0's row and column are passed as the first point and tool 1's as the
                    // second, so the same two tools in swapped slots would give Calculating_Angle
                    // the points in the other order.
                    Calculating_Angle(WindowHandle, mMani_Image, mDataVariables.Out_hv_Row[0], mDataVariables.Out_hv_Column[0], mDataVariables.Out_hv_Row[1], mDataVariables.Out_hv_Column[1], ref mDataVariables.hv_Out3_AngleDeg);
                }
            }
            catch (Exception ex)
            {
                // On an exception the selected tool and the next one are both flagged true.
                // nextTool is i+1, so that index must exist in the array.
                mDataVariables.Test_Ok_NG_Array[i] = true;
                mDataVariables.Test_Ok_NG_Array[nextTool] = true;
            }
        }

        /// <summary>
        /// Blob标定转换世界坐标系
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Calibration_Bolb_Conversion(ref Bolb mDataVariables,
            HTuple hv_CameraParameters, HTuple hv_CameraPose)
        {
            // Converts the selected tool's blob centre and the shared corner and centre fields
            // from image to world-plane coordinates with the given camera parameters and pose,
            // writing the results over the image values. A second call would feed world values
            // back in as image points, so it fits once after a blob check that ran Rec_Position.
            double x = 0;
            double y = 0;
            double hv_X2 = 0;
            double hv_Y2 = 0;
            double hv_X3 = 0;
            double hv_Y3 = 0;
            double hv_X4 = 0;
            double hv_Y4 = 0;
            double hv_X5 = 0;
            double hv_Y5 = 0;
            double hv_X6 = 0;
            double hv_Y6 = 0;
            int Select_Tool = mDataVariables.Select_Tool;
            //先转换Hv_Row,Out_hv_Column
            ImagePoints_ToWorld_Plane(hv_CameraParameters, hv_CameraPose, mDataVariables.Out_hv_Row[Select_Tool], mDataVariables.Out_hv_Column[Select_Tool], ref x, ref y);
            // The world x replaces the row slot and the world y the column slot, so after this
            // call Out_hv_Row and Out_hv_Column hold world coordinates.
            mDataVariables.Out_hv_Row[Select_Tool] = x;
            mDataVariables.Out_hv_Column[Select_Tool] = y;
            //再转换hv_Out_X1；hv_Out_Y1
            ImagePoints_ToWorld_Plane(hv_CameraParameters, hv_CameraPose, mDataVariables.hv_Out_X1, mDataVariables.hv_Out_Y1, ref hv_X2, ref hv_Y2);
            //再转换hv_Out_X2；hv_Out_Y2
            ImagePoints_ToWorld_Plane(hv_CameraParameters, hv_CameraPose, mDataVariables.hv_Out_X2, mDataVariables.hv_Out_Y2, ref hv_X3, ref hv_Y3);
            //再转换hv_Out_X3；hv_Out_Y3
            ImagePoints_ToWorld_Plane(hv_CameraParameters, hv_CameraPose, mDataVariables.hv_Out_X3, mDataVariables.hv_Out_Y3, ref hv_X4, ref hv_Y4);
            //再转换hv_Out_X4
            ImagePoints_ToWorld_Plane(hv_CameraParameters, hv_CameraPose, mDataVariables.hv_Out_X4, mDataVariables.hv_Out_Y4, ref hv_X5, ref hv_Y5);
            //再转换hv_Out_CoreRow  hv_Out_CoreColumn
            ImagePoints_ToWorld_Plane(hv_CameraParameters, hv_CameraPose, mDataVariables.hv_Out_CoreRow, mDataVariables.hv_Out_CoreColumn, ref hv_X6, ref hv_Y6);

            // The locals are offset by one from the field names: hv_X2/hv_Y2 hold the world point
            // of hv_Out_X1/hv_Out_Y1, and so on up to hv_X6/hv_Y6 for the centre. All conversions
            // read the original image values before any of these fields is overwritten.
            mDataVariables.hv_Out_X1 = hv_X2;
            mDataVariables.hv_Out_Y1 = hv_Y2;
            mDataVariables.hv_Out_X2 = hv_X3;
            mDataVariables.hv_Out_Y2 = hv_Y3;
            mDataVariables.hv_Out_X3 = hv_X4;
            mDataVariables.hv_Out_Y3 = hv_Y4;
            mDataVariables.hv_Out_X4 = hv_X5;
            mDataVariables.hv_Out_Y4 = hv_Y5;
            mDataVariables.hv_Out_CoreRow = hv_X6;
            mDataVariables.hv_Out_CoreColumn = hv_Y6;




        }

        /// <summary>
        /// Batch version of Find_Bolb over tools 0 to Count_Tool minus one. Every tool is anchored
        /// on reference rectangle 0 and the single current location pose, and its result is logged.
        /// The shared outputs (score, angle, selected regions, corners, centre) are overwritten per
        /// tool, so after the loop they hold the values of the last tool that got that far.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Auto_Find_Bolb(HObject mMani_Image, HWindow WindowHandle, Bolb mDataVariables, Shape_Matching mShape_Matching)
        {
            int i = 0;
            int toolNumber = 0;
            // Each tool is marked NG (true) before it runs and OK only when its score lies within
            // its limits. An exception in one tool is swallowed and the loop continues with the
            // next, leaving that tool NG.
            for (int hv_I = 0; hv_I < mDataVariables.Count_Tool; hv_I++)  //批量检测的过程中先全部换成ok
            {
                {
                    i = hv_I;
                    toolNumber = i + 1;
                    try
                    {
                        mDataVariables.Test_Ok_NG_Array[i] = true;
                        //对置平移
                        AffineTransFormation(WindowHandle, mMani_Image, mShape_Matching.P_str_List_Affine_Rectangle[0], mDataVariables.List_Region[i],
                                mShape_Matching.Location_Out_hv_Row, mShape_Matching.Location_Out_hv_Column, mShape_Matching.Location_Out_hv_Angle, ref mShape_Matching.OutRectangle_AffineTrans);
                        // Each moved region is drawn with a one-based label; for example, the
                        // second tool appears as Rectangle22_Location_2.
                        Disp_rectangle1N4(WindowHandle, mShape_Matching.OutRectangle_AffineTrans, "green", "Rectangle2" + toolNumber.ToString() + "_Location_2");

                        Find_Bolb(WindowHandle, mMani_Image, mShape_Matching.OutRectangle_AffineTrans, mDataVariables.List_Set_Gray_level_Min[i], mDataVariables.List_Set_Gray_level_Max[i], mDataVariables.List_Set_Features_Min[i], mDataVariables.List_Set_Features_Max[i], ref mDataVariables.Out_Test_Scores, ref mDataVariables.Out_hv_Row[i], ref mDataVariables.Out_hv_Column[i], ref mDataVariables.Out_hv_Angle, ref mDataVariables.Out_ho_SelectedRegions);
                        Rec_Position(WindowHandle, mDataVariables.Out_ho_SelectedRegions, ref mDataVariables.hv_Out_X1, ref mDataVariables.hv_Out_Y1, ref mDataVariables.hv_Out_X2, ref mDataVariables.hv_Out_Y2, ref mDataVariables.hv_Out_X3, ref mDataVariables.hv_Out_Y3, ref mDataVariables.hv_Out_X4, ref mDataVariables.hv_Out_Y4, ref mDataVariables.hv_Out1_AngleDeg, ref mDataVariables.hv_Out2_AngleDeg, ref mDataVariables.hv_Out_CoreRow, ref mDataVariables.hv_Out_CoreColumn);
                        mDataVariables.P_str_List_Out_Scores[i] = mDataVariables.Out_Test_Scores;
                        //判断面积分数 是否在范围内
                        if (mDataVariables.P_str_List_Set_Test_Scores[i] >= mDataVariables.P_str_List_Out_Scores[i] &&
                            mDataVariables.P_str_List_Out_Scores[i] >= mDataVariables.P_str_List_Set_Test_Scores_Lowerlimit[i])
                        {
                            mDataVariables.Test_Ok_NG_Array[i] = false;
                            // Each tool writes one log line through M_Jalmelin[0], which must exist.
                            // The score is logged with a percent sign appended.
                            M_Jalmelin[0].WritTestDataTxt("Rectangle2分数结果OK_" + mDataVariables.P_str_List_Out_Scores[i].ToString() + "%");
                        }
                        else
                        {
                            // An NG line is written only when the check completes with the score
                            // outside the range; a tool that throws earlier writes no log line at
                            // all.
                            M_Jalmelin[0].WritTestDataTxt("Rectangle2分数结果NG_" + mDataVariables.P_str_List_Out_Scores[i].ToString() + "% 范围是否在 1~99");
                        }

                    }
                    catch (Exception ex)
                    {

                    }
                }
            }

        }


        /// <summary>
        /// Same batch loop as Auto_Find_Bolb, but each tool is measured in its stored region with
        /// no affine move. The shared outputs end up holding the last measured tool's values, and
        /// each completed check writes one OK or NG log line.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Auto_Find_Bolb2(HObject mMani_Image, HWindow WindowHandle, Bolb mDataVariables, Shape_Matching mShape_Matching)
        {
            int i = 0;
            int toolNumber = 0;
            // With Count_Tool of 0 the loop does not run, so no entry is set and nothing is
            // logged.
            for (int hv_I = 0; hv_I < mDataVariables.Count_Tool; hv_I++)  //批量检测的过程中先全部换成ok
            {
                {
                    i = hv_I;
                    toolNumber = i + 1;
                    try
                    {
                        mDataVariables.Test_Ok_NG_Array[i] = true;
                       
                        // Displays the stored region itself, since no pose is applied in this
                        // loop.
                        Disp_rectangle1N4(WindowHandle, mDataVariables.List_Region[i], "green", "Rectangle2" + toolNumber.ToString() + "_Location_2");
                        Find_Bolb(WindowHandle, mMani_Image, mDataVariables.List_Region[i],
                          mDataVariables.List_Set_Gray_level_Min[i], mDataVariables.List_Set_Gray_level_Max[i],
                          mDataVariables.List_Set_Features_Min[i], mDataVariables.List_Set_Features_Max[i],
                          ref mDataVariables.Out_Test_Scores, ref mDataVariables.Out_hv_Row[i],
                          ref mDataVariables.Out_hv_Column[i], ref mDataVariables.Out_hv_Angle,
                          ref mDataVariables.Out_ho_SelectedRegions);
                        Rec_Position(WindowHandle, mDataVariables.Out_ho_SelectedRegions, ref mDataVariables.hv_Out_X1,
                            ref mDataVariables.hv_Out_Y1, ref mDataVariables.hv_Out_X2, ref mDataVariables.hv_Out_Y2,
                            ref mDataVariables.hv_Out_X3, ref mDataVariables.hv_Out_Y3, ref mDataVariables.hv_Out_X4,
                            ref mDataVariables.hv_Out_Y4, ref mDataVariables.hv_Out1_AngleDeg,
                            ref mDataVariables.hv_Out2_AngleDeg, ref mDataVariables.hv_Out_CoreRow,
                            ref mDataVariables.hv_Out_CoreColumn);
                        mDataVariables.P_str_List_Out_Scores[i] = mDataVariables.Out_Test_Scores;
                        //判断面积分数 是否在范围内
                        if (mDataVariables.P_str_List_Set_Test_Scores[i] >= mDataVariables.P_str_List_Out_Scores[i] &&
                            mDataVariables.P_str_List_Out_Scores[i] >= mDataVariables.P_str_List_Set_Test_Scores_Lowerlimit[i])
                        {
                            mDataVariables.Test_Ok_NG_Array[i] = false;
                            M_Jalmelin[0].WritTestDataTxt("Rectangle2分数结果OK_" + mDataVariables.P_str_List_Out_Scores[i].ToString() + "%");
                        }
                        else
                        {
                            M_Jalmelin[0].WritTestDataTxt("Rectangle2分数结果NG_" + mDataVariables.P_str_List_Out_Scores[i].ToString() + "% 范围是否在 1~99");
                        }

                    }
                    catch (Exception ex)
                    {

                    }
                }
            }

        }

        /// <summary>
        /// Appends one preprocessing tool: Count_Tool grows by one, and each list gets one entry
        /// (empty input and output image objects plus the defaults Mult 4.722 and Add -635), so
        /// index i refers to the same tool in all four lists.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Int_Image_Preprocessing_Parameter(Image_Preprocessing mDataVariables, string mtextbox)
        {
            mDataVariables.Count_Tool++;
            mDataVariables.Input_Image.Add(new HObject());
            mDataVariables.Out_Image.Add(new HObject());
            mDataVariables.Mult.Add(4.722);
            mDataVariables.Add.Add(-635);
        }
    }

}
