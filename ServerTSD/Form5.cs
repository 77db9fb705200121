using System.Data;
using System.Windows.Forms;

namespace ServerTSD
{
    public partial class Form5 : Form
    {
        public Form5()
        {
            InitializeComponent();
            // One row per dropped connection; only its code and last activity time are shown.
            foreach (DataRow Row in Form1.LogDisConnect.Select())
            {
                listView1.Items.Add(new ListViewItem(new string[] { Row["CODE"].ToString(), Row["LastActiveTime"].ToString() }));
            }
        }
    }
}
