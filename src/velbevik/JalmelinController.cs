/*
 * Extends the HALCON-based image control class with helpers a WinForms front end calls from any
 * thread: each UI helper marshals its work onto the owning control's thread and then edits a
 * panel, grid, list, label or button. The same object fixes the base image size, wraps one table
 * of an Access database, and stores the current process name in an ini file through the Global
 * helpers. It also holds two separate TCP helpers. One carries a plain-text PLC command protocol
 * in which each exchange is a send, a 5 ms pause and one receive. The other serves general client
 * or server messages. Link_Database and the PLC connect call must run before the database and PLC
 * methods that depend on them.
 */
using System;
using System.IO;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using ACCESS;
using DataVariables1;
using DSELight;
using Global1;
using HalconDotNet;
using HalconMdI;
using ImageControClass;
using ImageVariableClass;
using System.Collections.Generic;
using System.Threading;
using TcpIpPront1;
namespace velbevik
{
    public partial class JalmelinController : ImageControCs
    {
        /// <summary>
        /// Static, so a single array is shared by every instance of the class.
        /// </summary>
        public static JalmelinController[] M_Jalmelin;
        public DataVariables m_Data; // 데이터 설명
        public DLightVerA LightController; // 조명 데이터 설명 

        /// <summary>
        /// Used only by the general TCP methods at the end of the class, so that traffic never
        /// shares a connection with the PLC commands on plcClient.
        /// </summary>
        private TcpIpPront tcpClient;
        /// <summary>
        /// Every PLC method sends and then reads on this one connection without locking, so callers
        /// should run one exchange at a time or a reply may be read by the wrong call.
        /// </summary>
        private TcpIpPront plcClient; //  PLC 연결 컨트롤 클래스
        /// <summary>
        /// Must be opened by Link_Database before Get_Database, Add_Database, Change_Data or
        /// Del_AccseData are used; all four work on the "AccessDBc" table.
        /// </summary>
        private Access accessDatabase;

        private gts.mc.THomeStatus homeStatus; // 모션카드 스테이트 
        private int stateCode;
        private object logLock;
        /// <summary>
        /// Static readonly, so every row in every grid reuses this one Font object instead of
        /// creating one per row.
        /// </summary>
        private static readonly Font gridRowFont = new Font("맑은 고딕", 10, FontStyle.Bold); // one font for every grid row

