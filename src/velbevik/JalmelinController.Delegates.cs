/*
 * Declares delegate types nested in the partial controller, each pairing a WinForms control with
 * the data meant for it: text, a list of motor positions, a form or show flag for a panel, a
 * numeric value, or a list-view result. Only signatures live here; each instance gets its target
 * method where it is created.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace velbevik
{
    public partial class JalmelinController: ImageControClass.ImageControCs
    {
      
  
        #region   //文本框委托================================================================

        public delegate void TextBox_delegate1(TextBox mTextBox, string strtxet);

        #endregion
  

        #region   //datagridview表格的委托声明===========================================================

        public delegate void dataGrid_delegate4(DataGridView dataGridView1, List<ImageVariableClass.Motor_Pos> XYZ_Motor_Pos);

        #endregion


        #region   //Form窗口委托声明===========================================================

        public delegate void Piner_delegate1(Panel mPanel, HalconMdI.Frm_Mdi hWindow_Mdi);//面板委托============

        public delegate void Piner_delegate2(Panel mPanel, bool show);   //显示或隐藏窗体=============

        /// <summary>
        /// Same parameter list as Piner_Form_delegate1_Hid, yet C# treats them as distinct types,
        /// so an instance of one cannot be assigned to the other without wrapping.
        /// </summary>
        public delegate void Piner_Form_delegate1(Panel mPanel, Form hWindow_Mdi);     //最小化委托声明===============

        public delegate void Piner_Form_delegate1_Hid(Panel mPanel, Form hWindow_Mdi);     //最小化委托声明===============


        #endregion

        #region  // 数值框===================

        /// <summary>
        /// The double carries the value for the NumericUpDown; NumericUpDown holds
        /// decimals and rejects values outside Minimum and Maximum.
        /// </summary>
        public delegate void Num_Delegate(NumericUpDown m_Numeric, double value);//NumericUpDown对象

        #endregion

        #region  // 等头ListView创建===================

        //ListView列表委托==========================
        public delegate void ListView_delegate4(string Str_Result, bool OK_NG, ListView mlistView);

        /// <summary>
        /// Unlike ListView_delegate4, this passes only the list view, with no result text or OK/NG
        /// flag.
        /// </summary>
        public delegate void ListView_delegate5(ListView mlistView);

        #endregion
    }
}
