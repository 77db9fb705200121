using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows.Forms;

namespace ServerTSD
{
    public partial class Form6 : Form
    {
        //Что ввести в клиенте терминала: адреса этого компьютера и порт сервера
        public Form6()
        {
            InitializeComponent();
            foreach (NetworkInterface Adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                foreach (UnicastIPAddressInformation Address in Adapter.GetIPProperties().UnicastAddresses)
                {
                    if (Address.Address.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(Address.Address))
                    {
                        listBox1.Items.Add("IP-адрес сервера: " + Address.Address);
                    }
                }
            }
            // Port is the static value taken from the settings and is 0 until they are read.
            listBox1.Items.Add("Порт: " + SocketServ.Port);
        }
    }
}
