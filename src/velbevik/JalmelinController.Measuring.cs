/*
 * Runs and reports measurement tools for a HALCON-based inspection controller: a distance check
 * built from two four-value coordinate sets, result text for a center-measurement tool, 1D
 * edge-pair measuring tools, and setup for code-reading tools. Each 1D pair tool is one index
 * across the parallel lists in Measure_Pairs1D. The Int_ and Delete_ methods grow and shrink those
 * lists together, and every other method reads the index picked by Select_Tool. The Find methods
 * run Measure_Pairs on the tool's region, sometimes after moving it by a shape-match pose. They
 * store the scores in List_Out_Scores and Count and set Test_Ok_NG_Array, where true means NG. The
 * Test_ methods then turn those results into text, sent either to a list box through M_Jalmelin[0]
 * or back through ref strings.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using HalconDotNet;
using HalconMdI;
using ImageControClass;
using ImageVariableClass;

namespace velbevik
{
    public partial class JalmelinController : ImageControCs
    {
        /// <summary>
        /// Builds two coordinate sets and passes them to Distance_Sl_2D, which writes the measured
        /// distance and the OK/NG flag back into the fields of m_Edge_Parameter2 through ref. The
        /// first set comes from the averaged points 2 and 3 in mDataVariables. The second is the
        /// four values of hv_MetParameter[3].
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void jalmelin_Distance_Sl_2D_2(HObject mMani_Image, HWindow WindowHandle, Measurement_Center mDataVariables, Edge_Parameter2 m_Edge_Parameter2)
        {
            // Any exception is swallowed, for example when the average arrays have fewer than four
            // entries or hv_MetParameter[3] has fewer than four values; the caller then gets no
            // signal except the flag state.
            try
            {
                // Test2_OK_NG is preset to true before anything can fail, so an exception before
                // Distance_Sl_2D runs leaves it at true.
                m_Edge_Parameter2.Test2_OK_NG = true;
                // Only indices 0 to 3 are filled: row then column of point 2, followed by row then
                // column of point 3.
                double[] mFirst_Line = new double[10];
                m_Edge_Parameter2.Test2_OK_NG = true;
                mFirst_Line[0] = mDataVariables.Array_Average_Row[2];
                mFirst_Line[1] = mDataVariables.Array_Average_Cow[2];
                mFirst_Line[2] = mDataVariables.Array_Average_Row[3];
                mFirst_Line[3] = mDataVariables.Array_Average_Cow[3];

                double[] mSecond_Line = new double[10];
                // hv_MetParameter[3] must hold at least four numeric elements; each one is cast
                // from its HTuple element to double.
                mSecond_Line[0] = (double)mDataVariables.hv_MetParameter[3][0];
                mSecond_Line[1] = (double)mDataVariables.hv_MetParameter[3][1];
                mSecond_Line[2] = (double)mDataVariables.hv_MetParameter[3][2];
                mSecond_Line[3] = (double)mDataVariables.hv_MetParameter[3][3];

                // Distance_Sl_2D writes Out_Measurement2_Distance and Test2_OK_NG straight into
                // m_Edge_Parameter2, so the caller reads the results from that object after
                // return.
                base.Distance_Sl_2D(WindowHandle,
                            mFirst_Line, mSecond_Line,
                            2, 200.0, 400.0,
                            m_Edge_Parameter2.K,
                            m_Edge_Parameter2.Measurement2_Lower_Limit,
                            m_Edge_Parameter2.Measurement2_Upper_Limit,
                            ref m_Edge_Parameter2.Out_Measurement2_Distance,
                            ref m_Edge_Parameter2.Test2_OK_NG);
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Sends six lines for the selected center-measurement tool to mListBox through
        /// M_Jalmelin[0].ListBoxDelegate_Control: four point outputs, the center, then the angle.
        /// Every line carries the same OK/NG tag.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Test_Measurement_Center_Result(Measurement_Center mDataVariables, ListBox mListBox)
        {
            // An exception at any step ends the method silently, and lines already sent to the
            // list box stay there.
            try
            {
                int mNumberTool = mDataVariables.Select_Tool;
                string P_str_Ok_NG;
                // Test_Ok_NG_Array uses true for NG and false for OK, matching the Find methods,
                // which set it to true first and clear it only on success.
                if (!mDataVariables.Test_Ok_NG_Array[mNumberTool])
                {
                    P_str_Ok_NG = "=>OK";
                }
                else
                {
                    P_str_Ok_NG = "=>NG";
                }
                // Tools are shown 1-based, so Select_Tool 0 prints as tool 1.
                int toolNumber = mNumberTool + 1;
                // Rows go through the "0.00" format but columns use plain ToString. A value of
                // 12.3456 therefore shows as 12.35 when it is a row and with all its digits when
                // it is a column.
                string mStr = "Ten: " + toolNumber.ToString() +
                                 "R1: " + mDataVariables.Out_Row1.ToString("0.00") +
                                 "C1: " + mDataVariables.Out_Column1 +
                                 P_str_Ok_NG;
                M_Jalmelin[0].ListBoxDelegate_Control(mListBox, mStr);

                mStr = "Ten: " + toolNumber.ToString() +
                                 "R2: " + mDataVariables.Out_Row2.ToString("0.00") +
                                 "C2: " + mDataVariables.Out_Column2 +
                                 P_str_Ok_NG;
                M_Jalmelin[0].ListBoxDelegate_Control(mListBox, mStr);

                mStr = "Ten: " + toolNumber.ToString() +
                                 "R3: " + mDataVariables.Out_Row3.ToString("0.00") +
                                 "C3: " + mDataVariables.Out_Column3 +
                                 P_str_Ok_NG;
                M_Jalmelin[0].ListBoxDelegate_Control(mListBox, mStr);

                mStr = "Ten: " + toolNumber.ToString() +
                                 "R4: " + mDataVariables.Out_Row4.ToString("0.00") +
                                 "C4: " + mDataVariables.Out_Column4 +
                                 P_str_Ok_NG;
                M_Jalmelin[0].ListBoxDelegate_Control(mListBox, mStr);

                mStr = "Ten: " + toolNumber.ToString() +
                                 "R_Center: " + mDataVariables.Out_Row_Center.ToString("0.00") +
                                 "C_Center: " + mDataVariables.Out_Column_Center +
                                 P_str_Ok_NG;
                M_Jalmelin[0].ListBoxDelegate_Control(mListBox, mStr);

                // The angle line has no column part; only Out_Angle is formatted to two decimals.
                mStr = "Ten: " + toolNumber.ToString() +
                                 "Angle: " + mDataVariables.Out_Angle.ToString("0.00") +
                                 P_str_Ok_NG;
                M_Jalmelin[0].ListBoxDelegate_Control(mListBox, mStr);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Builds only the center and angle lines of Test_Measurement_Center_Result and returns
        /// them through mListBox1 and mListBox2 instead of adding them to a list box.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Test_Measurement_Center_Result_Str(Measurement_Center mDataVariables, 
            ref string mListBox1, ref string mListBox2)
        {
            // If an exception occurs before the assignments, for example when Select_Tool is
            // outside Test_Ok_NG_Array, both ref strings keep the values the caller passed in.
            try
            {
                int mNumberTool = mDataVariables.Select_Tool;
                string P_str_Ok_NG;
                if (!mDataVariables.Test_Ok_NG_Array[mNumberTool])
                {
                    P_str_Ok_NG = "=>OK";
                }
                else
                {
                    P_str_Ok_NG = "=>NG";
                }
                int toolNumber = mNumberTool + 1;
                    mListBox1 = "Ten: " + toolNumber.ToString() +
                                     "R_Center: " + mDataVariables.Out_Row_Center.ToString("0.00") +
                                     "C_Center: " + mDataVariables.Out_Column_Center +
                                     P_str_Ok_NG;
                    mListBox2 = "Ten: " + toolNumber.ToString() +
                                     "Angle: " + mDataVariables.Out_Angle.ToString("0.00") +
                                     P_str_Ok_NG;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Adds one 1D pair tool by appending one default entry to each of the ten per-tool lists.
        /// Every other method indexes these lists in parallel with Select_Tool, so each list must
        /// grow by exactly one. Unlike Int_One_Code_Parameter, this method leaves Select_Tool
        /// unchanged, so the selection still points at the previously chosen tool.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Int_Measure_Pairs_Parameter(Measure_Pairs1D mDataVariables,
                        string mTextBox)
        {

            // Count_Tool stays equal to the list lengths only if it was equal to them before this
            // call.
            mDataVariables.Count_Tool++;

            mDataVariables.List_Set_Name.Add(mTextBox);
            // The region and model ID start empty. Crate_Measure_Pairs_Region later replaces the
            // region at the selected index.
            mDataVariables.List_Region.Add(new HObject());
            mDataVariables.List_ModelID.Add(new HTuple());
            // Score limits default to the inclusive range 1 to 20. The Find methods mark a score
            // NG only when it is above the upper limit or below the lower one.
            mDataVariables.List_Set_Scores_Upper_Limit.Add(20);
            mDataVariables.List_Set_Scores_Lower_Limit.Add(1);
            mDataVariables.List_Interpolation_Type.Add("bilinear");
            mDataVariables.List_Sigma.Add(5);
            mDataVariables.List_Threshold.Add(10);
            mDataVariables.List_Transition.Add("positive");
            mDataVariables.List_Select.Add("all");            
            
        }

        /// <summary>
        /// Deletes index Select_Tool from all ten parallel lists so they stay aligned. Select_Tool
        /// must be a valid index for every list, because RemoveAt throws
        /// ArgumentOutOfRangeException and nothing in this method catches it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Delete_Measure_Pairs_Select(Measure_Pairs1D mDataVariables)
        {
            mDataVariables.Count_Tool--;
            // Select_Tool is not adjusted after removal. With three tools and Select_Tool 2, the
            // lists shrink to two entries while Select_Tool stays 2, which is past the end.
            int mNumber_Tool = mDataVariables.Select_Tool;

            mDataVariables.List_Set_Name.RemoveAt(mNumber_Tool);
            mDataVariables.List_Region.RemoveAt(mNumber_Tool);
            mDataVariables.List_ModelID.RemoveAt(mNumber_Tool);
            mDataVariables.List_Set_Scores_Upper_Limit.RemoveAt(mNumber_Tool);
            mDataVariables.List_Set_Scores_Lower_Limit.RemoveAt(mNumber_Tool);
            mDataVariables.List_Interpolation_Type.RemoveAt(mNumber_Tool);
            mDataVariables.List_Sigma.RemoveAt(mNumber_Tool);
            mDataVariables.List_Threshold.RemoveAt(mNumber_Tool);
            mDataVariables.List_Transition.RemoveAt(mNumber_Tool);
            mDataVariables.List_Select.RemoveAt(mNumber_Tool);
            
        }

        /// <summary>
        /// Shows StrMessage as a prompt, then calls DrawRectang2e1templateMod, which fills
        /// Region_Rectangle through ref. That region is stored for the selected tool.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Crate_Measure_Pairs_Region(HObject mMani_Image, HWindow WindowHandle,
            Measure_Pairs1D mDataVariables, string StrMessage)
        {
            disp_message(WindowHandle, StrMessage, "image", 12, 32, "black", "true");
            DrawRectang2e1templateMod(WindowHandle, mMani_Image, "green", "black", ref mDataVariables.Region_Rectangle);
            // HObject is a reference type, so the list slot and Region_Rectangle refer to the same
            // object afterwards. Select_Tool must already index an existing slot, because the list
            // setter does not add entries.
            mDataVariables.List_Region[mDataVariables.Select_Tool] = mDataVariables.Region_Rectangle;
        }

        /// <summary>
        /// Runs the selected 1D pair tool on its stored region exactly as drawn, with no pose
        /// correction, and grades every returned score against that tool's limits.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Auto_Find_Measure_Pairs1D1(HObject mMani_Image, HWindow WindowHandle, Measure_Pairs1D mDataVariables)
        {
            try
            {
                // List_Out_Scores is replaced each run by a new 100-slot array of zeros. If more
                // than 100 scores come back, the write to slot 100 throws, the catch swallows it,
                // and the tool stays NG.
                int mNumber_Tool = mDataVariables.Select_Tool;
                mDataVariables.List_Out_Scores = new double[100];
                // The tool starts as NG. It is cleared only if at least one score is found and
                // every score is within range.
                mDataVariables.Test_Ok_NG_Array[mNumber_Tool] = true;
                List<double> mList_Out_Scores = new List<double>();

                // Measure_Pairs fills mList_Out_Scores through ref. The trailing comments give the
                // defaults set by Int_Measure_Pairs_Parameter.
                Measure_Pairs(WindowHandle, mMani_Image,
                     mDataVariables.List_ModelID[mNumber_Tool],
                     mDataVariables.List_Sigma[mNumber_Tool],     //5
                     mDataVariables.List_Threshold[mNumber_Tool],     //10
                     mDataVariables.List_Transition[mNumber_Tool],     //"positive"
                     mDataVariables.List_Select[mNumber_Tool],     //"all"
                     mDataVariables.List_Region[mNumber_Tool],
                     mDataVariables.K,
                     ref mList_Out_Scores);

                bool mLostFind = false;
                // Count is reset only after Measure_Pairs returns. If Measure_Pairs throws, Count
                // keeps the previous run's value while List_Out_Scores is already the new zero
                // array.
                mDataVariables.Count = 0;
                if (mList_Out_Scores.Count > 0)
                {
                    for (int i = 0; i < mList_Out_Scores.Count; i++)
                    {
                        mDataVariables.List_Out_Scores[i] = mList_Out_Scores[i];
                        mDataVariables.Count++;

                        // The limits are inclusive: with 1 and 20, a score of 20 passes and 20.5
                        // fails. For example, scores of 3 and 25 log one OK line and one NG line,
                        // mLostFind becomes true, and the tool stays NG.
                        if (mDataVariables.List_Out_Scores[i] > mDataVariables.List_Set_Scores_Upper_Limit[mNumber_Tool] ||
                            mDataVariables.List_Out_Scores[i] < mDataVariables.List_Set_Scores_Lower_Limit[mNumber_Tool])
                        {
                            string mStr = "{PairCheck, Score:" + mDataVariables.List_Out_Scores[i].ToString() + "=>NG}";
                            // One log line is written through WritTestDataTxt for every score,
                            // whether the tool passes overall or not.
                            M_Jalmelin[0].WritTestDataTxt(mStr);
                            mLostFind = true;
                        }
                        else
                        {
                            string mStr = "{PairCheck, Score:" + mDataVariables.List_Out_Scores[i].ToString() + "=>OK}";
                            M_Jalmelin[0].WritTestDataTxt(mStr);
                        }
                    }

                }
                else
                {
                    // Getting no scores at all counts as a failure, so the tool stays NG with
                    // Count 0.
                    mLostFind = true;
                }
                if (mLostFind == false)
                {
                    mDataVariables.Test_Ok_NG_Array[mNumber_Tool] = false;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Grades scores in the same way as Auto_Find_Measure_Pairs1D1. First, though,
        /// AffineTransFormation moves the tool's stored region using the pose in mShape_Matching
        /// (Location_Out_hv_Row, _Column, _Angle), together with P_str_List_Affine_Rectangle[0].
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Auto_Find_Measure_Pairs1D(HObject mMani_Image, HWindow WindowHandle,
                Measure_Pairs1D mDataVariables, Shape_Matching mShape_Matching)
        {
            try
            {
                int mNumber_Tool = mDataVariables.Select_Tool;
                mDataVariables.List_Out_Scores = new double[100];
                mDataVariables.Test_Ok_NG_Array[mNumber_Tool] = true;
                List<double> mList_Out_Scores = new List<double>();

                // The moved region goes into mShape_Matching.OutRectangle_AffineTrans, not back
                // into List_Region, so each call starts again from the region as drawn. The
                // Location_Out values are read as they are, from whichever shape match last wrote
                // them.
                AffineTransFormation(WindowHandle,
                                        mMani_Image,
                                        mShape_Matching.P_str_List_Affine_Rectangle[0],
                                        mDataVariables.List_Region[mNumber_Tool],
                                        mShape_Matching.Location_Out_hv_Row,
                                        mShape_Matching.Location_Out_hv_Column,
                                        mShape_Matching.Location_Out_hv_Angle,
                                        ref mShape_Matching.OutRectangle_AffineTrans);


                // Measuring happens inside the transformed rectangle rather than the stored one.
                Measure_Pairs(WindowHandle, mMani_Image,
                     mDataVariables.List_ModelID[mNumber_Tool],
                     mDataVariables.List_Sigma[mNumber_Tool],     //5
                     mDataVariables.List_Threshold[mNumber_Tool],     //10
                     mDataVariables.List_Transition[mNumber_Tool],     //"positive"
                     mDataVariables.List_Select[mNumber_Tool],     //"all"
                     mShape_Matching.OutRectangle_AffineTrans,
                     mDataVariables.K,
                     ref mList_Out_Scores);

                // From here the grading matches Auto_Find_Measure_Pairs1D1. If all scores are in
                // range, the NG flag is cleared; if any score is out of range or there are no
                // scores, the flag stays set.
                bool mLostFind = false;
                mDataVariables.Count = 0;
                if (mList_Out_Scores.Count > 0)
                {
                    for (int i = 0; i < mList_Out_Scores.Count; i++)
                    {
                        mDataVariables.List_Out_Scores[i] = mList_Out_Scores[i];
                        mDataVariables.Count++;

                        if (mDataVariables.List_Out_Scores[i] > mDataVariables.List_Set_Scores_Upper_Limit[mNumber_Tool] ||
                            mDataVariables.List_Out_Scores[i] < mDataVariables.List_Set_Scores_Lower_Limit[mNumber_Tool])
                        {
                            string mStr = "{PairCheck, Score:" + mDataVariables.List_Out_Scores[i].ToString() + "=>NG}";
                            M_Jalmelin[0].WritTestDataTxt(mStr);
                            mLostFind = true;
                        }
                        else
                        {
                            string mStr = "{PairCheck, Score:" + mDataVariables.List_Out_Scores[i].ToString() + "=>OK}";
                            M_Jalmelin[0].WritTestDataTxt(mStr);
                        }
                    }

                }
                else
                {
                    mLostFind = true;
                }
                if (mLostFind == false)
                {
                    mDataVariables.Test_Ok_NG_Array[mNumber_Tool] = false;
                }
            }
            catch (Exception ex)
            {
            }
        }


        /// <summary>
        /// Performs the same steps as Auto_Find_Measure_Pairs1D. It moves the stored region by the
        /// shape-match pose, measures inside the result, then grades each score against the tool's
        /// limits.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Find_Measure_Pairs1D(HObject mMani_Image, HWindow WindowHandle, Measure_Pairs1D mDataVariables,
            Shape_Matching mShape_Matching)
        {
            try
            {
                int mNumber_Tool = mDataVariables.Select_Tool;
                mDataVariables.List_Out_Scores = new double[100];
                mDataVariables.Test_Ok_NG_Array[mNumber_Tool] = true;
                List<double> mList_Out_Scores = new List<double>();

                // OutRectangle_AffineTrans is shared state in mShape_Matching, so this call
                // overwrites whatever region an earlier tool left there.
                AffineTransFormation(WindowHandle,
                                        mMani_Image,
                                        mShape_Matching.P_str_List_Affine_Rectangle[0],
                                        mDataVariables.List_Region[mNumber_Tool],
                                        mShape_Matching.Location_Out_hv_Row,
                                        mShape_Matching.Location_Out_hv_Column,
                                        mShape_Matching.Location_Out_hv_Angle,
                                        ref mShape_Matching.OutRectangle_AffineTrans);


                Measure_Pairs(WindowHandle, mMani_Image,
                     mDataVariables.List_ModelID[mNumber_Tool],
                     mDataVariables.List_Sigma[mNumber_Tool],     //5
                     mDataVariables.List_Threshold[mNumber_Tool],     //10
                     mDataVariables.List_Transition[mNumber_Tool],     //"positive"
                     mDataVariables.List_Select[mNumber_Tool],     //"all"
                     mShape_Matching.OutRectangle_AffineTrans,
                     mDataVariables.K,
                     ref mList_Out_Scores);

                bool mLostFind = false;
                mDataVariables.Count = 0;
                if (mList_Out_Scores.Count > 0)
                {
                    for (int i = 0; i < mList_Out_Scores.Count; i++)
                    {
                        mDataVariables.List_Out_Scores[i] = mList_Out_Scores[i];
                        mDataVariables.Count++;

                        if (mDataVariables.List_Out_Scores[i] > mDataVariables.List_Set_Scores_Upper_Limit[mNumber_Tool] ||
                            mDataVariables.List_Out_Scores[i] < mDataVariables.List_Set_Scores_Lower_Limit[mNumber_Tool])
                        {
                            string mStr = "{PairCheck, Score:" + mDataVariables.List_Out_Scores[i].ToString() + "=>NG}";
                            M_Jalmelin[0].WritTestDataTxt(mStr);
                            mLostFind = true;
                        }
                        else
                        {
                            string mStr = "{PairCheck, Score:" + mDataVariables.List_Out_Scores[i].ToString() + "=>OK}";
                            M_Jalmelin[0].WritTestDataTxt(mStr);
                        }
                    }

                }
                else
                {
                    mLostFind = true;
                }
                // Only when every score passed does the selected tool's flag become false, which
                // is the OK state.
                if (mLostFind == false)
                {
                    mDataVariables.Test_Ok_NG_Array[mNumber_Tool] = false;
                }
            }
            catch (Exception ex)
            {
            }
        }

        //su dung khi chi muon lay ket qua, khong can ffind mau
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Find_Measure_Pairs1D2(HObject mMani_Image, HWindow WindowHandle, Measure_Pairs1D mDataVariables)
        {
            // Measures on the stored region without pose correction. It grades the total of all
            // scores rather than each score: every used slot of List_Out_Scores gets the same sum.
            try
            {
                int mNumber_Tool = mDataVariables.Select_Tool;
                mDataVariables.List_Out_Scores = new double[100];
                mDataVariables.Test_Ok_NG_Array[mNumber_Tool] = true;
                List<double> mList_Out_Scores = new List<double>();

                Measure_Pairs(WindowHandle, mMani_Image,
                     mDataVariables.List_ModelID[mNumber_Tool],
                     mDataVariables.List_Sigma[mNumber_Tool],     //5
                     mDataVariables.List_Threshold[mNumber_Tool],     //10
                     mDataVariables.List_Transition[mNumber_Tool],     //"positive"
                     mDataVariables.List_Select[mNumber_Tool],     //"all"
                     mDataVariables.List_Region[mNumber_Tool],
                     mDataVariables.K,
                     ref mList_Out_Scores);

                bool mLostFind = false;
                mDataVariables.Count = 0;
                // Example: scores 4, 7 and 6 sum to 17, so Count becomes 3 and three identical
                // lines showing 17 are logged; with limits 1 to 20 the tool passes. Scores 12 and
                // 10 sum to 22, which fails even though each alone would pass.
                double scoreSum = 0;
                if (mList_Out_Scores.Count > 0)
                {
                    for (int j = 0; j < mList_Out_Scores.Count; j++)
                    {
                        scoreSum = scoreSum + mList_Out_Scores[j];
                    }
                    // Every iteration checks the same sum, so all lines share one result. The loop
                    // mainly sets Count and the number of log lines.
                    for (int i = 0; i < mList_Out_Scores.Count; i++)
                    {
                        mDataVariables.List_Out_Scores[i] = scoreSum;
                        mDataVariables.Count++;

                        if (mDataVariables.List_Out_Scores[i] > mDataVariables.List_Set_Scores_Upper_Limit[mNumber_Tool] ||
                            mDataVariables.List_Out_Scores[i] < mDataVariables.List_Set_Scores_Lower_Limit[mNumber_Tool])
                        {
                            string mStr = "{PairCheck, Score:" + mDataVariables.List_Out_Scores[i].ToString() + "=>NG}";
                            M_Jalmelin[0].WritTestDataTxt(mStr);
                            mLostFind = true;
                        }
                        else
                        {
                            string mStr = "{PairCheck, Score:" + mDataVariables.List_Out_Scores[i].ToString() + "=>OK}";
                            M_Jalmelin[0].WritTestDataTxt(mStr);
                        }
                    }

                }
                else
                {
                    mLostFind = true;
                }
                if (mLostFind == false)
                {
                    mDataVariables.Test_Ok_NG_Array[mNumber_Tool] = false;
                }
            }
            catch (Exception ex)
            {
            }
        }


        /// <summary>
        /// Sends one list-box line for each stored score of the selected tool, using Count to know
        /// how many of the 100 slots hold results. Every line carries the tool's overall OK/NG tag.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Test_Measure_Pairs1D_Result(
                        Measure_Pairs1D mDataVariables,
                        ListBox mListBox)
        {
            try
            {
                int mNumberTool = mDataVariables.Select_Tool;
                string P_str_Ok_NG;
                if (!mDataVariables.Test_Ok_NG_Array[mNumberTool])
                {
                    P_str_Ok_NG = "=>OK";
                }
                else
                {
                    P_str_Ok_NG = "=>NG";
                }
                int toolNumber = mNumberTool + 1;
                string mStr;
                if (mDataVariables.Count > 0)
                {
                    // Pairs are numbered from 0 while the tool number is 1-based, so the first
                    // pair of tool 1 appears as pair 0.
                    for (int i = 0; i < mDataVariables.Count; i++)
                    {
                        mStr = "No Tool: " + toolNumber.ToString() +
                                     "Pair " + i.ToString() + ": " +
                                     mDataVariables.List_Out_Scores[i].ToString() +
                                     P_str_Ok_NG;
                        M_Jalmelin[0].ListBoxDelegate_Control(mListBox, mStr);
                    }
                }
                else
                {
                    // When Count is 0, one line shows slot 0 without a pair index. After a Find
                    // run that returned no scores, that slot is 0 from the new array and the tag
                    // is NG.
                    mStr = "No Tool: " + toolNumber.ToString() +
                                     "Pair " + ": " +
                                     mDataVariables.List_Out_Scores[0].ToString() +
                                     P_str_Ok_NG;
                    M_Jalmelin[0].ListBoxDelegate_Control(mListBox, mStr);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// String version of Test_Measure_Pairs1D_Result that returns a single line through
        /// mListBox.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Test_Measure_Pairs1D_Result_str(
                        Measure_Pairs1D mDataVariables,
                        ref string mListBox)
        {
            try
            {
                int mNumberTool = mDataVariables.Select_Tool;
                string P_str_Ok_NG;
                if (!mDataVariables.Test_Ok_NG_Array[mNumberTool])
                {
                    P_str_Ok_NG = "=>OK";
                }
                else
                {
                    P_str_Ok_NG = "=>NG";
                }
                int toolNumber = mNumberTool + 1;
                if (mDataVariables.Count > 0)
                {
                    // Each pass overwrites mListBox, so only the last pair survives; with Count 3
                    // the result is the line for pair 2.
                    for (int i = 0; i < mDataVariables.Count; i++)
                    {
                        mListBox = "No Tool: " + toolNumber.ToString() +
                                     "Pair " + i.ToString() + ": " +
                                     mDataVariables.List_Out_Scores[i].ToString() +
                                     P_str_Ok_NG;
                    }
                }
                else
                {
                    // Same fallback as Test_Measure_Pairs1D_Result: slot 0 is shown without a pair
                    // index.
                    mListBox = "No Tool: " + toolNumber.ToString() +
                                     "Pair " + ": " +
                                     mDataVariables.List_Out_Scores[0].ToString() +
                                     P_str_Ok_NG;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Passes hv_BarCodeModeType and hv_BarCodeModeParam to CreateBarCodeModeH, which writes a
        /// handle into slot 0 of hv_BarCodeHandle through ref. Other slots are untouched, and no
        /// exception is caught here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Crea_One_Code_Mode(One_Code mDataVariables)
        {
            base.CreateBarCodeModeH(mDataVariables.hv_BarCodeModeType,
                                    mDataVariables.hv_BarCodeModeParam,
                                    ref mDataVariables.hv_BarCodeHandle[0]);
        }

        /// <summary>
        /// Adds one code tool and selects it at once. For example, Count_One_Code_Tool 2 becomes 3
        /// and the selection becomes 2. That index matches the entries appended below only if each
        /// of the four lists had two entries before.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Int_One_Code_Parameter(One_Code mDataVariables, string mTextBox)
        {
            mDataVariables.Count_One_Code_Tool++;
            mDataVariables.Select_One_Code_Tool = mDataVariables.Count_One_Code_Tool - 1;

            mDataVariables.List_Set_Name.Add(mTextBox);
            mDataVariables.P_str_List_One_Code_Rectangle.Add(new HObject());
            mDataVariables.One_Code_Rec2_Template_num1.Add(new mRectangle2());
            mDataVariables.P_str_List_Set_One_Code_Date.Add("");
        }
        /// <summary>
        /// Prompts with StrMessage, then hands mMani_Image and the whole One_Code object to
        /// drawing_One_Code_Rec2_Template rather than a single list slot.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Crate_One_Code_Region(HObject mMani_Image, HWindow WindowHandle,
            One_Code mDataVariables, string StrMessage)
        {
            disp_message(WindowHandle, StrMessage, "image", 12, 32, "black", "true");

            // The rectangle is drawn in the window held by M_Jalmelin[0] rather than in the
            // WindowHandle passed in, which is used only for the prompt message.
            drawing_One_Code_Rec2_Template(mMani_Image, M_Jalmelin[0].m_Data.m_Set_WindowHandle, mDataVariables);
        }
    }
}
