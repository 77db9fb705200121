/*
 * Acts as the TCP server for clients. A listening socket is kept in static fields, and one
 * background thread per accepted client runs Form1.GetMessages with a ConnectionInfo as its state.
 * The other methods take that same state object to read messages, send replies, check the socket
 * and get the peer address. An incoming message is a 4-byte text field holding the decimal body
 * length, followed by that many UTF-8 bytes. Outgoing strings built by PrepareStr and
 * PrepareStrUTF use the same 4-character length fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.Remoting.Contexts;

namespace ServerTSD
{
    class SocketServ
    {
        /// <summary>
        /// Pairs a client socket with the thread that serves it, and is the object passed as state
        /// to every per-connection method.
        /// </summary>
        internal class ConnectionInfo
        {
            public Socket Socket;
            public Thread Thread;
        }
        internal static Socket Server;
        internal static IPAddress ipAddr;
        internal static IPEndPoint ipEndPoint;

        static internal List<ConnectionInfo> _connections = new List<ConnectionInfo>();
        /// <summary>
        /// Only CreateSocketNew reads Port, while CreateSocket always binds to 2010.
        /// </summary>
        internal static int Port;

        /// <summary>
        /// Every error is swallowed, so this can be called when Server is already closed or was
        /// never created.
        /// </summary>
        public static void CloseSocket()
        {
            try
            {
                try
                {
                    Server.Shutdown(SocketShutdown.Both);

                }
                catch
                {
                }
                try
                {
                    Server.Close();
                }
                catch { }
            }
            catch { }
        }

        /// <summary>
        /// Closes one client connection the same way, ignoring failures, and state must be a
        /// ConnectionInfo.
        /// </summary>
        internal void CloseHandler(object state)
        {
            ConnectionInfo clientInfo = (ConnectionInfo)state;
            try
            {
                try
                {

                    clientInfo.Socket.Shutdown(SocketShutdown.Both);

                }
                catch
                {
                }
                try
                {
                    clientInfo.Socket.Close();
                }
                catch { }
            }
            catch { }
        }

        /// <summary>
        /// Blocks the calling thread in the accept loop until something throws. The single Form1
        /// created here is the handler object for every client thread.
        /// </summary>
        public void CreateSocket()
        {
            Form1 F1 = new Form1();
            ipAddr = IPAddress.Any;
            ipEndPoint = new IPEndPoint(ipAddr, 2010);
            //создали socket для получения информации
            try
            {
                Server = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            }
            catch (SocketException exe)
            {
                // Any other socket error leaves Server unset, so the Bind below fails and ends in
                // the general catch.
                if (exe.SocketErrorCode == SocketError.ConnectionRefused)
                {
                    MessageBox.Show("Порт подключения закрыт!");
                    Application.Exit();
                }
            }
            try
            {
                Server.Bind(ipEndPoint);
                // Up to 200 pending connections can wait before Accept picks them up.
                Server.Listen(200);
                while (true)
                {
                    Socket Client = Server.Accept();// если было подключение по сокету
                    if (Client.Connected)
                    {
                        ConnectionInfo info = new ConnectionInfo();

                        info.Socket = Client;
                        info.Thread = new Thread(new ParameterizedThreadStart(F1.GetMessages));
                        // Background threads don't keep the process alive after the main form
                        // closes.
                        info.Thread.IsBackground = true;
                        info.Thread.Start(info);

                        // The list is locked because entries may be added while other threads use
                        // it.
                        lock (_connections) _connections.Add(info);
                    }
                }
            }
            catch (System.Exception)
            {
                MessageBox.Show("Проблемы с подключением!");
            }
        }

        /// <summary>
        /// Only creates the socket on Port; binding and listening are not done here. It returns
        /// false when creation throws a SocketException.
        /// </summary>
        public bool CreateSocketNew()
        {
            ipAddr = IPAddress.Any;
            ipEndPoint = new IPEndPoint(ipAddr, Port);
            //создали socket для получения информации
            try
            {
                Server = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            }
            catch (SocketException exe)
            {
                if (exe.SocketErrorCode == SocketError.ConnectionRefused)
                {
                    MessageBox.Show("Порт подключения закрыт!");
                    Application.Exit();
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Both a null socket and send errors are silently ignored, so the caller gets no sign of
        /// failure.
        /// </summary>
        public void SendDataToClient(string Data, object state)
        {
            ConnectionInfo Param = (ConnectionInfo)state;
            Encoding encoding = Encoding.UTF8;
            byte[] data = encoding.GetBytes(Data);

            if (Param.Socket != null)
            {
                try
                {
                    Param.Socket.Send(data);//Отправили данные в сокет
                }
                catch { }
            }

        }

        /// <summary>
        /// Keeps the text from the first ';' on, including it, and trims it, so "12;abc " becomes
        /// ";abc". A leading or missing ';' only trims.
        /// </summary>
        internal string GetPodstroka(string Stroka)
        {
            //по заданной позиции обрезает ненужную строку
            int pos;
            pos = Stroka.IndexOf(";", 0, Stroka.Length);
            if ((pos == 0) | (pos == -1)) { }
            else
            {
                Stroka = Stroka.Remove(0, pos);
            }
            return Stroka.Trim();

        }

        /// <summary>
        /// Reads the 4-byte length (for example, "  25" gives 25) and then exactly that many body
        /// bytes. A length of zero reads nothing and returns true with empty Text. A length above
        /// the 40960-byte buffer, or a negative one, throws inside Receive and returns false.
        /// </summary>
        internal bool cReceive(ref string Text, ref string ErrorText, object state)
        {
            ConnectionInfo PCInfo = (ConnectionInfo)state;

            Encoding encoding = Encoding.UTF8;
            byte[] data = new byte[40960];
            string Stroka = "";
            int bytesRead = 0;            
            Thread.Sleep(1);
            try
            {
                bytesRead = ReceiveAll(PCInfo.Socket, data, 4);// если сработало подключение - получаем информацию
            }
            catch
            {
                ErrorText = "Ошибка при чтении данных!";
                return false;
            }
            Stroka += encoding.GetString(data, 0, bytesRead);
            Stroka = Stroka.Trim();
            int CountStroka;
            try
            {
                // If the peer closes before sending digits, the string is empty and the conversion
                // throws, which ends in the read-error result.
                CountStroka = Convert.ToInt32(Stroka);
            }
            catch
            {
                ErrorText = "Ошибка при чтении данных!";
                return false;
            }
            Stroka = "";

            try
            {
                bytesRead = ReceiveAll(PCInfo.Socket, data, CountStroka);// если сработало подключение - получаем информацию
            }
            catch
            {
                ErrorText = "Ошибка при чтении данных!";
                return false;
            }
            Stroka += encoding.GetString(data, 0, bytesRead);
            Stroka = Stroka.Trim();

            // A body containing "ERROR" or "OK;" anywhere is handed back as ErrorText with false,
            // and these checks run before the "0" test.
            if (Stroka.IndexOf("ERROR", 0) != -1)
            {
                ErrorText = Stroka;
                return false;
            }

            if (Stroka.IndexOf("OK;", 0) != -1)
            {
                ErrorText = Stroka;
                return false;
            }

            if (Stroka == "0")
            {
                ErrorText = "Нечего читать!";
                return false;

            }
            else
            {
                ErrorText = "";
                Text = Stroka.Trim();
                return true;
            }
        }

        //TCP может отдать сообщение частями: читаем, пока не придут все Count байт или соединение не закроется
        static int ReceiveAll(Socket Socket, byte[] data, int Count)
        {
            int bytesRead = 0;
            // Got starts at 1 so the loop runs at least once. A Receive of 0 means the peer
            // closed, which stops the loop early with fewer than Count bytes.
            int Got = 1;
            while (bytesRead != Count && Got > 0)
            {
                Got = Socket.Receive(data, bytesRead, Count - bytesRead, SocketFlags.None);
                bytesRead += Got;
            }
            return bytesRead;
        }

        internal bool ProverkaSocketa(object state)
        {
            ConnectionInfo PCInfo = (ConnectionInfo)state;

            if (!PCInfo.Socket.Connected)
                return false;

            // The timeout is in microseconds, so this waits up to 100 seconds for the socket to
            // become writable.
            if (PCInfo.Socket.Poll(100000000, SelectMode.SelectWrite))
                return true;

            return false;
        }
        internal string GetIP(object state)
        {
            ConnectionInfo PCInfo = (ConnectionInfo)state;
            string IP = "";
            try
            {
                // Returns an empty string if the remote endpoint can't be read.
                IP = ((IPEndPoint)PCInfo.Socket.RemoteEndPoint).Address.ToString();
            }
            catch { }
            return IP;

        }
        /// <summary>
        /// Pads a number's decimal form to 4 characters: 7 gets three spaces and 123 gets one. Five
        /// or more digits get no padding, which widens the field.
        /// </summary>
        static string GetSpaces(int CountS)
        {
            string CountText = CountS.ToString();
            string Stroka = "";
            CountS = 4 - CountText.Length;
            for (int I = 0; I < CountS; I++)
            {
                Stroka = Stroka + " ";
            }
            return Stroka;
        }

        /// <summary>
        /// Lengths are UTF-16 character counts, so ["ab","xyz"] gives "4   2   2   ab3   xyz".
        /// </summary>
        internal string PrepareStr(string[] Arr)
        {
            string Spases = "";
            string Stroka = "4   ";
            Spases = GetSpaces(Arr.Length);
            Stroka += Arr.Length.ToString() + Spases;
            foreach (var item in Arr)
            {
                Spases = GetSpaces(item.Length);
                Stroka += item.Length + Spases + item;
            }
            return Stroka;
        }
        /// <summary>
        /// Same layout, but each length is the UTF-8 byte count, so a Cyrillic letter counts as 2.
        /// </summary>
        internal string PrepareStrUTF(string[] Arr)
        {
            string Spases = "";
            string Stroka = "4   ";
            Spases = GetSpaces(Arr.Length);
            Stroka += Arr.Length.ToString() + Spases;
            foreach (var item in Arr)
            {
                Spases = GetSpaces(GetCountFromUTF(item));
                Stroka += GetCountFromUTF(item).ToString() + Spases + item;
            }
            return Stroka;
        }
        internal static int GetCountFromUTF(string Text)
        {
            Encoding encoding = Encoding.UTF8;
            byte[] data = encoding.GetBytes(Text);//преобразовали текст в массив byte
            return data.Count();
        }
    }
}
