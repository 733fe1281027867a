/*
 * Location results are scored and formatted here, and the grayscale (NCC) matching tools are built
 * and edited. On the shape side, Auto_FindShapeMode runs every location tool and marks each as
 * failed (true) or passed (false), FindShapeMode_Dist checks the offset between two search results
 * against limits, and the Test_* methods turn the selected tool's result into one text line. On
 * the NCC side, Ncc_Matching holds parallel per-tool lists that Int_Ncc_Parameter appends to and
 * Delete_Ncc_Select removes from, indexed by Select_Tool. Region drawing works in pairs: a create
 * call opens a drawing object and stores its ID, and a matching read call turns it into a region
 * and clears the object. Crate_Ncc_Template then builds the model from Region_ModelID.
 */
using System;
using System.Windows.Forms;
using HalconDotNet;
using System.Runtime.CompilerServices;
using ImageVariableClass;
using SysDiagnostics = global::System.Diagnostics;
using DataVariables1;
using ImageControClass;
using System.Net.Sockets;


namespace velbevik
{
public partial class JalmelinController : ImageControClass.ImageControCs
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void FindShapeMode_Dist(HWindow m_hWindowHandle,
                            ImageVariableClass.Shape_Matching mDataVariables,
                            ImageVariableClass.Shape_Matching mDataVariables2, int Select)
    {
        // The flag starts as failed (true) and is cleared only when both offsets fall inside their
        // limits.
        mDataVariables2.Location_Test_Ok_NG_Array[Select] = true;


        // Distance_PP takes the first result's position, the second result's position and the
        // factor K, and writes the two offsets into DXY and DXY1 on the second object.
        Distance_PP(m_hWindowHandle, mDataVariables.Location_Out_hv_Row, mDataVariables.Location_Out_hv_Column,
              mDataVariables2.Location_Out_hv_Row, mDataVariables2.Location_Out_hv_Column, mDataVariables2.K,
              ref mDataVariables2.DXY, ref mDataVariables2.DXY1);
        // The check fails if either offset is outside its range. With upper 5 and lower -5 for
        // both, DXY 3 and DXY1 -6 fail because -6 < -5.
        if ((mDataVariables2.DXY > mDataVariables2.List_Set_Upper_Limit)
            || (mDataVariables2.DXY < mDataVariables2.List_Set_Lower_Limit)
            || (mDataVariables2.DXY1 > mDataVariables2.List_Set_Upper_Limit1)
            || (mDataVariables2.DXY1 < mDataVariables2.List_Set_Lower_Limit1))
        {
            // The failing branch and the passing branch show the same red text, so the screen
            // shows the values but not the verdict. The verdict is only in the flag.
            disp_message(m_hWindowHandle, "X轴：" + mDataVariables2.DXY.ToString()
                + "   Y轴：" + mDataVariables2.DXY1.ToString(),
                 m_Data.m_set_copy[mDataVariables.Select_Location_Tool].m_set, 300, 10, "red", "true");

        }
        else
        {
            // Only this branch marks the tool as passed.
            mDataVariables2.Location_Test_Ok_NG_Array[Select] = false;
            disp_message(m_hWindowHandle, "X轴：" + mDataVariables2.DXY.ToString() +
                "   Y轴：" + mDataVariables2.DXY1.ToString(),
                 m_Data.m_set_copy[mDataVariables.Select_Location_Tool].m_set, 300, 10, "red", "true");
        }
    }
    //基于形状定位函数.
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Auto_FindShapeMode(HObject mMani_Image, HWindow WindowHandle,
                                                 Shape_Matching mDataVariables)
    {
        // i always equals j; only i is used to index the per-tool lists.
        int i = 0;
        for (int j = 0; j < mDataVariables.Count_Location_Tool; j++)
        {
            i = j;
            try
            {
                // Each tool is marked failed before its search, so a tool whose search throws
                // stays failed.
                mDataVariables.Location_Test_Ok_NG_Array[i] = true;
                // The row, column, angle and score are shared output fields, so every tool
                // overwrites them. After the loop they hold the last tool's results, not the
                // selected tool's.
                M_Jalmelin[0].FindShapeModelOut(WindowHandle, mMani_Image,
                                         mDataVariables.P_str_List_Location_Rectangle[i],
                                         mDataVariables.P_str_List_Location_Angle_Start[i],
                                          mDataVariables.P_str_List_Location_Angle_Extent[i],
                                         mDataVariables.P_str_List_Location_ModelID[i],
                                         ref mDataVariables.Location_Out_hv_Row,
                                         ref mDataVariables.Location_Out_hv_Column,
                                         ref mDataVariables.Location_Out_hv_Angle,
                                         ref mDataVariables.Location_Out_Test_Scores);
                // The score is copied per tool because the shared field is overwritten on the next
                // pass. If the search throws, this copy is skipped and the old score stays.
                mDataVariables.P_str_List_Location_Out_Test_Scores[i] = mDataVariables.Location_Out_Test_Scores;
                // A tool passes when its score is equal to or greater than its own threshold. With
                // threshold 0.8, a score of 0.8 passes and 0.79 stays failed.
                if (mDataVariables.Location_Out_Test_Scores < mDataVariables.P_str_List_Location_Set_Test_Scores[i])
                {
                }
                else
                {
                    mDataVariables.Location_Test_Ok_NG_Array[i] = false;
                }
            }
            catch (Exception)
            {
            }
        }
    }

