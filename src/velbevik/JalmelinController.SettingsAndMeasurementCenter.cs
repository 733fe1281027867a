/*
 * Stores and loads machine settings as key/value entries in a settings file, and manages a list of
 * measurement tools held in a Measurement_Center. Most Save/Read pairs build the path from the
 * data ini directory plus string table entry 120, and build keys from string table entries with a
 * camera number or name appended, so a Read finds what the matching Save wrote only when both are
 * given the same arguments. Each Read catches any exception and puts fixed defaults in place of
 * every value it returns. The measurement methods keep parallel lists indexed by Select_Tool and
 * go through the base class and M_Jalmelin[0]. Tool lists are filled by
 * Int_Measurement_Center_Parameter, models are built by Create, results are produced by Find, and
 * jalmelin_Distance_Sl_2D_1 then reads the results of tools 0 and 1.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DSELight;
using Global1;
using HalconDotNet;
using ImageControClass;
using ImageVariableClass;
using StringLookup;

namespace velbevik
{
public partial class JalmelinController : ImageControCs
{
    /// <summary>
    /// Reads five doubles for one camera, each keyed by a string table entry with the camera number
    /// appended. For camera 2 the first key is the text of entry 1428 followed by "2". If any read
    /// or conversion throws, the catch sets all five outputs to their defaults, including values
    /// that were already read.
    /// </summary>
    public void Read_Di_parameters(int CameraName, out double Upper_Limit, out double List_Lower_Limit,out double Upper_Limit1, out double List_Lower_Limit1,out double k)
    {
        try
        {
            // Global.str and Global.strOne are shared fields that every method here recomputes
            // before use. ContentReader is given only the file name without extension, while
            // WriteIni is also given the full path.
            Global.str = Global.gGetDataIniDirPath() + StringTable.GetString(120);
            Global.strOne = System.IO.Path.GetFileNameWithoutExtension(Global.str);
            Upper_Limit = Convert.ToDouble(Global.ContentReader(Global.strOne, StringTable.GetString(1428) + CameraName.ToString(), ""));
            List_Lower_Limit = Convert.ToDouble(Global.ContentReader(Global.strOne, StringTable.GetString(1454) + CameraName.ToString(), ""));
            Upper_Limit1 = Convert.ToDouble(Global.ContentReader(Global.strOne, StringTable.GetString(1490) + CameraName.ToString(), ""));
            List_Lower_Limit1 = Convert.ToDouble(Global.ContentReader(Global.strOne, StringTable.GetString(1518) + CameraName.ToString(), ""));

            k = Convert.ToDouble(Global.ContentReader(Global.strOne, StringTable.GetString(1556) + CameraName.ToString(), ""));

        }
        catch (Exception ex)
        {
            // The defaults are 1000 for each upper limit and 1 for each lower limit and for k. An
            // out parameter must be assigned on every path, so each one is set here.
            Upper_Limit = 1000;
            List_Lower_Limit = 1;
            Upper_Limit1 = 1000;
            List_Lower_Limit1 = 1;
            k = 1;
        }
    }

    /// <summary>
    /// Writes the X and Y values under entries 1562 and 1580 with the camera number appended.
    /// Read_camera_Xizui reads these same keys back.
    /// </summary>
    public void Save_camera_Xizui(int CameraName,  double X_xizui, double Y_xizui)
    {
        Global.str = Global.gGetDataIniDirPath() + StringTable.GetString(120);
        Global.strOne = System.IO.Path.GetFileNameWithoutExtension(Global.str);
        Global.WriteIni(Global.strOne, StringTable.GetString(1562) + CameraName.ToString(), X_xizui.ToString(), Global.str);
        Global.WriteIni(Global.strOne, StringTable.GetString(1580) + CameraName.ToString(), Y_xizui.ToString(), Global.str);

    }

    /// <summary>
    /// The values are passed by ref, so on any failure both are overwritten with 0 and the caller's
    /// earlier values are lost.
    /// </summary>
    public void Read_camera_Xizui(int CameraName,ref double X_xizui, ref double Y_xizui)
    {
        try
        {
            Global.str = Global.gGetDataIniDirPath() + StringTable.GetString(120);
            Global.strOne = System.IO.Path.GetFileNameWithoutExtension(Global.str);
            X_xizui = Convert.ToDouble(Global.ContentReader(Global.strOne, StringTable.GetString(1562) + CameraName.ToString(), ""));
            Y_xizui = Convert.ToDouble(Global.ContentReader(Global.strOne, StringTable.GetString(1580) + CameraName.ToString(), ""));

        }
        catch (Exception ex)
        {
            X_xizui = 0;
            Y_xizui = 0;
        }
    }

    /// <summary>
    /// Each key is an entry text, then the camera number, then Name. Camera 1 with Name "A" gives
    /// the text of entry 1598 followed by "1A".
    /// </summary>
    public void Save_Calibration(int CameraName, string Name, CPoint XY)
    {
        Global.str = Global.gGetDataIniDirPath() + StringTable.GetString(120);
        Global.strOne = System.IO.Path.GetFileNameWithoutExtension(Global.str);
        Global.WriteIni(Global.strOne, StringTable.GetString(1598) + CameraName.ToString() + Name, XY.x.ToString(), Global.str);
        Global.WriteIni(Global.strOne, StringTable.GetString(1604) + CameraName.ToString() + Name, XY.y.ToString(), Global.str);
    }

    /// <summary>
    /// If x converts but y then throws, the catch still resets x to 0, so the point is either fully
    /// read or all zero.
    /// </summary>
    public void Read_Calibration(int CameraName, string Name, ref CPoint XY)
    {
        try
        {
            Global.str = Global.gGetDataIniDirPath() + StringTable.GetString(120);
            Global.strOne = System.IO.Path.GetFileNameWithoutExtension(Global.str);
            XY.x = Convert.ToDouble(Global.ContentReader(Global.strOne, StringTable.GetString(1598) + CameraName.ToString() + Name, ""));
            XY.y = Convert.ToDouble(Global.ContentReader(Global.strOne, StringTable.GetString(1604) + CameraName.ToString() + Name, ""));
        }
        catch (Exception ex)
        {
            XY.x = 0;
            XY.y = 0;
        }
    }


    /// <summary>
    /// Name is used as the key exactly as given, with no camera suffix. A null NameDate throws from
    /// ToString(), and the exception is not caught here.
    /// </summary>
    public void Save_Date_Name(string Name, string NameDate)
    {
        Global.str = Global.gGetDataIniDirPath() + StringTable.GetString(120);
        Global.strOne = System.IO.Path.GetFileNameWithoutExtension(Global.str);
        Global.WriteIni(Global.strOne, Name, NameDate.ToString(), Global.str);
    }

    /// <summary>
    /// Returns the raw stored text with no conversion. On an exception the result is an empty
    /// string.
    /// </summary>
    public void Read_Date_Name(string Name, ref string NameDate)
    {
        try
        {
            Global.str = Global.gGetDataIniDirPath() + StringTable.GetString(120);
            Global.strOne = System.IO.Path.GetFileNameWithoutExtension(Global.str);
            NameDate = Global.ContentReader(Global.strOne, Name, "");
        }
        catch (Exception ex)
        {
            NameDate = "";
        }
    }
    public void Save_Date_Name_Mes(string NamePath,string Name, string NameDate)
    {
        // Writes to the file under NamePath that Read_Date_Name_Mes reads, built from entry 1610.
        Global.str2 = NamePath + StringTable.GetString(1610);
        // This method uses the separate fields str2 and strOne2, so Global.str and Global.strOne
        // keep their earlier values.
        Global.strOne2 = System.IO.Path.GetFileNameWithoutExtension(Global.str2);
        Global.WriteIni(Global.strOne2, Name, NameDate.ToString(), Global.str2);
    }

    public void Read_Date_Name_Mes(string NamePath ,string Name, ref string NameDate)
    {
        try
        {
            // Reads from NamePath plus entry 1610, the same file that Save_Date_Name_Mes writes
            // to.
            Global.str = NamePath + StringTable.GetString(1610);
            Global.strOne = System.IO.Path.GetFileNameWithoutExtension(Global.str);
            NameDate = Global.ContentReader(Global.strOne, Name, "");
        }
        catch (Exception ex)
        {
            NameDate = "";
        }
    }

    /// <summary>
    /// The keys carry no camera or name suffix, so the settings file holds one start position for
    /// all cameras. It stores x, y and z of XY plus the camera and laser heights.
    /// </summary>
    public void Save_Iint_Pos(CPoint XY,double Cam_Height_Z, double Laser_Height_Z)
    {

        Global.str = Global.gGetDataIniDirPath() + StringTable.GetString(120);
        Global.strOne = System.IO.Path.GetFileNameWithoutExtension(Global.str);
        Global.WriteIni(Global.strOne, StringTable.GetString(1638), XY.x.ToString(), Global.str);
        Global.WriteIni(Global.strOne, StringTable.GetString(1656), XY.y.ToString(), Global.str);
        Global.WriteIni(Global.strOne, StringTable.GetString(1674), XY.z.ToString(), Global.str);
        Global.WriteIni(Global.strOne, StringTable.GetString(1692), Cam_Height_Z.ToString(), Global.str);
        Global.WriteIni(Global.strOne, StringTable.GetString(1720), Laser_Height_Z.ToString(), Global.str);
    }
    /// <summary>
    /// Writes only the three coordinate keys that Save_Iint_Pos also writes. The two height keys
    /// are not written, so the stored heights stay as they were.
    /// </summary>
    public void Save_Iint_Pos1(CPoint XY)
    {

        Global.str = Global.gGetDataIniDirPath() + StringTable.GetString(120);
        Global.strOne = System.IO.Path.GetFileNameWithoutExtension(Global.str);
        Global.WriteIni(Global.strOne, StringTable.GetString(1638), XY.x.ToString(), Global.str);
        Global.WriteIni(Global.strOne, StringTable.GetString(1656), XY.y.ToString(), Global.str);
        Global.WriteIni(Global.strOne, StringTable.GetString(1674), XY.z.ToString(), Global.str);
    }
    /// <summary>
    /// Reads the five keys written by Save_Iint_Pos. Any failure sets all five values to 0.
    /// </summary>
    public void Read_Iint_Pos(ref CPoint XY, ref double Cam_Height_Z, ref double Laser_Height_Z)
    {
        try
        {
            Global.str = Global.gGetDataIniDirPath() + StringTable.GetString(120);
            Global.strOne = System.IO.Path.GetFileNameWithoutExtension(Global.str);

            XY.x = Convert.ToDouble(Global.ContentReader(Global.strOne, StringTable.GetString(1638) , ""));
            XY.y = Convert.ToDouble(Global.ContentReader(Global.strOne, StringTable.GetString(1656) , ""));
            XY.z = Convert.ToDouble(Global.ContentReader(Global.strOne, StringTable.GetString(1674) , ""));
            Cam_Height_Z = Convert.ToDouble(Global.ContentReader(Global.strOne, StringTable.GetString(1692) , ""));
            Laser_Height_Z = Convert.ToDouble(Global.ContentReader(Global.strOne, StringTable.GetString(1720) , ""));
        }
        catch (Exception ex)
        {
            XY.x = 0;
            XY.y = 0;
            XY.z = 0;
            Cam_Height_Z = 0;
            Laser_Height_Z = 0;
        }
    }
    /// <summary>
    /// Reads only the coordinate keys, so it pairs with either Save method. Any failure sets x, y
    /// and z to 0.
    /// </summary>
    public void Read_Iint_Pos1(ref CPoint XY)
    {
        try
        {
            Global.str = Global.gGetDataIniDirPath() + StringTable.GetString(120);
            Global.strOne = System.IO.Path.GetFileNameWithoutExtension(Global.str);

            XY.x = Convert.ToDouble(Global.ContentReader(Global.strOne, StringTable.GetString(1638), ""));
            XY.y = Convert.ToDouble(Global.ContentReader(Global.strOne, StringTable.GetString(1656), ""));
            XY.z = Convert.ToDouble(Global.ContentReader(Global.strOne, StringTable.GetString(1674), ""));
        }
        catch (Exception ex)
        {
            XY.x = 0;
            XY.y = 0;
            XY.z = 0;
        }
    }


    /// <summary>
    /// Each speed key is an entry text with Name appended, so each Name has its own pair of slow
    /// and fast speeds.
    /// </summary>
    public void Save_Manual_Speed(string Name, Motor_Speed speed)
    {
        Global.str = Global.gGetDataIniDirPath() + StringTable.GetString(120);
        Global.strOne = System.IO.Path.GetFileNameWithoutExtension(Global.str);
        Global.WriteIni(Global.strOne, StringTable.GetString(1752) + Name, speed.Low_speed.ToString(), Global.str);
        Global.WriteIni(Global.strOne, StringTable.GetString(1774) + Name, speed.Fast_speed.ToString(), Global.str);
    }

    public void Read_Manual_Speed(string Name, ref Motor_Speed speed)
    {
        try
        {
            Global.str = Global.gGetDataIniDirPath() + StringTable.GetString(120);
            Global.strOne = System.IO.Path.GetFileNameWithoutExtension(Global.str);
            speed.Low_speed = Convert.ToDouble(Global.ContentReader(Global.strOne, StringTable.GetString(1752) + Name, ""));
            speed.Fast_speed = Convert.ToDouble(Global.ContentReader(Global.strOne, StringTable.GetString(1774) + Name, ""));
        }
        catch (Exception ex)
        {
            // When a read fails, both speeds fall back to 1, not 0.
            speed.Low_speed = 1;
            speed.Fast_speed = 1;
        }
    }

    public void Save_Auto_Speed( double speed)
    {
        Global.str = Global.gGetDataIniDirPath() + StringTable.GetString(120);
        Global.strOne = System.IO.Path.GetFileNameWithoutExtension(Global.str);
        // A single key with no suffix, so only one automatic speed is stored per settings file.
        Global.WriteIni(Global.strOne, StringTable.GetString(1798), speed.ToString(), Global.str);
    }

    public void Read_Auto_Speed( ref double speed)
    {
        try
        {
            Global.str = Global.gGetDataIniDirPath() + StringTable.GetString(120);
            Global.strOne = System.IO.Path.GetFileNameWithoutExtension(Global.str);
            speed = Convert.ToDouble(Global.ContentReader(Global.strOne, StringTable.GetString(1798), ""));
        }
        catch (Exception ex)
        {
            // Any read or parse failure gives a speed of 1.
            speed = 1;
        }
    }

    public bool Int_Light_Erial_Open(string COM)
    {
        // The port name is set before Open is called, so that Open uses the COM port passed in.
        // The method returns whatever Open reports.
        LightController.mLightSp.Sp.PortName = COM;
        return LightController.mLightSp.Open();
    }
    public void OpenPower(int open)
    {
        // Passes the call straight to LightController; this class adds no logic of its own.
        LightController.OpenPower(open);
    }

    public void ClosePower(int open)
    {
        LightController.ClosePower(open);
    }

    public void SetLight(int Select, int nu)
    {
        LightController.SetLight(Select, nu);

    }

    /// <summary>
    /// Appends one item to each of the seven parallel lists and raises Count_Tool by one, so index
    /// i in every list belongs to the same tool. The new tool starts with lengths 100 and 5, sigma
    /// 1 and threshold 10. Its handles are empty tuples until Create fills them.
    /// </summary>
    public void Int_Measurement_Center_Parameter(Measurement_Center mDataVariables, string mtextbox)
    {
        mDataVariables.Count_Tool++;
        mDataVariables.List_Set_Name.Add(mtextbox);
        mDataVariables.List_hv_MetrologyHandle.Add(new HTuple());
        mDataVariables.List_hv_ArrayMetro1.Add(new HTuple());
        mDataVariables.List_MeasureLength1.Add(100);
        mDataVariables.List_MeasureLength2.Add(5);
        mDataVariables.List_MeasureSigma.Add(1);
        mDataVariables.List_MeasureThreshold.Add(10);
    }

    public void Delete_Measurement_Center_Select(Measurement_Center mDataVariables)
    {
        // Count_Tool is lowered before any removal. A Select_Tool outside the list range therefore
        // throws from RemoveAt after the count has already changed. Select_Tool itself is not
        // adjusted after the removal.
        mDataVariables.Count_Tool--;
        int selectedTool = mDataVariables.Select_Tool;
        mDataVariables.List_Set_Name.RemoveAt(selectedTool);
        mDataVariables.List_hv_MetrologyHandle.RemoveAt(selectedTool);
        mDataVariables.List_hv_ArrayMetro1.RemoveAt(selectedTool);
        mDataVariables.List_MeasureLength1.RemoveAt(selectedTool);
        mDataVariables.List_MeasureLength2.RemoveAt(selectedTool);
        mDataVariables.List_MeasureSigma.RemoveAt(selectedTool);
        mDataVariables.List_MeasureThreshold.RemoveAt(selectedTool);
    }

    public void Create_Measurement_Center(HObject mMani_Image, HWindow WindowHandle, Measurement_Center mDataVariables)//给定测量卡尺参数用
    {
        int aSelect_Tool = mDataVariables.Select_Tool;
        // Passes the selected tool's four parameters to the base class. The base class writes the
        // new handles into the shared scratch fields hv_MetrologyHandle and hv_ArrayMetro1.
        base.Create_Measurementcenter2(WindowHandle, mMani_Image, mDataVariables.List_MeasureLength1[aSelect_Tool], mDataVariables.List_MeasureLength2[aSelect_Tool],
            mDataVariables.List_MeasureSigma[aSelect_Tool], mDataVariables.List_MeasureThreshold[aSelect_Tool], out mDataVariables.hv_MetrologyHandle, out mDataVariables.hv_ArrayMetro1);
        // The scratch fields are copied into the lists because Find and Ref read the handles from
        // the lists at Select_Tool, not from the scratch fields.
        mDataVariables.List_hv_MetrologyHandle[aSelect_Tool] = mDataVariables.hv_MetrologyHandle;
        mDataVariables.List_hv_ArrayMetro1[aSelect_Tool] = mDataVariables.hv_ArrayMetro1;
    }

    public void Create_Measurement_Center2D(HObject mMani_Image, HWindow WindowHandle, Measurement_Center mDataVariables)//给定2D测量卡尺参数用
    {
        int aSelect_Tool = mDataVariables.Select_Tool;
        // Works like Create_Measurement_Center, but builds the model with
        // Create_Measurementcenter3. The Find_Measurement_Center2D path reads the result from the
        // lists.
        base.Create_Measurementcenter3(WindowHandle, mMani_Image, mDataVariables.List_MeasureLength1[aSelect_Tool], mDataVariables.List_MeasureLength2[aSelect_Tool],
            mDataVariables.List_MeasureSigma[aSelect_Tool], mDataVariables.List_MeasureThreshold[aSelect_Tool], out mDataVariables.hv_MetrologyHandle, out mDataVariables.hv_ArrayMetro1);
        mDataVariables.List_hv_MetrologyHandle[aSelect_Tool] = mDataVariables.hv_MetrologyHandle;
        mDataVariables.List_hv_ArrayMetro1[aSelect_Tool] = mDataVariables.hv_ArrayMetro1;
    }


    public void Jalmelin_Measurementcenter_SetMetrologyModelParam(Measurement_Center mDataVariables,
        Shape_Matching mShape_Matching)
    {
        int aSelect_Tool = mDataVariables.Select_Tool;
        // Always uses the first affine rectangle from the shape match, whatever tool is selected.
        // The result is stored only at the selected index.
        base.Measurementcenter_SetMetrologyModelParam(mShape_Matching.P_str_List_Affine_Rectangle[0], out mDataVariables.hv_MetrologyHandle);
        mDataVariables.List_hv_MetrologyHandle[aSelect_Tool] = mDataVariables.hv_MetrologyHandle;
    }

    public void jalmelin_Measurementcenter_AlignMetrologyModel(Measurement_Center mDataVariables, Shape_Matching mShape_Matching)
    {
        int aSelect_Tool = mDataVariables.Select_Tool;
        // Loads the selected tool's stored handle into the scratch field. The model is then
        // aligned with the row, column and angle of the shape match, and the result is written
        // back to the list.
        mDataVariables.hv_MetrologyHandle = mDataVariables.List_hv_MetrologyHandle[aSelect_Tool];
        base.Measurementcenter_AlignMetrologyModel(mShape_Matching.Location_Out_hv_Row, mShape_Matching.Location_Out_hv_Column, mShape_Matching.Location_Out_hv_Angle, out mDataVariables.hv_MetrologyHandle);
        mDataVariables.List_hv_MetrologyHandle[aSelect_Tool] = mDataVariables.hv_MetrologyHandle;
    }

    public void Ref_2D_Measurement_Center(Measurement_Center mDataVariables)
    {
        try
        {
            int aSelect_Tool = mDataVariables.Select_Tool;
            mDataVariables.hv_MetrologyHandle = mDataVariables.List_hv_MetrologyHandle[aSelect_Tool];
            mDataVariables.hv_ArrayMetro1 = mDataVariables.List_hv_ArrayMetro1[aSelect_Tool];
            // The handle and array are passed by ref, so the base class can change the stored
            // model in place. Both are then copied back to the lists at the selected index.
            base.Create_Measurementcenter2_Ref(mDataVariables.Select_positive_negative, mDataVariables.Select_bicubic_bilinear_nearest_neighbor, mDataVariables.num_measures, mDataVariables.List_MeasureLength1[aSelect_Tool], mDataVariables.List_MeasureLength2[aSelect_Tool],
               mDataVariables.List_MeasureSigma[aSelect_Tool], mDataVariables.List_MeasureThreshold[aSelect_Tool], mDataVariables.measure_select, ref mDataVariables.hv_MetrologyHandle, ref mDataVariables.hv_ArrayMetro1);
            mDataVariables.List_hv_MetrologyHandle[aSelect_Tool] = mDataVariables.hv_MetrologyHandle;
            mDataVariables.List_hv_ArrayMetro1[aSelect_Tool] = mDataVariables.hv_ArrayMetro1;
        }
        catch (System.Exception)
        {
            // On any exception a message box shows entries 1820 and 314. The lists keep their
            // previous entries, but the scratch fields were already loaded from the lists.
            MessageBox.Show(StringTable.GetString(1820), StringTable.GetString(314));
            return;
        }
    }
    public void Find_Measurement_Center(HObject mMani_Image, HWindow WindowHandle, Measurement_Center mDataVariables, HTuple hv_CameraParameters, HTuple hv_CameraPose, int Set_Calibration)
    {
        try
        {
            int aSelect_Tool = mDataVariables.Select_Tool;
            // The flag is set to true before the work and reset to false only at the end. An
            // exception, which the empty catch swallows, therefore leaves the flag true.
            // Test_Ok_NG_Array must already hold an item at Select_Tool, because it is indexed
            // here and not appended to.
            mDataVariables.Test_Ok_NG_Array[aSelect_Tool] = true;
            List<double> mList_Row_Line = new List<double>();
            List<double> mList_Col_Line = new List<double>();
            // Always uses M_Jalmelin[0]. The calibration parameters, pose and Set_Calibration are
            // passed through unchanged, and the center and both angles are written straight into
            // the Out fields.
            M_Jalmelin[0].MeasurementCcenter(WindowHandle, mMani_Image, hv_CameraParameters, hv_CameraPose, Set_Calibration,
                mDataVariables.List_hv_MetrologyHandle[aSelect_Tool],
                mDataVariables.List_hv_ArrayMetro1[aSelect_Tool], out mList_Row_Line, out mList_Col_Line, out mDataVariables.Out_Row_Center, out mDataVariables.Out_Column_Center, out mDataVariables.Out_Angle, out mDataVariables.Out_Angle2);
            // Needs at least four row values and four column values. With fewer, the outputs
            // before the missing index are updated, the indexing throws, and the flag stays true.
            mDataVariables.Out_Row1 = mList_Row_Line[0];
            mDataVariables.Out_Row2 = mList_Row_Line[1];
            mDataVariables.Out_Row3 = mList_Row_Line[2];
            mDataVariables.Out_Row4 = mList_Row_Line[3];
            mDataVariables.Out_Column1 = mList_Col_Line[0];
            mDataVariables.Out_Column2 = mList_Col_Line[1];
            mDataVariables.Out_Column3 = mList_Col_Line[2];
            mDataVariables.Out_Column4 = mList_Col_Line[3];
            mDataVariables.Test_Ok_NG_Array[aSelect_Tool] = false;
        }
        catch (System.Exception)
        {

        }
    }

    public void Find_Measurement_Center2D(HObject mMani_Image, HWindow WindowHandle, Measurement_Center mDataVariables)
    {
        try
        {
            int aSelect_Tool = mDataVariables.Select_Tool;
            // Both the per-tool flag and Test_Ok_NG start true and are reset to false on success.
            mDataVariables.Test_Ok_NG_Array[aSelect_Tool] = true;
            mDataVariables.Test_Ok_NG = true;
            // Writes the parameters and the average row and column into arrays at the selected
            // index. These arrays must already be long enough to hold that index.
            M_Jalmelin[0].Metrology_object_measures2D(WindowHandle, mMani_Image,
                mDataVariables.List_hv_MetrologyHandle[aSelect_Tool],
                mDataVariables.List_hv_ArrayMetro1[aSelect_Tool], out mDataVariables.hv_MetParameter[aSelect_Tool], out mDataVariables.Array_Average_Row[aSelect_Tool], out mDataVariables.Array_Average_Cow[aSelect_Tool]);
            mDataVariables.Test_Ok_NG = false;
            mDataVariables.Test_Ok_NG_Array[aSelect_Tool] = false;
        }
        catch (System.Exception)
        {

        }
    }

    public void jalmelin_Distance_Sl_2D_1(HObject mMani_Image, HWindow WindowHandle, Measurement_Center mDataVariables, Edge_Parameter2 m_Edge_Parameter2)
    {
        try
        {
            // Set to true before any work so that a failure anywhere in the try leaves the flag
            // true; only the call to Distance_Sl_2D overwrites it through its ref argument.
            m_Edge_Parameter2.Test1_OK_NG = true;
            double[] mRow = new double[10];
            m_Edge_Parameter2.Test1_OK_NG = true;
            // Takes the average row and column of tool 0 and of tool 1, in that order.
            // Find_Measurement_Center2D must therefore have run for tools 0 and 1 before this
            // method.
            mRow[0] = mDataVariables.Array_Average_Row[0];
            mRow[1] = mDataVariables.Array_Average_Cow[0];
            mRow[2] = mDataVariables.Array_Average_Row[1];
            mRow[3] = mDataVariables.Array_Average_Cow[1];
            double[] mRow1 = new double[10];
            // Takes the first four values of tool 1's metrology parameters. If the tuple has fewer
            // than four values, TupleSelect throws and the catch leaves Test1_OK_NG true. Slots 4
            // to 9 of both arrays stay 0.
            mRow1[0] = (double)mDataVariables.hv_MetParameter[1].TupleSelect(0);
            mRow1[1] = (double)mDataVariables.hv_MetParameter[1].TupleSelect(1);
            mRow1[2] = (double)mDataVariables.hv_MetParameter[1].TupleSelect(2);
            mRow1[3] = (double)mDataVariables.hv_MetParameter[1].TupleSelect(3);
            // The measured distance and the pass flag come back through the ref arguments, judged
            // against the lower and upper limits of m_Edge_Parameter2 and its factor K.
            base.Distance_Sl_2D(WindowHandle, mRow, mRow1, 1, 100, 400, m_Edge_Parameter2.K,
                m_Edge_Parameter2.Measurement1_Lower_Limit, m_Edge_Parameter2.Measurement1_Upper_Limit,
                ref m_Edge_Parameter2.Out_Measurement1_Distance, ref m_Edge_Parameter2.Test1_OK_NG);
        }
        catch (System.Exception)
        {

        }
    }
}
}
