using System.Reflection;
using System.Windows.Forms;

namespace ServerTSD
{
    public partial class Form3 : Form
    {
        public Form3()
        {
            InitializeComponent();
            label2.Text = "Версия " + Assembly.GetExecutingAssembly().GetName().Version.ToString(2);
        }
    }
}
