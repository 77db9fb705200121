using System;
using System.IO;
using System.Windows.Forms;

namespace ServerTSD
{
    public partial class Form2 : Form
    {
        public Form2()
        {
            InitializeComponent();
            checkBox1.Checked = Form1.FBase;
            textBox1.Text = Form1.Server;
            textBox2.Text = Form1.Base;
            textBox3.Text = Form1.User;
            textBox4.Text = Form1.Password;
            textBox5.Text = Form1.NameOfProc;
            textBox6.Text = Form1.Version1C.ToString();
            textBox7.Text = SocketServ.Port.ToString();
            textBox8.Text = Form1.PathToProcessor;
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            textBox1.Enabled = !checkBox1.Checked;
        }

        //Сохраняем настройки в том порядке, в котором их читает Form1.GetSet
        private void button1_Click(object sender, EventArgs e)
        {
            int Value;
            Form1.FBase = checkBox1.Checked;
            Form1.Server = textBox1.Text;
            Form1.Base = textBox2.Text;
            Form1.User = textBox3.Text;
            Form1.Password = textBox4.Text;
            Form1.NameOfProc = textBox5.Text;
            Int32.TryParse(textBox6.Text, out Value);
            Form1.Version1C = Value;
            Int32.TryParse(textBox7.Text, out Value);
            SocketServ.Port = Value;
            Form1.PathToProcessor = textBox8.Text;

            using (StreamWriter sw = new StreamWriter(Application.StartupPath + @"\setinventar.ini"))
            {
                sw.WriteLine("FBase=" + (Form1.FBase ? "1" : "0"));
                if (!Form1.FBase)
                {
                    sw.WriteLine("Server=" + Form1.Server);
                }
                sw.WriteLine("Base=" + Form1.Base);
                sw.WriteLine("User=" + Form1.User);
                sw.WriteLine("Password=" + Form1.Password);
                sw.WriteLine("NameOfProc=" + Form1.NameOfProc);
                sw.WriteLine("Version1C=" + Form1.Version1C);
                sw.WriteLine("Port=" + SocketServ.Port);
                sw.WriteLine("PathToProcessor=" + Form1.PathToProcessor);
            }
            Close();
        }
    }
}