        /// <summary>
        /// Only builds the helper objects; no connection, database or file is opened until the
        /// matching methods are called.
        /// </summary>
        public JalmelinController()
        {
            m_Data = new DataVariables();
            LightController = new DLightVerA();
            tcpClient = new TcpIpPront();
            plcClient = new TcpIpPront();
            accessDatabase = new Access();
            logLock = new object();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void delegate_Piner_Form_Control(Panel mPanel, Form hWindow_Mdi)
        {
            // When called from a worker thread, the method re-invokes itself through the panel's
            // Invoke, which blocks until the UI thread has run the else branch. Every other UI
            // helper in this class follows the same pattern with its own delegate type.
            if (mPanel.InvokeRequired)
            {
                Piner_Form_delegate1 invoker = new Piner_Form_delegate1(delegate_Piner_Form_Control);
                mPanel.Invoke(invoker, new object[] { mPanel, hWindow_Mdi });
            }
            else
            {
                // Clearing first leaves the form as the panel's only child. WinForms rejects
                // adding a form as a child control unless its TopLevel is false, so callers must
                // set that beforehand.
                mPanel.Controls.Clear();
                mPanel.Controls.Add(hWindow_Mdi);
                hWindow_Mdi.Show();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void delegate_Piner_Form_Control_Hid(Panel mPanel, Form hWindow_Mdi)
        {
            if (mPanel.InvokeRequired)
            {
                Piner_Form_delegate1_Hid invoker = new Piner_Form_delegate1_Hid(delegate_Piner_Form_Control_Hid);
                mPanel.Invoke(invoker, new object[] { mPanel, hWindow_Mdi });
            }
            else
            {
                // Only removes the form from the panel. Controls.Clear does not close or dispose
                // it, so the same form can be shown again later with delegate_Piner_Form_Control.
                mPanel.Controls.Clear();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Iint_Image_Set_Hwondow(HWindowControl InputContolsWindowHandle, ref HWindow OutHWindow)
        {
            // Hands back the HALCON window owned by the control through the ref parameter, so
            // later drawing goes to that on-screen control.
            OutHWindow = InputContolsWindowHandle.HalconWindow;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Iint_Image_System_Max()
        {
            try
            {
                // Sets the base image size to 3856 x 2764 under the two keys. Any exception is
                // swallowed, so the caller is not told if the size was not applied.
                base.SetSystemImageWidth("IMAGE_SIZE_W", 3856);
                base.SetSystemImageHeight("IMAGE_SIZE_H", 2764);
            }
            catch (Exception)
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Iint_Image_System_Max2()
        {
            try
            {
                // Same as Iint_Image_System_Max but with 2592 x 1944.
                base.SetSystemImageWidth("IMAGE_SIZE_W", 2592);
                base.SetSystemImageHeight("IMAGE_SIZE_H", 1944);
            }
            catch (Exception)
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Link_Database()
        {
            // The database file is looked up under the directory returned by
            // Global.gGetDirPath1ress. This call has to come before any other database method.
            string databasePath = Global.gGetDirPath1ress() + "Setting_Menu\\AccessData\\AccessDB.accdb";
            accessDatabase.Iint_Open(databasePath);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Get_Database(ref List<AccseDdte> AccseDdte)
        {
            // There is a database for selecting tables
            string tableName = "AccessDBc";
            // Replaces the caller's list reference with the list that Get returns; the list the
            // caller passed in is not filled.
            AccseDdte = accessDatabase.Get(tableName);
        }
        /// <summary>
        /// Adds one record to "AccessDBc", passing the literal "Name" followed by the three caller
        /// values.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Add_Database(string val2, string val3, string val4)
        {
            // There is a database for selecting tables
            string tableName = "AccessDBc";
            // Entering value
            accessDatabase.Add(tableName, "Name", val2, val3, val4);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Change_Data(List<AccseDdte> listacsse)
        {
            // There is a database for selecting tables
            string tableName = "AccessDBc";
            // Hands the whole list to Change in one call; how rows are matched is decided inside
            // Access.
            accessDatabase.Change(tableName, listacsse);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Del_AccseData(string Nname)
        {
            // There is a database for selecting tables
            string tableName = "AccessDBc";
            // Removes the entry that Del finds in "AccessDBc" by the given name.
            accessDatabase.Del(tableName, Nname);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void dataGridDelegate4_Control(DataGridView dataGridView1 , List<Motor_Pos> XYZ_Motor_Pos)
        {
            if (dataGridView1.InvokeRequired)
            {
                dataGrid_delegate4 invoker = new dataGrid_delegate4(dataGridDelegate4_Control);
                dataGridView1.Invoke(invoker, new object[] { dataGridView1, XYZ_Motor_Pos });
            }
            else
            {
                // The grid is rebuilt from nothing on each call. Columns 1 to 3 are made
                // unsortable so the rows stay in list order, and the grid must have at least four
                // columns or the indexing throws.
                dataGridView1.Rows.Clear();
                dataGridView1.Columns[1].SortMode = DataGridViewColumnSortMode.NotSortable;
                dataGridView1.Columns[2].SortMode = DataGridViewColumnSortMode.NotSortable;
                dataGridView1.Columns[3].SortMode = DataGridViewColumnSortMode.NotSortable;
                dataGridView1.ReadOnly = true;
                // Only entries whose status is exactly "NOT" (red) or exactly "OK" (lime) get a
                // row. Cell 0 holds the list index, not the row index, so skipped entries leave
                // gaps: statuses OK, "x", NOT give rows numbered "0" and "2".
                for (int i = 0; i < XYZ_Motor_Pos.Count; i++)
                {
                    if (XYZ_Motor_Pos[i].Test_Status == "NOT"  )
                    {
                        int index = dataGridView1.Rows.Add();
                        dataGridView1.Rows[index].DefaultCellStyle.ForeColor = Color.Red;
                        dataGridView1.Rows[index].DefaultCellStyle.Font = gridRowFont;
                        dataGridView1.Rows[index].Cells[0].Value = (i).ToString();
                        dataGridView1.Rows[index].Cells[1].Value = XYZ_Motor_Pos[i].Name;
                        dataGridView1.Rows[index].Cells[2].Value = XYZ_Motor_Pos[i].Test_Status;
                        dataGridView1.Rows[index].Cells[3].Value = XYZ_Motor_Pos[i].Test_Time;
                    }
                    if (XYZ_Motor_Pos[i].Test_Status == "OK")
                    {
                        int index = dataGridView1.Rows.Add();
                        dataGridView1.Rows[index].DefaultCellStyle.ForeColor = Color.Lime;
                        dataGridView1.Rows[index].DefaultCellStyle.Font = gridRowFont;
                        dataGridView1.Rows[index].Cells[0].Value = (i).ToString();
                        dataGridView1.Rows[index].Cells[1].Value = XYZ_Motor_Pos[i].Name;
                        dataGridView1.Rows[index].Cells[2].Value = XYZ_Motor_Pos[i].Test_Status;
                        dataGridView1.Rows[index].Cells[3].Value = XYZ_Motor_Pos[i].Test_Time;
                    }
                }
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Button_Delegate_Control(Button m_Button , int colourState )
        {
            if (m_Button.InvokeRequired)
            {
                Button_Delegate invoker = new Button_Delegate(Button_Delegate_Control);
                m_Button.Invoke(invoker, new object[] { m_Button, colourState });
            }
            else
            {
                // A value of 1 turns the button lime; 0 and every other value turn it red.
                if ( colourState == 1 )
                m_Button.BackColor = Color.Lime;
                else
                    m_Button.BackColor = Color.Red;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Button_Delegate_Control2(Button m_Button, int enabledState)
        {
            if (m_Button.InvokeRequired)
            {
                Button_Delegate2 invoker = new Button_Delegate2(Button_Delegate_Control2);
                m_Button.Invoke(invoker, new object[] { m_Button, enabledState });
            }
            else
            {
                // Only 1 enables the button; any other value disables it.
                if (enabledState == 1)
                    m_Button.Enabled = true;
                else
                    m_Button.Enabled = false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Num_Delegate_Control(NumericUpDown m_Numeric, double value)
        {
            if (m_Numeric.InvokeRequired)
            {
                Num_Delegate invoker = new Num_Delegate(Num_Delegate_Control);
                m_Numeric.Invoke(invoker, new object[] { m_Numeric, value });
            }
            else
            {
                // The double is cast to decimal. NumericUpDown.Value throws
                // ArgumentOutOfRangeException when the value lies outside the control's Minimum to
                // Maximum range.
                m_Numeric.Value = (decimal)value;
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ListViewDelegate4_Control(string Str_Result, bool OK_NG, ListView mlistView)
        {
            if (mlistView.InvokeRequired)
            {
                ListView_delegate4 invoker = new ListView_delegate4(ListViewDelegate4_Control);
                mlistView.Invoke(invoker, new object[] { Str_Result, OK_NG, mlistView });
            }
            else
            {
                // DateTime.ToString uses the current culture's format, so the time column's text
                // depends on the machine's settings.
                DateTime now = DateTime.Now;
                string timeText = now.ToString();
                // Either value of OK_NG adds the same three-column row. The first column is the
                // current item count plus one, so a list holding 4 items gets a row numbered "5".
                if (!OK_NG)
                {
                    int rowNumber = mlistView.Items.Count;
                    rowNumber++;
                    ListViewItem item = new ListViewItem(rowNumber.ToString());
                    item.SubItems.Add(timeText);
                    item.SubItems.Add(Str_Result);
                    mlistView.Items.Add(item);
                }
                else
                {
                    int rowNumber = mlistView.Items.Count;
                    rowNumber++;
                    ListViewItem item = new ListViewItem(rowNumber.ToString());
                    item.SubItems.Add(timeText);
                    item.SubItems.Add(Str_Result);
                    mlistView.Items.Add(item);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ListViewDelegate4_Control5(ListView mlistView)
        {
            if (mlistView.InvokeRequired)
            {
                ListView_delegate5 invoker = new ListView_delegate5(ListViewDelegate4_Control5);
                mlistView.Invoke(invoker, new object[] { mlistView });
            }
            else
            {
                // After clearing, the next row added by ListViewDelegate4_Control is numbered "1"
                // again.
                mlistView.Items.Clear();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void delegate_Piner_Control(Panel mPanel, Frm_Mdi hWindow_Mdi)
        {
            if (mPanel.InvokeRequired)
            {
                Piner_delegate1 invoker = new Piner_delegate1(delegate_Piner_Control);
                mPanel.Invoke(invoker, new object[] { mPanel, hWindow_Mdi });
            }
            else
            {
                mPanel.Controls.Clear();
                mPanel.Controls.Add(hWindow_Mdi);
                hWindow_Mdi.Show();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void delegate_Piner_Contro2(Panel mPanel, Boolean show)
        {
            if (mPanel.InvokeRequired)
            {
                Piner_delegate2 invoker = new Piner_delegate2(delegate_Piner_Contro2);
                mPanel.Invoke(invoker, new object[] { mPanel, show });
            }
            else
            {
                // Showing raises the panel to the front of its parent's z-order, and hiding sends
                // it to the back, so among overlapping panels the one shown last is on top.
                if ( show == true)
                {
                    mPanel.BringToFront();
                    mPanel.Visible = true;
                    mPanel.Show();
                }
                else
                {
                    mPanel.SendToBack();
                    mPanel.Visible = false;
                    mPanel.Hide();
                }
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ListBoxDelegate_Contro7(ListBox m_listbox, string str)
        {
            if (m_listbox.InvokeRequired)
            {
                ListBox_delegate7 invoker = new ListBox_delegate7(ListBoxDelegate_Contro7);
                m_listbox.Invoke(invoker, new object[] { m_listbox, str });
            }
            else
            {
                m_listbox.Items.Add(str);
                // Selecting the newest item scrolls the list so that it is visible. Resetting to
                // -1 then removes the highlight but keeps the scroll position.
                m_listbox.SelectedIndex = m_listbox.Items.Count - 1;
                m_listbox.SelectedIndex = -1;
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public void delegate_TextBox_Control(TextBox mTextBox, string strtxet)
        {
            if (mTextBox.InvokeRequired)
            {
                TextBox_delegate1 invoker = new TextBox_delegate1(delegate_TextBox_Control);
                mTextBox.Invoke(invoker, new object[] { mTextBox, strtxet });
            }
            else
            {
                mTextBox.Text = strtxet;
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ListBoxDelegate_Control(ListBox m_listbox, string str)
        {
            // When called from a worker thread, the Invoke re-enters this method and this line
            // runs again on the UI thread. The stamp therefore reflects the UI-thread call,
            // formatted by ToLongTimeString in the current culture.
            string time = DateTime.Now.ToLongTimeString();
            if (m_listbox.InvokeRequired)
            {
                ListBox_delegate1 invoker = new ListBox_delegate1(ListBoxDelegate_Control);
                m_listbox.Invoke(invoker, new object[] { m_listbox, str });
            }
            else
            {
                // The stamped text has the form "[time]:message".
                str = "[" + time + "]:" + str;

                m_listbox.Items.Add(str);
                m_listbox.SelectedIndex = m_listbox.Items.Count - 1;
                m_listbox.SelectedIndex = -1;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ListBoxDelegate_Control_LOG(ListBox m_listbox, string str)
        {
            if (m_listbox.InvokeRequired)
            {
                ListBox_delegate_LOG invoker = new ListBox_delegate_LOG(ListBoxDelegate_Control_LOG);
                m_listbox.Invoke(invoker, new object[] { m_listbox, str });
            }
            else
            {
                // Same as ListBoxDelegate_Control but adds the text with no time stamp.
                m_listbox.Items.Add(str);
                m_listbox.SelectedIndex = m_listbox.Items.Count - 1;
                m_listbox.SelectedIndex = -1;
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ListBoxDelegate_Contro5(ListBox m_listbox)
        {
            if (m_listbox.InvokeRequired)
            {
                ListBox_delegate5 invoker = new ListBox_delegate5(ListBoxDelegate_Contro5);
                m_listbox.Invoke(invoker, new object[] { m_listbox });
            }
            else
            {
                m_listbox.Items.Clear();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ListBoxDelegate_ControlTEX(ListBox m_listbox)
        {
            if (m_listbox.InvokeRequired)
            {
                ListBox_delegateTEX invoker = new ListBox_delegateTEX(ListBoxDelegate_ControlTEX);
                m_listbox.Invoke(invoker, new object[] { m_listbox });
            }
            else
            {
                for (int i = 0; i < m_listbox.Items.Count; i++)
                {
                    m_listbox.Items[i].ToString();
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LableDelegate_Contro(Label m_Label, string str)
        {
            if (m_Label.InvokeRequired)
            {
                Lable_delegate invoker = new Lable_delegate(LableDelegate_Contro);
                m_Label.Invoke(invoker, new object[] { m_Label, str });
            }
            else
            {
                // Sets the label text on the UI thread.
                m_Label.Text = str;
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteDatafileName(string m_CurprocessName)
        {
            // Global.str and Global.strOne are shared static fields and are overwritten here. The
            // value goes into Image.ini under the section named after the file without its
            // extension ("Image"), with the key "Processfile".
            Global.str = Global.gGetDataIniDirPath() + "ImageSet\\Image.ini";
            Global.strOne = Path.GetFileNameWithoutExtension(Global.str);
            // 등록 
            Global.WriteIni(Global.strOne, "Processfile", m_CurprocessName, Global.str);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ReadDatafileName(out string m_CurprocessName)
        {
            try
            {

                // Resets the same shared Global fields that WriteDatafileName sets. ContentReader
                // gets the section name but not the path, and it is called right after Global.str
                // is set to that path.
                Global.str = Global.gGetDataIniDirPath() + "ImageSet\\Image.ini";
                Global.strOne = Path.GetFileNameWithoutExtension(Global.str);

                m_CurprocessName = Global.ContentReader(Global.strOne, "Processfile", "");
            }
            catch (Exception)
            {
                // Any failure while reading yields an empty process name instead of an exception.
                m_CurprocessName = "";
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Keyence_PLC_CLR_TCP()
        {
            // Closes the PLC connection; a new call to Keyence_PLC_Connect is needed before any
            // further PLC command.
            plcClient.CloseConnect();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Keyence_PLC_Connect( string serverIP, string serverPort , ref Boolean ConnectOkNg )
        {
            // Returns the helper's message text and reports success through ConnectOkNg. It must
            // succeed before the start command or any read or write is sent.
            return plcClient.Connect(serverIP, serverPort, ref ConnectOkNg);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean Keyence_PLC_Communication_Start()
        {
            // Sends "C1\r", waits 5 ms and reads once. Only an exact "C1OK\r\n" counts as success,
            // so a partial, late or differently terminated reply returns false.
            string command = "C1" + "\r";
            plcClient.SendMsess_s(command);
            Thread.Sleep(5);
            string reply = plcClient.ReceiveMsg();
            if (reply == "C1OK\r\n")
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Keyence_PLC_Read_16_U(string type , int Num, ref string[] RD )
        {
            // Like the start command, this read command ends with a carriage return.
            // With type "DM" and Num 10 it is "RD,DM,10\r".
            string command = "RD" + "," + type + "," + Num.ToString() + "\r";
            plcClient.SendMsess_s(command);
            Thread.Sleep(5);
            string reply = plcClient.ReceiveMsg();
            // A null reply becomes an empty array. The reply is split on comma, tab, newline and
            // space, but not on '\r', so "00123\r\n" gives the single token "00123\r" with the
            // carriage return still attached.
            RD = (reply ?? string.Empty).Split( new char[] { ',', '\t', '\n', ' ' }, StringSplitOptions.RemoveEmptyEntries);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Keyence_PLC_Read_32_D(string type , int Num, ref string[] RD )
        {
            // The command text is the same as in the 16_U read; the suffix in the method name
            // changes nothing on the wire.
            string command = "RD" + "," + type + "," + Num.ToString() + "\r";
            plcClient.SendMsess_s(command);
            Thread.Sleep(5);
            string reply = plcClient.ReceiveMsg();
            RD = (reply ?? string.Empty).Split( new char[] { ',', '\t', '\n', ' ' }, StringSplitOptions.RemoveEmptyEntries);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Keyence_PLC_Read_32_L(string type , int Num, ref string[] RD)
        {
            // Same command, pause and parsing as the other two reads.
            string command = "RD" + "," + type + "," + Num.ToString() + "\r";
            plcClient.SendMsess_s(command);
            Thread.Sleep(5);
            string reply = plcClient.ReceiveMsg();
            RD = (reply ?? string.Empty).Split(new char[] { ',', '\t', '\n', ' ' }, StringSplitOptions.RemoveEmptyEntries);
        }
  
       
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean Keyence_PLC_Write_16_U(string type , int Num, string[] RD )
        {

            string payload = "";
            // Joins the first Num entries of RD with commas and no trailing comma. RD needs at
            // least Num entries or indexing throws; with Num 2 and RD {"5","7","9"} the payload is
            // "5,7" and "9" is not sent.
            for (int i = 0; i < Num; i++)
            {

                if (i + 1 < Num)
                {
                    payload = payload + RD[i] + ",";
                }
                else
                {
                    payload = payload + RD[i];
                }
            }

            // With type "DM", Num 3 and values "1,2,3" the command is "WR,DM,3,1,2,3\r". Num 0
            // leaves a trailing comma, "WR,DM,0,\r".
            string command = "WR" + "," +type + "," + Num.ToString() + "," + payload + "\r";
            plcClient.SendMsess_s(command);
            Thread.Sleep(5);
            string reply = plcClient.ReceiveMsg();
            // The write counts as successful only when the reply is exactly "OK\r\n"; any other
            // text, including an empty reply, returns false.
            if (reply == "OK\r\n")
            {
                return true;
            }
            else
            {
                return false;
            }
        }



        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean Keyence_PLC_Write_32_D(string type, int Num, string[] RD)
        {

            // Builds the payload exactly as Keyence_PLC_Write_16_U does.
            string payload = "";
            for (int i = 0; i < Num; i++)
            {

                if (i + 1 < Num)
                {
                    payload = payload + RD[i] + ",";
                }
                else
                {
                    payload = payload + RD[i];
                }
            }

            // The same "WR,type,count,values\r" form as the 16_U write.
            string command = "WR" + "," + type + "," + Num.ToString() + "," + payload + "\r";
            plcClient.SendMsess_s(command);
            Thread.Sleep(5);
            string reply = plcClient.ReceiveMsg();
            if (reply == "OK\r\n")
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean Keyence_PLC_Write_32_L(string type, int Num, string[] RD)
        {

            // Builds the payload exactly as the other two writes do.
            string payload = "";
            for (int i = 0; i < Num; i++)
            {

                if (i + 1 < Num)
                {
                    payload = payload + RD[i] + ",";
                }
                else
                {
                    payload = payload + RD[i];
                }
            }

            // The same wire format and success test as the other two writes.
            string command = "WR" + "," + type + "," + Num.ToString() + "," + payload + "\r";
            plcClient.SendMsess_s(command);
            Thread.Sleep(5);
            string reply = plcClient.ReceiveMsg();
            if (reply == "OK\r\n")
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Connect( string serverIP, string serverPort , ref Boolean ConnectOkNg )
        {
            // Opens the general-purpose connection on tcpClient, leaving the PLC connection
            // untouched.
            return tcpClient.Connect( serverIP, serverPort, ref ConnectOkNg);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void TCP_Send( string strmessage)
        {
            // Sends the text as given. Unlike the PLC commands, no carriage return is added, so
            // the caller supplies any terminator.
            tcpClient.SendMsess_s(strmessage);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string TCP_return_Message()
        {
            // Any exception from the receive becomes "", so the caller cannot tell a failure apart
            // from an empty message.
            try
            {
                // Initialize the return receipt
                string str_Feedback = tcpClient.ReceiveMsg();
                return str_Feedback;
            }
            catch ( Exception )
            {

                return "";
            }

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Connect_TCP_Server( string serverPort, ref Boolean ConnectOkNg )
        {
            // Uses the same tcpClient object as Connect but takes only a port, letting the helper
            // listen for a peer instead of dialing out.
            tcpClient.Connect_TCPServer( serverPort, ref ConnectOkNg);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string TCP_Input_Client_Message()
        {
            // Reads through the helper's server-side receive. Unlike TCP_return_Message, any
            // exception reaches the caller.
            return tcpClient.ReceiveMsgTCPServer();
        }



    }
}
