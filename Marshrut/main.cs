using System;
using System.Windows.Forms;

namespace Marshrut
{
    public partial class main : Form
    {
        public main()
        {
            InitializeComponent();
            SocketC.TimeOut_Read = 10000000;//Ждём ответа сервера до 10 секунд (в микросекундах)
        }

        //Новый адрес или порт: старое соединение закрываем, SendDataToServer откроет новое
        private void SetServer()
        {
            if (SocketC.IP != textBox1.Text || SocketC.Port != textBox2.Text)
            {
                SocketC.CloseSocket();
                SocketC.IP = textBox1.Text;
                SocketC.Port = textBox2.Text;
            }
        }

        //Запрос с одной строкой ответа
        private void button1_Click(object sender, EventArgs e)
        {
            // SetServer runs first, so a changed address or port closes the old connection before
            // this request is sent.
            SetServer();
            string Data = textBox4.Text;
            string ErrorText = "";
            // The list is cleared before sending, so after a failure it stays empty and only the
            // message box reports the error.
            listBox1.Items.Clear();
            // Data is sent as the request data, and after a successful call it holds the answer
            // line shown below.
            if (!SocketC.SendGetData(textBox3.Text, ref Data, ref ErrorText))
            {
                MessageBox.Show(SocketC.PrepareErrorText(ErrorText), "Ошибка");
                return;
            }
            listBox1.Items.Add(Data);
        }

        //Запрос со списком строк ответа
        private void button2_Click(object sender, EventArgs e)
        {
            SetServer();
            string Data = textBox4.Text;
            string ErrorText = "";
            // The answer rows fill this array from the start; the first null slot marks their end
            // in the loop below.
            string[] GetArr = new string[5000];
            listBox1.Items.Clear();
            if (!SocketC.SendGetData(textBox3.Text, ref Data, ref ErrorText, null, ref GetArr))
            {
                MessageBox.Show(SocketC.PrepareErrorText(ErrorText), "Ошибка");
                return;
            }
            foreach (string Row in GetArr)
            {
                if (Row == null) { break; }
                listBox1.Items.Add(Row);
            }
        }

        private void main_Closed(object sender, EventArgs e)
        {
            SocketC.CloseSocket();
        }
    }
}