    //基于形状定位函数.
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Test_FindShapeModeResult(Shape_Matching mDataVariables, ListBox mListBox)
    {
        // Any exception, such as Select_Location_Tool being out of range, is swallowed and no line
        // is added.
        try
        {
            int m_Select = mDataVariables.Select_Location_Tool;
            string verdict;
            // A false flag means passed and a true flag means failed, the reverse of what the flag
            // name suggests.
            if (!mDataVariables.Location_Test_Ok_NG_Array[m_Select])
            {
                verdict = "通过";
            }
            else
            {
                verdict = "不通过";
            }
            // Tools are shown numbered from 1, so index 0 is printed as tool 1.
            int toolNumber = m_Select + 1;
                                   // The score comes from the per-tool list with five decimals,
                                   // for example 0.8 prints as 0.80000. Row, column and angle come
                                   // from the shared output fields, and TupleDeg converts the
                                   // angle from radians to degrees.
                                   string line = "定位工具：" + toolNumber.ToString() + " 相似度：" +
                                               mDataVariables.P_str_List_Location_Out_Test_Scores[m_Select].ToString("F5") + "." + " Row：" +
                                               mDataVariables.Location_Out_hv_Row + ";" +
                                               "Column：" + mDataVariables.Location_Out_hv_Column + ";" + "角度：" +
                                               mDataVariables.Location_Out_hv_Angle.TupleDeg() + ";" + "定位工具：" + ";" + verdict;
            // The line goes through the list-box helper on M_Jalmelin[0], not straight into
            // mListBox.
            M_Jalmelin[0].ListBoxDelegate_Control(mListBox, line);

        }
        catch (Exception)
        {
        }
    }
    //基于形状定位函数.
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Test_FindShapeModemessagge(Shape_Matching mDataVariables, ref string mListmess)
    {
        // On an exception mListmess keeps whatever value the caller passed in.
        try
        {
            int m_Select = mDataVariables.Select_Location_Tool;
            string verdict;
            if (!mDataVariables.Location_Test_Ok_NG_Array[m_Select])
            {
                verdict = "通过";
            }
            else
            {
                verdict = "不通过";
            }
            int toolNumber = m_Select + 1;
            // The text is the same as in Test_FindShapeModeResult, but it goes back through the
            // ref parameter instead of into a list box.
            string line = "定位工具：" + toolNumber.ToString() + " 相似度：" +
                                          mDataVariables.P_str_List_Location_Out_Test_Scores[m_Select].ToString("F5") + "." + " Row：" +
                                          mDataVariables.Location_Out_hv_Row + ";" + "Column：" +
                                          mDataVariables.Location_Out_hv_Column + ";" + "角度：" +
                                          mDataVariables.Location_Out_hv_Angle.TupleDeg() + ";" + "定位工具：" + ";" + verdict;
            mListmess = line;

        }
        catch (Exception)
        {
        }
    }
    //基于形状定位函数.
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Test_FindShapeModeResult2(Shape_Matching mDataVariables, string caption,
                                                     ref string strdmess)
    {
        // Unlike the two methods above, a failure writes a fixed marker into strdmess, so the
        // caller always gets a new value.
        try
        {
            int m_Select = mDataVariables.Select_Location_Tool;
            string verdict;
            if (!mDataVariables.Location_Test_Ok_NG_Array[m_Select])
            {
                verdict = "通过";
            }
            else
            {
                verdict = "不通过";
            }
            int toolNumber = m_Select + 1;
            // caption replaces the fixed tool caption at the start of the line. The rest of the text
            // is the same as in the methods above.
            string line = caption + toolNumber.ToString() + " 相似度：" +
                                          mDataVariables.P_str_List_Location_Out_Test_Scores[m_Select].ToString("F5") + "." + " Row：" +
                                          mDataVariables.Location_Out_hv_Row + ";" + "Column：" +
                                          mDataVariables.Location_Out_hv_Column + ";" + "角度：" +
                                          mDataVariables.Location_Out_hv_Angle.TupleDeg() + ";" + "定位工具：" + ";" + verdict;
            strdmess = line;

        }
        catch (Exception)
        {
            // This text means "exception". It replaces any line that was partly built.
            strdmess = "异常";
        }
    }

