/*
 * Manages a growable list of 2D-code tools on a QR_Code object. Int_QR_Code_Parameter appends a
 * tool and selects it, and the drawing pair teaches its rectangle into
 * P_str_List_QR_Code_Rectangle. Find_QR_Code, Find_QR_Code1 and Auto_Find_QR_Code search those
 * regions with FindDataCode2dH1 using every model in QR_Code_ModelID. Per-tool data and pass flags
 * go into lists indexed by tool. Auto_Find_QR_Code also writes each tool's data through
 * M_Jalmelin[0].WritTestDataTxt. Delete_QR_Code_Select removes the selected tool from the three
 * lists that Int_QR_Code_Parameter grows.
 */
using HalconDotNet;
using ImageControClass;
using ImageVariableClass;
using System.Runtime.CompilerServices;
using System;

namespace velbevik
{
    public partial class JalmelinController : ImageControCs
    {
        #region :::::::::::::::::QR 條碼管理自動比對數據常式::::::::::::::::

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Int_QR_Code_Parameter(QR_Code mDataVariables, string mTextBox)
        {
            mDataVariables.Count_QR_Code_Tool++;

            // The new tool becomes the selected one. For example, with two tools this call makes
            // Count_QR_Code_Tool 3 and Select_QR_Code_Tool 2.
            mDataVariables.Select_QR_Code_Tool = mDataVariables.Count_QR_Code_Tool - 1;

            // These three Add calls keep List_Set_Name, P_str_List_QR_Code_Rectangle and
            // QR_Code_Rec2_Template_num1 the same length as the count. Delete_QR_Code_Select
            // removes from the same three lists.
            mDataVariables.List_Set_Name.Add(mTextBox);

            mDataVariables.P_str_List_QR_Code_Rectangle.Add(new HObject());

            mDataVariables.QR_Code_Rec2_Template_num1.Add(new mRectangle2());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Crate_QR_Code_Region(HObject mMani_Image, HWindow WindowHandle, QR_Code mDataVariables, string StrMessage)
        {
            disp_message(WindowHandle, StrMessage, "image", 12, 32, "red", "false");

            // Draws on the window stored in M_Jalmelin[0], not on the WindowHandle argument, which
            // only gets the message.
            drawing_QR_Code_Rec2_Template(mMani_Image, M_Jalmelin[0].m_Data.m_Set_WindowHandle, mDataVariables);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void drawing_QR_Code_Rec2_Template(HObject mMani_Image, HWindow WindowHandle, QR_Code mDataVariables)
        {
            // Drawing starts from the selected tool's stored pose, which for a newly added tool is
            // a fresh mRectangle2.
            int Select_QR_Code_Tool = mDataVariables.Select_QR_Code_Tool;

            create_drawing_object_rectangle2_user1(mMani_Image, WindowHandle,
                    mDataVariables.QR_Code_Rec2_Template_num1[Select_QR_Code_Tool].row1,
                    mDataVariables.QR_Code_Rec2_Template_num1[Select_QR_Code_Tool].column1,
                    mDataVariables.QR_Code_Rec2_Template_num1[Select_QR_Code_Tool].phi,
                    mDataVariables.QR_Code_Rec2_Template_num1[Select_QR_Code_Tool].length1,
                    mDataVariables.QR_Code_Rec2_Template_num1[Select_QR_Code_Tool].length2, "red", 1, ref mDataVariables.QR_Code_Template_DrawID);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Get_QR_Code_Template_rectangle1(HObject mMani_Image, HWindow WindowHandle
                                                    , QR_Code mDataVariables

            )
        {

            int Select_QR_Code_Tool = mDataVariables.Select_QR_Code_Tool;

            // Must follow drawing_QR_Code_Rec2_Template, whose handle in QR_Code_Template_DrawID
            // is read here and then cleared. The selected entry is updated through the list passed
            // by ref.
            Get_drawing_object_rectangle2_user1(mDataVariables.QR_Code_Template_DrawID, Select_QR_Code_Tool, ref mDataVariables.QR_Code_Rec2_Template_num1);

            Clear_drawing_object_user1(ref mDataVariables.QR_Code_Template_DrawID);

            // The region is built from the list, so it can follow the clear. QR_Code_Rectangle is
            // reused by every tool, and only the list entry keeps this tool's region.
            Rectangle2template(WindowHandle, mDataVariables.QR_Code_Rec2_Template_num1, Select_QR_Code_Tool, ref mDataVariables.QR_Code_Rectangle);

            mDataVariables.P_str_List_QR_Code_Rectangle[Select_QR_Code_Tool] = mDataVariables.QR_Code_Rectangle; ////把資訊放進List  陣列吧

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Find_QR_Code1(HObject mMani_Image, HWindow WindowHandle
           , QR_Code mDataVariables,
            Shape_Matching mShape_Matching)
        {
            // Unlike Find_QR_Code, this path searches the taught region only after moving it by
            // the current shape-matching pose.
            int Select_QR_Code_Tool = mDataVariables.Select_QR_Code_Tool;

            int toolNumber = Select_QR_Code_Tool + 1;

            try
            {
                mDataVariables.P_str_List_QR_Code_Test_OK_NG[Select_QR_Code_Tool] = true;

                // P_str_List_Affine_Rectangle[0] is the reference, and the Location_Out values are
                // the pose from the last match. The moved region overwrites
                // mShape_Matching.OutRectangle_AffineTrans, which other _aff callers share.
                AffineTransFormation(WindowHandle, mMani_Image,
                    mShape_Matching.P_str_List_Affine_Rectangle[0],
                    mDataVariables.P_str_List_QR_Code_Rectangle[Select_QR_Code_Tool],
                                      mShape_Matching.Location_Out_hv_Row,
                                      mShape_Matching.Location_Out_hv_Column,
                                      mShape_Matching.Location_Out_hv_Angle,
                                      ref mShape_Matching.OutRectangle_AffineTrans);

                // This label starts with a t and is drawn before the search, whatever its result.
                // For example, index 1 prints as t條碼編號2-通過.
                Disp_rectangle1N4(WindowHandle,
                       mShape_Matching.OutRectangle_AffineTrans,
                       "green",
                    "t條碼編號" + toolNumber + "-通過");

                // All models in QR_Code_ModelID are passed together. Data and result land in the
                // shared Out_QR_Code_Date and QR_Code_Test_OK_NG before being copied to this
                // tool's slots.
                FindDataCode2dH1(WindowHandle, mMani_Image,
                    mShape_Matching.OutRectangle_AffineTrans,
                   mDataVariables.QR_Code_ModelID,
                     out mDataVariables.Out_QR_Code_Date,
                     out  mDataVariables.QR_Code_Test_OK_NG);

                mDataVariables.P_str_List_Out_QR_Code_Date[Select_QR_Code_Tool] = mDataVariables.Out_QR_Code_Date;
                // The next line overwrites this false at once, so the stored flag is the search
                // result. The true set at the start remains only if a swallowed exception cuts the
                // method short.
                mDataVariables.P_str_List_QR_Code_Test_OK_NG[Select_QR_Code_Tool] = false;
                mDataVariables.P_str_List_QR_Code_Test_OK_NG[Select_QR_Code_Tool] = mDataVariables.QR_Code_Test_OK_NG;

            }
            catch (Exception)
            {

            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Get_QR_Code(HObject mMani_Image, HWindow WindowHandle, QR_Code mDataVariables, int SelectToo, int fontsize, string str_Message)
        {
            int Select_QR_Code_Tool = mDataVariables.Select_QR_Code_Tool;

            mDataVariables.P_str_List_QR_Code_Test_OK_NG[Select_QR_Code_Tool] = true;

            // mMani_Image is not used. The region is built from Rectangle1 with SelectToo as the
            // index but stored at Select_QR_Code_Tool, so the two indexes are set independently.
            Rectangle2template_D(WindowHandle, mDataVariables.Rectangle1, SelectToo, fontsize, str_Message, ref mDataVariables.QR_Code_Rectangle);

            mDataVariables.P_str_List_QR_Code_Rectangle[Select_QR_Code_Tool] = mDataVariables.QR_Code_Rectangle;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Find_QR_Code(HObject mMani_Image, HWindow WindowHandle, QR_Code mDataVariables)
        {
            int Select_QR_Code_Tool = mDataVariables.Select_QR_Code_Tool;

            int toolNumber = Select_QR_Code_Tool + 1;

            try
            {
                mDataVariables.P_str_List_QR_Code_Test_OK_NG[Select_QR_Code_Tool] = true;

                Disp_rectangle1N4(WindowHandle,
                    mDataVariables.P_str_List_QR_Code_Rectangle[Select_QR_Code_Tool],
                    "green",
                    "條碼編號" + toolNumber + "-通過");

                // Searches the taught region as stored, with no pose correction.
                FindDataCode2dH1(WindowHandle, mMani_Image,
                    mDataVariables.P_str_List_QR_Code_Rectangle[Select_QR_Code_Tool],
                    mDataVariables.QR_Code_ModelID,
                     out mDataVariables.Out_QR_Code_Date,
                     out  mDataVariables.QR_Code_Test_OK_NG);

                mDataVariables.P_str_List_Out_QR_Code_Date[Select_QR_Code_Tool] = mDataVariables.Out_QR_Code_Date;
                mDataVariables.P_str_List_QR_Code_Test_OK_NG[Select_QR_Code_Tool] = false;
                // The final flag is the search result; the true from the start of the method
                // remains only after a swallowed exception.
                mDataVariables.P_str_List_QR_Code_Test_OK_NG[Select_QR_Code_Tool] = mDataVariables.QR_Code_Test_OK_NG;


            }
            catch (Exception)
            {

            }
        }

        // 自動找尋夾具上的條碼
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Auto_Find_QR_Code(HObject mMani_Image, HWindow WindowHandle, QR_Code mDataVariables)
        {
            // Runs every tool in order, whatever Select_QR_Code_Tool holds. With a count of zero
            // nothing runs and no line is written. Each tool has its own try, so one failure does
            // not stop the rest.
            for (int i = 0; i < mDataVariables.Count_QR_Code_Tool; i++)
            {
                try
                {
                    int Select_QR_Code_Tool = i;
                    int toolNumber = Select_QR_Code_Tool + 1;

                    mDataVariables.P_str_List_QR_Code_Test_OK_NG[Select_QR_Code_Tool] = true;

                    // This uses Disp_rectangle1N1, while the single-tool methods use
                    // Disp_rectangle1N4.
                    Disp_rectangle1N1(WindowHandle,
                        mDataVariables.P_str_List_QR_Code_Rectangle[Select_QR_Code_Tool],
                        "green",
                        "條碼編號" + toolNumber + "-通過");

                    FindDataCode2dH1(WindowHandle, mMani_Image,
                        mDataVariables.P_str_List_QR_Code_Rectangle[Select_QR_Code_Tool],
                        mDataVariables.QR_Code_ModelID,
                         out mDataVariables.Out_QR_Code_Date,
                         out  mDataVariables.QR_Code_Test_OK_NG);

                    mDataVariables.P_str_List_Out_QR_Code_Date[Select_QR_Code_Tool] = mDataVariables.Out_QR_Code_Date;
                    mDataVariables.P_str_List_QR_Code_Test_OK_NG[Select_QR_Code_Tool] = false;
                    mDataVariables.P_str_List_QR_Code_Test_OK_NG[Select_QR_Code_Tool] = mDataVariables.QR_Code_Test_OK_NG;

                    // Out_QR_Code_Date is shared scratch, but this tool's search has just set it,
                    // so the written text belongs to tool i.
                    M_Jalmelin[0].WritTestDataTxt(mDataVariables.Out_QR_Code_Date);

                }
                catch (Exception)
                {
                    // A failed read still writes its line, empty, so the lines keep tool order.
                    M_Jalmelin[0].WritTestDataTxt("");
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Delete_QR_Code_Select(QR_Code mDataVariables)
        {
            // Only the count and the three lists grown by Int_QR_Code_Parameter change here;
            // Select_QR_Code_Tool keeps its value.
            mDataVariables.Count_QR_Code_Tool--;

            int Select_QR_Code_Tool = mDataVariables.Select_QR_Code_Tool;

            mDataVariables.List_Set_Name.RemoveAt(Select_QR_Code_Tool);

            mDataVariables.QR_Code_Rec2_Template_num1.RemoveAt(Select_QR_Code_Tool);

            // Later tools shift down one place. For example, deleting index 1 of three moves the
            // old index 2 to index 1, so its label number becomes 2.
            mDataVariables.P_str_List_QR_Code_Rectangle.RemoveAt(Select_QR_Code_Tool);

        }


        #endregion
    }
}
