using System.Windows.Forms;

namespace HalconMdI
{
    /// <summary>A borderless child form that fills the panel it is placed in.</summary>
    public class Frm_Mdi : Form
    {
        public Frm_Mdi()
        {
            TopLevel = false;
            FormBorderStyle = FormBorderStyle.None;
            Dock = DockStyle.Fill;
        }
    }
}