    //灰度匹配参数.
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Int_Ncc_Parameter(Ncc_Matching mDataVariables, string toolName)
    {

        // The new tool's index is the old count. With two tools, Count_Tool becomes 3 and
        // Select_Tool becomes 2, which is the slot each Add below creates.
        mDataVariables.Count_Tool++;
        mDataVariables.Select_Tool = mDataVariables.Count_Tool - 1;
        // Every per-tool list must get exactly one entry here so that all lists stay the same
        // length. Delete_Ncc_Select removes from the same set of lists.
        mDataVariables.Location_Rec1_Area.Add(new mRectangle1());
        mDataVariables.Location_Rec1_Area[mDataVariables.Select_Tool].column1 = 0;
        mDataVariables.Location_Rec1_Area[mDataVariables.Select_Tool].column2 = 0;
        mDataVariables.Location_Rec1_Area[mDataVariables.Select_Tool].row1 = 0;
        mDataVariables.Location_Rec1_Area[mDataVariables.Select_Tool].row2 = 0;

        // The template rectangle starts as all zeros: centre, angle phi and both half-lengths.
        mDataVariables.Location_Rec2_Template_num1.Add(new mRectangle2());
        mDataVariables.Location_Rec2_Template_num1[mDataVariables.Select_Tool].row1 = 0;
        mDataVariables.Location_Rec2_Template_num1[mDataVariables.Select_Tool].column1 = 0;
        mDataVariables.Location_Rec2_Template_num1[mDataVariables.Select_Tool].length1 = 0;
        mDataVariables.Location_Rec2_Template_num1[mDataVariables.Select_Tool].length2 = 0;
        mDataVariables.Location_Rec2_Template_num1[mDataVariables.Select_Tool].phi = 0;


        // The Add only makes the slot. The next lines replace its contents with a new empty
        // object.
        mDataVariables.List_Region.Add(new HObject());
        HObject ho_EmptyObject;
        HOperatorSet.GenEmptyObj(out ho_EmptyObject);
        // The same empty object is stored in both List_Region and P_str_List_Affine_Rectangle
        // until a drawing step replaces them.
        mDataVariables.List_Region[mDataVariables.Select_Tool] = ho_EmptyObject;

        mDataVariables.List_ModelID.Add(new HTuple());
        // The model ID slot is null until Crate_Ncc_Template or Crate_Ncc_Template_Edit stores a
        // real ID, so code that reads it first must handle null.
        mDataVariables.List_ModelID[mDataVariables.Select_Tool] = null;


        mDataVariables.P_str_List_Affine_Rectangle.Add(new HObject());
        mDataVariables.P_str_List_Affine_Rectangle[mDataVariables.Select_Tool] = ho_EmptyObject;
        mDataVariables.List_Set_Name.Add(toolName);
        // Default search angles are start -5 and extent 200, which Crate_Ncc_Template passes to
        // Create_Ncc_ModelH.
        mDataVariables.List_Angle_Start.Add(-5);
        mDataVariables.List_Angle_Extent.Add(200);
        // Default values: score threshold 0.8, OK flag 0 (no model yet), gray range 20 to 253,
        // feature range 500 to 999999999, and light value 110.
        mDataVariables.List_Set_Test_Scores.Add(0.8);
        mDataVariables.List_int_Set_OK.Add(0);
        mDataVariables.List_Set_Gray_level_Min.Add(20);
        mDataVariables.List_Set_Gray_level_Max.Add(253);
        mDataVariables.List_Set_Features_Min.Add(500);
        mDataVariables.List_Set_Features_Max.Add(999999999);
        mDataVariables.P_str_List_Location_Light_Aisle1.Add(110);

    }
    //灰度匹配删除使用
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Delete_Ncc_Select(Ncc_Matching mDataVariables)
    {
        // The entry at Select_Tool is removed from each of the same 15 lists that
        // Int_Ncc_Parameter appends to. Select_Tool itself is not changed, so the caller must pick
        // a valid index before the lists are indexed again.
        mDataVariables.Count_Tool--;
        int m_Select = mDataVariables.Select_Tool;
        mDataVariables.List_int_Set_OK.RemoveAt(m_Select);
        mDataVariables.List_Region.RemoveAt(m_Select);
        mDataVariables.List_ModelID.RemoveAt(m_Select);
        mDataVariables.List_Set_Name.RemoveAt(m_Select);
        mDataVariables.List_Angle_Start.RemoveAt(m_Select);
        mDataVariables.List_Angle_Extent.RemoveAt(m_Select);
        mDataVariables.List_Set_Test_Scores.RemoveAt(m_Select);
        mDataVariables.List_Set_Gray_level_Min.RemoveAt(m_Select);
        mDataVariables.List_Set_Gray_level_Max.RemoveAt(m_Select);
        mDataVariables.List_Set_Features_Min.RemoveAt(m_Select);
        mDataVariables.List_Set_Features_Max.RemoveAt(m_Select);
        mDataVariables.P_str_List_Location_Light_Aisle1.RemoveAt(m_Select);
        mDataVariables.Location_Rec1_Area.RemoveAt(m_Select);
        mDataVariables.Location_Rec2_Template_num1.RemoveAt(m_Select);
        mDataVariables.P_str_List_Affine_Rectangle.RemoveAt(m_Select);
    }
    //定位的 矩形1创建
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Crate_Ncc_Region3(HObject mMani_Image, HWindow WindowHandle,
                                                Ncc_Matching mDataVariables,
                                               string StrMessage)
    {
        // The prompt is drawn in window coordinates at row 12, column 32.
        disp_message(WindowHandle, StrMessage, "window", 12, 32, "red", "true");
        // The user draws an axis-aligned rectangle, and the result goes into the shared
        // Region_Rectangle field.
        DrawRectangle1templateL(WindowHandle, mMani_Image,
                                 "rectangle1", "red", ref mDataVariables.Region_Rectangle);
        // This writes to the newest tool (Count_Tool - 1), not to Select_Tool, so it is meant to
        // run right after Int_Ncc_Parameter.
        int m_Select = mDataVariables.Count_Tool - 1;
        // The OK flag is reset to 0 because the search region has changed and the tool has no
        // matching model yet.
        mDataVariables.List_int_Set_OK[m_Select] = 0;
        mDataVariables.List_Region[m_Select] = mDataVariables.Region_Rectangle;
    }
    //灰度匹配矩形1创建
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Crate_Ncc_Template_Region(HObject mMani_Image, HWindow WindowHandle,
                                                Ncc_Matching mDataVariables,
                                               string StrMessage)
    {
        disp_message(WindowHandle, StrMessage, "window", 12, 32, "red", "true");
        // The rotated rectangle becomes the model region. It is not stored in any per-tool list,
        // so it only takes effect when a template is built from Region_ModelID.
        DrawRectangle2area(WindowHandle, mMani_Image, "rectangle2", ref mDataVariables.Region_Area);
        mDataVariables.Region_ModelID = mDataVariables.Region_Area;

    }
    //定位的矩形1显示
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Get_Ncc_Rectangle1_D(HWindow WindowHandle, Ncc_Matching mDataVariables, int fontsize, string str_Message)
    {
        try
        {
            int m_Select = mDataVariables.Select_Tool;
            // The region is rebuilt from the stored Rectangle1 data and shown with the given font
            // size and message, then written back to the selected tool.
            Rectangle1template_D(WindowHandle, mDataVariables.Rectangle1, fontsize, str_Message, ref mDataVariables.Region_Rectangle);
            mDataVariables.List_Region[m_Select] = mDataVariables.Region_Rectangle;
        }
        catch (Exception)
        {
        }
    }
    //定位的矩形1编辑使用
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Crate_Ncc_Region_Edit(HObject mMani_Image, HWindow WindowHandle,
                                                Ncc_Matching mDataVariables,
                                               string StrMessage)
    {
        disp_message(WindowHandle, StrMessage, "window", 12, 32, "red", "true");
        DrawRectangle1templateL(WindowHandle, mMani_Image,
                                 "rectangle1", "red", ref mDataVariables.Region_Rectangle);
        int m_Select = mDataVariables.Select_Tool;
        mDataVariables.List_Region[m_Select] = mDataVariables.Region_Rectangle;
    }
    //灰度匹配矩形1模板显示
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Get__Ncc_Rectangle2_D(HObject mMani_Image, HWindow WindowHandle, Ncc_Matching mDataVariables,
                                                 int SelectToo, int fontsize, string str_Message)
    {
        try
        {
            int m_Select = mDataVariables.Select_Tool;
            // SelectToo chooses which Rectangle1 entry to rebuild, while the result is stored at
            // Select_Tool. These two indexes can differ.
            Rectangle2template_D(WindowHandle, mDataVariables.Rectangle1, SelectToo, fontsize, str_Message, ref mDataVariables.Region_Area);
            mDataVariables.P_str_List_Affine_Rectangle[m_Select] = mDataVariables.Region_Area;
            mDataVariables.Region_ModelID = mDataVariables.Region_Area;
            // The model is rebuilt at once from the restored region, which also sets the tool's OK
            // flag to 1.
            Crate_Ncc_Template(mMani_Image, WindowHandle, mDataVariables);
        }
        catch (Exception )
        {
            // Any failure while restoring the region or building the model shows this message
            // ("region add error, please add again").
            System.Windows.Forms.MessageBox.Show("添加区域错误，请重新添加！");
        }
    }
    //灰度匹配矩形1模板编辑使用
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Crate_Ncc_Template_Region_Edit(HObject mMani_Image, HWindow WindowHandle,
                                                Ncc_Matching mDataVariables,
                                               string StrMessage)
    {
        disp_message(WindowHandle, StrMessage, "window", 12, 32, "red", "true");
        // Same as Crate_Ncc_Template_Region. The edited region only replaces the model once
        // Crate_Ncc_Template_Edit runs.
        DrawRectangle2area(WindowHandle, mMani_Image, "rectangle2", ref mDataVariables.Region_Area);
        mDataVariables.Region_ModelID = mDataVariables.Region_Area;

    }
    //匹配的Ncc算法参数
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Crate_Ncc_Grayscale_binarization(HObject mMani_Image, HWindow WindowHandle,
                                                Ncc_Matching mDataVariables)
    {
        int m_Select = mDataVariables.Select_Tool;
        // This thresholds Region_Area with the selected tool's gray and feature limits and
        // replaces Region_ModelID with the result. It has to run after the template region is set
        // and before the template is built, or the model uses the plain rectangle.
        Grayscale_Binarization(WindowHandle, mMani_Image, mDataVariables.Region_Area,
          mDataVariables.List_Set_Gray_level_Min[m_Select],
         mDataVariables.List_Set_Gray_level_Max[m_Select],
         mDataVariables.List_Set_Features_Min[m_Select],
          mDataVariables.List_Set_Features_Max[m_Select],
          ref mDataVariables.Region_ModelID
        );
    }
    //定位的Ncc Model矩形1
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Create_Region_Ncc(HObject mMani_Image, HWindow WindowHandle,
                                                Ncc_Matching mDataVariables,
                                               string StrMessage)
    {
        disp_message(WindowHandle, StrMessage, "window", 12, 32, "red", "true");
        // This only opens an editable drawing object. Crate_Ncc_Region_END must be called
        // afterwards to read it back and clear it.
        drawing_Ncc_Region(mMani_Image, WindowHandle, mDataVariables);
    }
    //灰度匹配矩形1
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void drawing_Ncc_Region(HObject mMani_Image, HWindow WindowHandle, Ncc_Matching mDataVariables)
    {
        int m_Select = mDataVariables.Select_Tool;
        // The drawing object starts at the tool's stored rectangle, which is all zeros for a new
        // tool. Its ID is kept in Location_Area_DrawID until it is read back.
        create_drawing_object_rectangle1_user1(mMani_Image, WindowHandle,
                mDataVariables.Location_Rec1_Area[m_Select].row1, mDataVariables.Location_Rec1_Area[m_Select].column1,
        mDataVariables.Location_Rec1_Area[m_Select].row2, mDataVariables.Location_Rec1_Area[m_Select].column2, "red", 1,
         ref mDataVariables.Location_Area_DrawID);
    }
    //灰度匹配矩形1
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Crate_Ncc_Region_END(HObject mMani_Image, HWindow WindowHandle,
                                                Ncc_Matching mDataVariables,
                                               string StrMessage)
    {
        // Ends the edit that Create_Region_Ncc started.
        Get_Ncc_Area_rectangle1(WindowHandle, mDataVariables);
    }
    //矩形1函数
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Get_Ncc_Area_rectangle1(HWindow WindowHandle, Ncc_Matching mDataVariables)
    {
        try
        {
            int m_Select = mDataVariables.Select_Tool;
            // The edited corners are written into Location_Rec1_Area at the selected index, and
            // the region is built from that list, so the stored rectangle and the region always
            // match.
            Get_drawing_object_rectangle1_user1(mDataVariables.Location_Area_DrawID, m_Select, ref mDataVariables.Location_Rec1_Area);
            Rectangle1template(WindowHandle, mDataVariables.Location_Rec1_Area, m_Select, ref mDataVariables.Region_Rectangle);
            mDataVariables.List_Region[m_Select] = mDataVariables.Region_Rectangle;
            // Clearing comes last. If an earlier step throws, the exception is swallowed and the
            // drawing object stays open.
            Clear_drawing_object_user1(ref mDataVariables.Location_Area_DrawID);
        }
        catch (Exception)
        {
        }
    }
    //灰度矩形1匹配区Model
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Crate_Ncc_Region1(HObject mMani_Image, HWindow WindowHandle,
                                                Ncc_Matching mDataVariables,
                                               string StrMessage)
    {
        disp_message(WindowHandle, StrMessage, "window", 12, 32, "red", "true");
        // This draws in the window stored in M_Jalmelin[0].m_Data, not in the WindowHandle passed in.
        drawing_Ncc_Rec_Template(mMani_Image, M_Jalmelin[0].m_Data.m_Set_WindowHandle, mDataVariables);
    }
    //匹配区模板矩形  
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void drawing_Ncc_Rec_Template(HObject mMani_Image, HWindow WindowHandle, Ncc_Matching mDataVariables)
    {
        int m_Select = mDataVariables.Select_Tool;
        // The rotated rectangle starts at the stored centre, angle phi and half-lengths. Its ID is
        // kept in Location_Template_DrawID for Crate_Ncc_Roi_Region.
        create_drawing_object_rectangle2_user1(mMani_Image, WindowHandle, mDataVariables.Location_Rec2_Template_num1[m_Select].row1, mDataVariables.Location_Rec2_Template_num1[m_Select].column1,
                        mDataVariables.Location_Rec2_Template_num1[m_Select].phi, mDataVariables.Location_Rec2_Template_num1[m_Select].length1,
                           mDataVariables.Location_Rec2_Template_num1[m_Select].length2, "red", 1, ref mDataVariables.Location_Template_DrawID);
    }
    //灰度匹配矩形1
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Crate_Ncc_Roi_Region(HObject mMani_Image, HWindow WindowHandle,
                                                Ncc_Matching mDataVariables,
                                               string StrMessage)
    {
        // Ends the edit that Crate_Ncc_Region1 started. There is no exception handling, so errors
        // reach the caller.
        Get_Ncc_ROI_Template_rectangle1(mMani_Image, WindowHandle, mDataVariables);
    }
    //灰度匹配模板区
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Get_Ncc_ROI_Template_rectangle1(HObject mMani_Image, HWindow WindowHandle, Ncc_Matching mDataVariables)
    {
        int m_Select = mDataVariables.Select_Tool;
        // The edited rectangle is saved into the template list first, and the region is then built
        // from that saved entry.
        Get_drawing_object_rectangle2_user1(mDataVariables.Location_Template_DrawID, m_Select, ref mDataVariables.Location_Rec2_Template_num1);
        Rectangle2template(WindowHandle, mDataVariables.Location_Rec2_Template_num1, m_Select, ref mDataVariables.Region_Area);
        // The same region becomes both the model region and the tool's affine rectangle. A later
        // grayscale binarization replaces only Region_ModelID.
        mDataVariables.Region_ModelID = mDataVariables.Region_Area;
        mDataVariables.P_str_List_Affine_Rectangle[m_Select] = mDataVariables.Region_Area;
        Clear_drawing_object_user1(ref mDataVariables.Location_Template_DrawID);
    }
    //Ncc灰度图像匹配函数.
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Crate_Ncc_Template(HObject mMani_Image, HWindow WindowHandle,
                                                Ncc_Matching mDataVariables)
    {
        int m_Select = mDataVariables.Select_Tool;
        // The model is built from whatever Region_ModelID holds at that moment, the drawn
        // rectangle or its thresholded version, using the tool's angle start and extent.
        Create_Ncc_ModelH(WindowHandle, mMani_Image, mDataVariables.Region_ModelID, mDataVariables.List_Angle_Start[m_Select],
        mDataVariables.List_Angle_Extent[m_Select], ref mDataVariables.hv_ModelID);
        // The shared hv_ModelID is copied into the tool's slot, replacing the null left by
        // Int_Ncc_Parameter.
        mDataVariables.List_ModelID[m_Select] = mDataVariables.hv_ModelID;
        // A flag of 1 means the tool has a model. Crate_Ncc_Region3 sets it back to 0 when the
        // search region is redrawn.
        mDataVariables.List_int_Set_OK[m_Select] = 1;
    }
    //Ncc灰度图像匹配函数.
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Crate_Ncc_Template_Edit(HObject mMani_Image, HWindow WindowHandle,
                                                Ncc_Matching mDataVariables)
    {
        int m_Select = mDataVariables.Select_Tool;
        // Same as Crate_Ncc_Template, except that the OK flag is left as it was.
        Create_Ncc_ModelH(WindowHandle, mMani_Image, mDataVariables.Region_ModelID, mDataVariables.List_Angle_Start[m_Select],
        mDataVariables.List_Angle_Extent[m_Select], ref mDataVariables.hv_ModelID);
        mDataVariables.List_ModelID[m_Select] = mDataVariables.hv_ModelID;
    }

}
}
