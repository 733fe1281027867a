/*
 * Manages the program's data files and the dated folders that hold saved images and file backups,
 * and keeps the per-tool parameter lists for position-matching tools in step. Every path is built
 * from a root folder returned by Global1.Global plus fixed pieces from StringLookup.StringTable,
 * so the file and image methods share those roots and their naming rules. The copy methods move
 * files between the data folder and dated folders under the copy root. The folder methods create
 * today's folder and prune old ones. The location-tool methods add, import, delete and edit one
 * entry, found through Shape_Matching.Select_Location_Tool, across many parallel lists that must
 * keep equal lengths.
 */
using System;
using System.IO;
using ImageControClass;
using System.Collections.Generic;
using ImageVariableClass;
using DataVariables1;
using DSELight;
using HalconDotNet;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace velbevik
{
  public partial class JalmelinController : ImageControCs
  {
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Read_File2(ListView Viewlist)
    {
      try
      {
        // The view is cleared first so repeated calls replace the rows instead of adding to them;
        // any exception is swallowed, so a failure part way leaves only the rows added so far.
        Viewlist.Items.Clear();
        var directory = new DirectoryInfo(Global1.Global.gGetDataFileDirPath());
        foreach (var file in directory.GetFiles(StringLookup.StringTable.GetString(558)))
        {
          string date = file.CreationTime.ToString();
          // Row numbers start at 1: the count before adding is 0 for the first file, and the
          // increment makes it 1.
          int rowNumber = Viewlist.Items.Count;
          rowNumber++;
          ListViewItem item = new ListViewItem(rowNumber.ToString());
          item.SubItems.Add(file.Name);
          item.SubItems.Add(date);
          Viewlist.Items.Add(item);
        }
      }
      catch(Exception)
      {

      }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Read_File_List(ref List<string> List_Name)
    {
      try
      {
        // A new list is assigned before the folder is read, so on failure the caller gets an empty
        // or partial list rather than its previous contents.
        List_Name = new List<string>();
        var directory = new DirectoryInfo(Global1.Global.gGetDataFileDirPath());
        foreach (var file in directory.GetFiles(StringLookup.StringTable.GetString(558)))
        {
          List_Name.Add(file.Name);
        }
      }
      catch (Exception)
      {

      }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void DelFileName(string str)
     {
      try
      {
        // The name is appended to the data folder path as given; failures are not rethrown but
        // logged as error text.
        string sDirPath = Global1.Global.gGetDataFileDirPath() + StringLookup.StringTable.GetString(494) + str;
        Global1.Global.DelFile(sDirPath);
      }
      catch (Exception)
      {
        Global1.Global.WriteErrorTxt(StringLookup.StringTable.GetString(572));
      }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void DelFileName2(string str)
    {
      try
      {
        // Same as DelFileName, but resolved against the copy root instead of the data folder.
        string sDirPath = Global1.Global.gGetDataCopyFileDirPath() + StringLookup.StringTable.GetString(494) + str;
        Global1.Global.DelFile(sDirPath);
      }
      catch (Exception)
      {
        Global1.Global.WriteErrorTxt(StringLookup.StringTable.GetString(572));
      }
    }
    #region Copy Files
    /// <summary>
    /// 複製檔案
    /// </summary>
    /// <param name="strd">程式名稱</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Copy_File(string strd)
    {
      // Takes the program name up to the last occurrence of table string 588 and adds table string
      // 600, so the duplicate sits beside the source in the same data folder; a name without
      // string 588 throws in GetRemoveSuffixString.
      string sRemString = GetRemoveSuffixString(strd, StringLookup.StringTable.GetString(588));
      string sSourceFile = Global1.Global.gGetDataFileDirPath() + StringLookup.StringTable.GetString(494) + strd;       //來源檔案
      string sTargetPath = Global1.Global.gGetDataFileDirPath() + StringLookup.StringTable.GetString(494) + sRemString + StringLookup.StringTable.GetString(600);      //檔案路徑
      bool bOverWrite = false;
      // An existing target is never replaced: the user is shown a message and nothing is copied.
      if (!(Global1.Global.If_File_Exists(sTargetPath)))
      {
        File.Copy(sSourceFile, sTargetPath, bOverWrite);
      }
      else
      {
        MessageBox.Show(StringLookup.StringTable.GetString(618));
      }
    }
    /// <summary>
    /// 複製檔案
    /// </summary>
    /// <param name="strd">程式名稱</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Copy_File3(string strd, ref string Name_Path)
    {
      // The copy root and today's subfolder are each created when missing, so the copy below has a
      // folder to write into.
      string sCopyDirPath = Global1.Global.gGetDataCopyFileDirPath();
      if (!Directory.Exists(sCopyDirPath))
      {
        Global1.Global.CreateFile(sCopyDirPath);
      }
      string sDayName, hour, minute, second, timeStamp;
      sDayName = DateTime.Now.ToString(StringLookup.StringTable.GetString(470));
      string sDirPath = Global1.Global.gGetDataCopyFileDirPath() + StringLookup.StringTable.GetString(494) + sDayName;
      if (!System.IO.Directory.Exists(sDirPath))
      {
        Global1.Global.CreateFile(sDirPath);
      }
      // Hour, minute and second are not zero-padded, so 9:05:07 gives "9", "5" and "7", each
      // preceded by table string 636.
      hour = (DateTime.Now).Hour.ToString();
      minute = (DateTime.Now).Minute.ToString();
      second = (DateTime.Now).Second.ToString();
      timeStamp = StringLookup.StringTable.GetString(636) + hour + StringLookup.StringTable.GetString(636) + minute + StringLookup.StringTable.GetString(636) + second;
      string sRemString = GetRemoveSuffixString(strd, StringLookup.StringTable.GetString(588));
      string sSourceFile = Global1.Global.gGetDataFileDirPath() + StringLookup.StringTable.GetString(494) + strd;       //來源檔案
      // Target is copy root, today's folder, then base name, time stamp and table string 588; two
      // copies of one file within the same second get the same path.
      string sTargetPath = Global1.Global.gGetDataCopyFileDirPath() + StringLookup.StringTable.GetString(494) + sDayName + StringLookup.StringTable.GetString(494) + sRemString + timeStamp + StringLookup.StringTable.GetString(588);  //檔案路徑

      // Name_Path is set before the copy, so the caller receives the path even if the copy throws.
      Name_Path = sTargetPath;
      bool bOverWrite = true;
      System.IO.File.Copy(sSourceFile, sTargetPath, bOverWrite);
    }
    /// <summary>
    /// 複製檔案
    /// </summary>
    /// <param name="strd">程式名稱</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Copy_File4(string strd, string Name_Path)
    {
      string sCopyDirPath = Global1.Global.gGetDataCopyFileDirPath();
      if (!Directory.Exists(sCopyDirPath))
      {
        Global1.Global.CreateFile(sCopyDirPath);
      }
      // Restores a backup made by Copy_File3: Name_Path is the backup's full path and strd is the
      // name it takes in the data folder.
      string sTargetPath = Global1.Global.gGetDataFileDirPath() + StringLookup.StringTable.GetString(494) + strd;  //檔案路徑
      bool bOverWrite = false;
      if (!(Global1.Global.If_File_Exists(sTargetPath)))
      {
        File.Copy(Name_Path, sTargetPath, bOverWrite);
      }
      else
      {
        MessageBox.Show(StringLookup.StringTable.GetString(618));
      }
    }
    /// <summary>
    /// 複製檔案
    /// </summary>
    /// <param name="strd">程式名稱</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public string Copy_File2(string strd)
    {
      // Returns only the full data-folder path of strd, but the base-name step still runs first,
      // so a name without table string 588 throws here as well.
      string sRemString = GetRemoveSuffixString(strd, StringLookup.StringTable.GetString(588));
      return Global1.Global.gGetDataFileDirPath() + StringLookup.StringTable.GetString(494) + strd;       //來源檔案
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Copy_And_Paste(string sourceFile, string strd)
    {
      string sRemString = GetRemoveSuffixString(strd, StringLookup.StringTable.GetString(588));
      // The target name is the base of strd plus table string 588, so a strd that already ends in
      // string 588 keeps its name; an existing target is reported, not replaced.
      string sTargetPath = Global1.Global.gGetDataFileDirPath() + StringLookup.StringTable.GetString(494) + sRemString + StringLookup.StringTable.GetString(588);      // 目地檔案
      bool bOverWrite = false;
      if (!(Global1.Global.If_File_Exists(sTargetPath)))
      {
        File.Copy(sourceFile, sTargetPath, bOverWrite);
      }
      else
      {
        MessageBox.Show(StringLookup.StringTable.GetString(618));
      }
    }
    #endregion
    //圖片檔案重新命名
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Edit_File(string str, string EditFile)
    {
      string sSpath = Global1.Global.gGetDataFileDirPath() + StringLookup.StringTable.GetString(494) + str;
      // The new name gets table string 588 appended, while the source name str is used exactly as
      // passed.
      string sTpath = Global1.Global.gGetDataFileDirPath() + StringLookup.StringTable.GetString(494) + EditFile + StringLookup.StringTable.GetString(588);
      // Two separate messages tell apart a missing source file and a target name already taken;
      // the file is moved only when the source exists and the target does not.
      if ((File.Exists(sSpath)))
      {
        if ((File.Exists(sTpath)))
        {
          MessageBox.Show(StringLookup.StringTable.GetString(642), StringLookup.StringTable.GetString(314), MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
        else
        {
          File.Move(sSpath, sTpath);
        }
      }
      else
      {
        MessageBox.Show(StringLookup.StringTable.GetString(676), StringLookup.StringTable.GetString(314), MessageBoxButtons.OK, MessageBoxIcon.Hand);
      }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetRemoveSuffixString(string str, string strrem)
    {
      // Cuts from the last occurrence of strrem to the end: "ab_cd_ef" with "_" gives "ab_cd". If
      // strrem is absent, LastIndexOf returns -1 and Remove throws ArgumentOutOfRangeException.
      return str.Remove(str.LastIndexOf(strrem));
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Copy_File_Cvs(string INPUTstrd, string COPY_Pth)
    {
      // The target path is COPY_Pth with table string 520 appended, so COPY_Pth must already hold
      // the folder and base name; an existing target is reported instead of copied over.
      string sTargetPath = COPY_Pth + StringLookup.StringTable.GetString(520);      //檔案路徑
      bool bOverWrite = true;
      if (!(Global1.Global.If_File_Exists(sTargetPath)))
      {
        File.Copy(INPUTstrd, sTargetPath, bOverWrite);
      }
      else
      {
        MessageBox.Show(StringLookup.StringTable.GetString(618));
      }
    }
    #region 圖片檔案
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void CreateFile_Srve_Image2()
    {
      try
      {
        // Today's folder name is the current date formatted with table string 470, the same format
        // the save and prune methods use, so they all resolve to the same folder.
        string nowDate = DateTime.Now.ToString(StringLookup.StringTable.GetString(470));
        string dayFolderPath = Global1.Global.gGetSrveimageDirPath() + StringLookup.StringTable.GetString(494) + nowDate;
        if ((!System.IO.Directory.Exists(dayFolderPath)))
        {
          //如果照片資料日期檔案不存在就新建立
          Global1.Global.CreateFile(dayFolderPath);
        }
      }
      catch (Exception)
      {

      }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void CreateFile_Srve_Image()
    {
      try
      {
        // Unlike CreateFile_Srve_Image2, this variant also prunes old day folders and reports any
        // failure to the user.
        string nowDate = DateTime.Now.ToString(StringLookup.StringTable.GetString(470));
        string dayFolderPath = Global1.Global.gGetSrveimageDirPath() + StringLookup.StringTable.GetString(494) + nowDate;
        if ((!System.IO.Directory.Exists(dayFolderPath)))
        {
          //如果照片資料日期檔案不存在就新建立
          Global1.Global.CreateFile(dayFolderPath);
        }
        //刪除日期過於久遠的檔案
        DeleteOldImageFolders();

      }
      catch (Exception err)
      {
        // The exception message is appended to the title text, not to the body.
        MessageBox.Show(StringLookup.StringTable.GetString(710), StringLookup.StringTable.GetString(314) + err.Message, MessageBoxButtons.OK, MessageBoxIcon.Hand);
      }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    void DeleteOldImageFolders()
    {
      // Today is formatted and parsed back through the same format as the folder names, so both
      // dates carry the same precision before they are compared.
      string nowDate = DateTime.Now.ToString(StringLookup.StringTable.GetString(470));
      var directory = new DirectoryInfo(Global1.Global.gGetSrveimageDirPath());
      foreach (var folder in directory.GetDirectories())
      {
        string folderName = folder.Name;
        // Every subfolder name must parse as a date; any other folder makes Convert.ToDateTime
        // throw, which ends the loop and reaches the message box in CreateFile_Srve_Image.
        DateTime folderDate = Convert.ToDateTime(folderName);
        DateTime today = Convert.ToDateTime(nowDate);
        double dayDiff = (today - folderDate).TotalDays;
        // Folders 15 or more days old are deleted with their contents: a folder from 15 days ago
        // gives 15.0 and goes, one from 14 days ago gives 14.0 and stays.
        if (dayDiff >= 15)
        {
          string folderPath = Global1.Global.gGetSrveimageDirPath() + StringLookup.StringTable.GetString(494) + folderName;
          Directory.Delete(folderPath, true);
        }
      }
    }
    /// <summary>
    /// 儲存影像資訊，需要有影像
    /// </summary>
    /// <param name="m_hWindowHandle"></param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Save_Window_Image(HWindow m_hWindowHandle, string OKname)
    {
      try
      {
        string hour, minute, second, timeStamp;
        hour = (DateTime.Now).Hour.ToString("00");
        minute = (DateTime.Now).Minute.ToString("00");
        second = (DateTime.Now).Second.ToString("00");
        string dayName = (DateTime.Now).ToString(StringLookup.StringTable.GetString(470));
        // Hour, minute and second are joined with two digits each and no separator, so 1:11:5
        // gives "011105" and 11:1:5 gives "110105".
        timeStamp = hour + minute + second;
        //影像路徑
        // This writes into today's folder under the image root. CreateFile_Srve_Image or
        // CreateFile_Srve_Image2 must have created that folder earlier today, or the write fails
        // and the empty catch hides the failure.
        string imagePath = Global1.Global.gGetSrveimageDirPath() + StringLookup.StringTable.GetString(494) + dayName + StringLookup.StringTable.GetString(494) + timeStamp + OKname + StringLookup.StringTable.GetString(734); // 影像路徑+副檔名
        // The file name is the time stamp, OKname and table string 734, so two saves within the
        // same second with the same OKname resolve to the same path.
        Write_Window_Image(m_hWindowHandle, StringLookup.StringTable.GetString(746), imagePath);
      }
      catch (Exception)
      {

      }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Save_Image_Mode(HObject ho_Image, string imageName)
    {
      string nowDate = DateTime.Now.ToString(StringLookup.StringTable.GetString(470));
      // The image goes into today's folder under the image root, so that folder must exist first,
      // as with Save_Window_Image.
      string savePath = Global1.Global.gGetSrveimageDirPath() + StringLookup.StringTable.GetString(494) + nowDate + StringLookup.StringTable.GetString(494) + imageName;
      Save_Image(ho_Image, savePath);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Write_Err_Image(HObject ho_Image, string Format, string StrPath)
    {
      // Ownership of the image passes to this method: it is disposed even when the caller still
      // holds the reference, and also when WriteImage throws.
      try
      {
        // The third argument is the fill color passed to HALCON's write_image.
        HOperatorSet.WriteImage(ho_Image, Format, 0, StrPath);
      }
      finally
      {
        ho_Image.Dispose();
      }
    }
    /// <summary>
    /// 儲存影像並釋放影像
    /// </summary>
    /// <param name="ho_Image"></param>
    /// <param name="Format"></param>
    /// <param name="StrPath"></param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Write_Err_Image1(HObject ho_Image, string Format, string StrPath)
    {
      try
      {
        // Same body as Write_Err_Image: the image is written and then always disposed, even when
        // the write throws.
        HOperatorSet.WriteImage(ho_Image, Format, 0, StrPath);
      }
      finally
      {
        ho_Image.Dispose();
      }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Window_Image(HWindow m_hWindowHandle, ref HObject ho_Image)
    {
      // The old image is released before DumpWindowImage replaces the reference, otherwise it
      // would stay unreleased; ho_Image must therefore not be null.
      ho_Image.Dispose();
      HOperatorSet.DumpWindowImage(out ho_Image, m_hWindowHandle);
    }
    #endregion
    #region 樣本存檔
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void CreateFile_Srve_Mode()
    {
      try
      {
        string nowDate = DateTime.Now.ToString(StringLookup.StringTable.GetString(470));
        // Builds today's folder under the copy root, the same folder Copy_File3 writes its backups
        // into.
        string dayFolderPath = Global1.Global.gGetDataCopyFileDirPath() + StringLookup.StringTable.GetString(494) + nowDate;
        if ((!System.IO.Directory.Exists(dayFolderPath)))
        {
          //如果照片資料日期檔案不存在就新建立
          Global1.Global.CreateFile(dayFolderPath);
        }
      }
      catch (Exception)
      {

      }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void CreateFile_Srve_Mode2()
    {
      try
      {
        string nowDate = DateTime.Now.ToString(StringLookup.StringTable.GetString(470));
        string dayFolderPath = Global1.Global.gGetDataCopyFileDirPath() + StringLookup.StringTable.GetString(494) + nowDate;
        if ((!System.IO.Directory.Exists(dayFolderPath)))
        {
          //如果照片資料日期檔案不存在就新建立
          Global1.Global.CreateFile(dayFolderPath);
        }
        //刪除日期過於久遠的檔案
        DeleteOldCopyFolders();

      }
      catch (Exception err)
      {
        MessageBox.Show(StringLookup.StringTable.GetString(710), StringLookup.StringTable.GetString(314) + err.Message, MessageBoxButtons.OK, MessageBoxIcon.Hand);
      }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    void DeleteOldCopyFolders()
    {
      string nowDate = DateTime.Now.ToString(StringLookup.StringTable.GetString(470));
      var directory = new DirectoryInfo(Global1.Global.gGetDataCopyFileDirPath());
      foreach (var folder in directory.GetDirectories())
      {
        string folderName = folder.Name;
        // As with image folders, a subfolder whose name is not a date throws and stops the
        // pruning; CreateFile_Srve_Mode2 then shows the error.
        DateTime folderDate = Convert.ToDateTime(folderName);
        DateTime today = Convert.ToDateTime(nowDate);
        double dayDiff = (today - folderDate).TotalDays;
        // A folder dated 7 days before today gives 7.0 and is deleted with everything in it; one
        // dated 6 days before is kept.
        if (dayDiff >= 7)
        {
          string folderPath = Global1.Global.gGetDataCopyFileDirPath() + StringLookup.StringTable.GetString(494) + folderName;
          Directory.Delete(folderPath, true);
        }
      }
    }
    #endregion
    #region 計算位置視覺
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Int_Location_Parameter(Shape_Matching mDataVariables, string mtextbox)
    {
      // The new tool becomes the selected one: with 2 tools the count becomes 3 and the selection
      // index 2, the slot every list below gains.
      mDataVariables.Count_Location_Tool++;
      mDataVariables.Select_Location_Tool = mDataVariables.Count_Location_Tool - 1;

      mDataVariables.List_Set_Name.Add(mtextbox);
      mDataVariables.List_int_Set_OK.Add(0);

      // Each Add must run once per list so every parallel list grows by one and the new entry
      // lands at index; a skipped Add would shift all later lookups.
      mDataVariables.Location_Rec1_Area.Add(new mRectangle1());
      int index = mDataVariables.Select_Location_Tool;
      mDataVariables.Location_Rec1_Area[index].column1 = 0.0;
      mDataVariables.Location_Rec1_Area[index].column2 = 0.0;
      mDataVariables.Location_Rec1_Area[index].row1 = 0.0;
      mDataVariables.Location_Rec1_Area[index].row2 = 0.0;
      mDataVariables.Location_Rec2_Template_num1.Add(new mRectangle2());
      mDataVariables.Location_Rec2_Template_num1[index].row1 = 0;
      mDataVariables.Location_Rec2_Template_num1[index].column1 = 0;
      mDataVariables.Location_Rec2_Template_num1[index].length1 = 0;
      mDataVariables.Location_Rec2_Template_num1[index].length2 = 0;
      mDataVariables.Location_Rec2_Template_num1[index].phi = 0;
      // A placeholder is added to grow the list and is then replaced at index by the HALCON empty
      // object.
      mDataVariables.P_str_List_Location_Rectangle.Add(new HObject());
      HObject emptyObject;
      HOperatorSet.GenEmptyObj(out emptyObject);
      mDataVariables.P_str_List_Location_Rectangle[index] = emptyObject;
      mDataVariables.P_str_List_Location_ModelID.Add(new HTuple());
      mDataVariables.P_str_List_Location_ModelID[index] = null;
      mDataVariables.List_Location_Template_Region.Add(new HObject());
      mDataVariables.List_Location_Template_Region[index] = emptyObject;
      mDataVariables.P_str_List_Affine_Rectangle.Add(new HObject());
      mDataVariables.P_str_List_Affine_Rectangle[index] = emptyObject;

      // Defaults for a new tool: angle start -50 with extent 90, score 0.75, gray range 10 to 250,
      // exposure 5000, light 50 and marks 0.1.
      mDataVariables.P_str_List_Location_Angle_Start.Add(-50);
      mDataVariables.P_str_List_Location_Angle_Extent.Add(90);
      mDataVariables.P_str_List_Location_Set_Test_Scores.Add(0.75);
      mDataVariables.P_str_List_Location_Set_Gray_level_Min.Add(10);
      mDataVariables.P_str_List_Location_Set_Gray_level_Max.Add(250);
      mDataVariables.P_str_List_Location_Camera_exposure.Add(5000);//參數存取
      mDataVariables.P_str_List_Location_Light_Aisle1.Add(50);
      mDataVariables.P_str_List_Location_Mark_X.Add(0.1);
      mDataVariables.P_str_List_Location_Mark_Y.Add(0.1);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Import_Itemplate_Location_Parameter(Shape_Matching mDataVariables_Import, Shape_Matching mDataVariables)
    {
      //主要
      int SelectIndex = mDataVariables.Select_Location_Tool;
      // Only the first entry of the imported set is used, and it overwrites the selected slot;
      // both sides must already hold those indexes.
      int importIndex = 0;
      mDataVariables.List_Set_Name[SelectIndex] = mDataVariables_Import.List_Set_Name[importIndex];
      mDataVariables.List_int_Set_OK[SelectIndex] = mDataVariables_Import.List_int_Set_OK[importIndex];

      mDataVariables.Location_Rec1_Area[SelectIndex] = mDataVariables_Import.Location_Rec1_Area[importIndex];
      mDataVariables.Location_Rec2_Template_num1[SelectIndex] = mDataVariables_Import.Location_Rec2_Template_num1[importIndex];
      // HObject and HTuple entries are assigned by reference, so the two sets share the same
      // HALCON objects afterwards.
      mDataVariables.P_str_List_Location_Rectangle[SelectIndex] = mDataVariables_Import.P_str_List_Location_Rectangle[importIndex];
      mDataVariables.P_str_List_Location_ModelID[SelectIndex] = mDataVariables_Import.P_str_List_Location_ModelID[importIndex];
      mDataVariables.List_Location_Template_Region[SelectIndex] = mDataVariables_Import.List_Location_Template_Region[importIndex];
      mDataVariables.P_str_List_Affine_Rectangle[SelectIndex] = mDataVariables_Import.P_str_List_Affine_Rectangle[importIndex];

      mDataVariables.P_str_List_Location_Angle_Start[SelectIndex] = mDataVariables_Import.P_str_List_Location_Angle_Start[importIndex];
      mDataVariables.P_str_List_Location_Angle_Extent[SelectIndex] = mDataVariables_Import.P_str_List_Location_Angle_Extent[importIndex];
      mDataVariables.P_str_List_Location_Set_Test_Scores[SelectIndex] = mDataVariables_Import.P_str_List_Location_Set_Test_Scores[importIndex];
      mDataVariables.P_str_List_Location_Set_Gray_level_Min[SelectIndex] = mDataVariables_Import.P_str_List_Location_Set_Gray_level_Min[importIndex];
      mDataVariables.P_str_List_Location_Set_Gray_level_Max[SelectIndex] = mDataVariables_Import.P_str_List_Location_Set_Gray_level_Max[importIndex];
      mDataVariables.P_str_List_Location_Camera_exposure[SelectIndex] = mDataVariables_Import.P_str_List_Location_Camera_exposure[importIndex];//參數存取
      mDataVariables.P_str_List_Location_Light_Aisle1[SelectIndex] = mDataVariables_Import.P_str_List_Location_Light_Aisle1[importIndex];
      mDataVariables.P_str_List_Location_Mark_X[SelectIndex] = mDataVariables_Import.P_str_List_Location_Mark_X[importIndex];
      mDataVariables.P_str_List_Location_Mark_Y[SelectIndex] = mDataVariables_Import.P_str_List_Location_Mark_Y[importIndex];

    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Delete_Select(Shape_Matching mDataVariables)
    {
      // The count is lowered before the removals. Every list must lose the same index so the lists
      // stay aligned.
      mDataVariables.Count_Location_Tool--;
      // Entries after the selected one move down one place: with 3 tools and selection 1, the
      // entry at 2 moves to 1 and the count becomes 2.
      int SelectIndex = mDataVariables.Select_Location_Tool;
      mDataVariables.List_Set_Name.RemoveAt(SelectIndex);
      mDataVariables.Location_Rec1_Area.RemoveAt(SelectIndex);
      mDataVariables.Location_Rec2_Template_num1.RemoveAt(SelectIndex);
      mDataVariables.P_str_List_Location_Rectangle.RemoveAt(SelectIndex);
      mDataVariables.P_str_List_Location_ModelID.RemoveAt(SelectIndex);
      mDataVariables.List_Location_Template_Region.RemoveAt(SelectIndex);
      mDataVariables.P_str_List_Affine_Rectangle.RemoveAt(SelectIndex);
      mDataVariables.P_str_List_Location_Angle_Start.RemoveAt(SelectIndex);
      mDataVariables.P_str_List_Location_Angle_Extent.RemoveAt(SelectIndex);
      mDataVariables.P_str_List_Location_Set_Test_Scores.RemoveAt(SelectIndex);
      mDataVariables.P_str_List_Location_Set_Gray_level_Min.RemoveAt(SelectIndex);
      mDataVariables.P_str_List_Location_Set_Gray_level_Max.RemoveAt(SelectIndex);
      mDataVariables.P_str_List_Location_Camera_exposure.RemoveAt(SelectIndex);
      mDataVariables.P_str_List_Location_Light_Aisle1.RemoveAt(SelectIndex);
      mDataVariables.P_str_List_Location_Mark_X.RemoveAt(SelectIndex);
      mDataVariables.P_str_List_Location_Mark_Y.RemoveAt(SelectIndex);
      mDataVariables.List_int_Set_OK.RemoveAt(SelectIndex);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void drawing_Rec1_Region(HObject mMani_Image, HWindow WindowHandle, Shape_Matching mDataVariables)
    {
      int index = mDataVariables.Select_Location_Tool;
      // Opens an interactive rectangle seeded with the selected tool's stored corners; the drawing
      // handle is kept in Location_Area_DrawID for Get_Location_Area_rectangle1.
      create_drawing_object_rectangle1_user1(mMani_Image, WindowHandle, mDataVariables.Location_Rec1_Area[index].row1, mDataVariables.Location_Rec1_Area[index].column1, mDataVariables.Location_Rec1_Area[index].row2, mDataVariables.Location_Rec1_Area[index].column2, StringLookup.StringTable.GetString(756), 1, ref mDataVariables.Location_Area_DrawID);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void drawing_Rec2_Template(HObject mMani_Image, HWindow WindowHandle, Shape_Matching mDataVariables)
    {
      int index = mDataVariables.Select_Location_Tool;
      // Seeds the rotated rectangle from the selected tool's template in row, column, phi,
      // length1, length2 order and keeps the handle in Location_Template_DrawID.
      create_drawing_object_rectangle2_user1(mMani_Image, WindowHandle, mDataVariables.Location_Rec2_Template_num1[index].row1, mDataVariables.Location_Rec2_Template_num1[index].column1, mDataVariables.Location_Rec2_Template_num1[index].phi, mDataVariables.Location_Rec2_Template_num1[index].length1, mDataVariables.Location_Rec2_Template_num1[index].length2, StringLookup.StringTable.GetString(756), 1, ref mDataVariables.Location_Template_DrawID);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Get_Location_Area_rectangle1(HWindow WindowHandle, Shape_Matching mDataVariables)
    {
      try
      {
        int index = mDataVariables.Select_Location_Tool;
        // Must follow drawing_Rec1_Region, which created the handle read here; the drawn corners
        // are written into the selected tool's rectangle.
        Get_drawing_object_rectangle1_user1(mDataVariables.Location_Area_DrawID, index, ref mDataVariables.Location_Rec1_Area);
        // Location_Rectangle is rebuilt from the stored corners and then stored in the selected
        // slot, so the field and the list entry refer to the same object.
        Rectangle1template(WindowHandle, mDataVariables.Location_Rec1_Area, index, ref mDataVariables.Location_Rectangle);
        mDataVariables.P_str_List_Location_Rectangle[index] = mDataVariables.Location_Rectangle;
        // The drawing handle is cleared last, after the region is saved; any failure along the way
        // is swallowed silently.
        Clear_drawing_object_user1(ref mDataVariables.Location_Area_DrawID);
      }
      catch(Exception)
      {

      }
    }
    #endregion
  }
}
