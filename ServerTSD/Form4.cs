using System;
using System.Data;
using System.Windows.Forms;

namespace ServerTSD
{
    public partial class Form4 : Form
    {
        internal string CountOfCom;

        public Form4()
        {
            InitializeComponent();
        }

        private void Form4_Load(object sender, EventArgs e)
        {
            // CountOfCom must be set before the form loads, or the label ends with nothing.
            label1.Text = "Соединений с 1С: " + CountOfCom;
            lock (Form1.ActiveConnections)//Таблицу меняют и потоки клиентов
            {
                // Rows are read under the same lock the client threads take, so the table cannot
                // change mid-loop.
                foreach (DataRow Row in Form1.ActiveConnections.Select())
                {
                    listView1.Items.Add(new ListViewItem(new string[] { Row["CODE"].ToString(), Row["IP"].ToString(), Row["TimeStart"].ToString(), Row["LastActiveTime"].ToString() }));
                }
            }
        }
    }
}
