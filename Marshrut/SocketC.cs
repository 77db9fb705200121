/*
 * Keeps one static TCP connection to a server and exchanges UTF-8 text with it in length-prefixed
 * frames. A request is collected by PrepareForSend into ListToSend, turned into text with
 * four-character, space-padded length fields, and written by SendDataToServer, which opens the
 * connection when there is none and reopens it after a failed send. A reply is awaited with
 * ProverkaSocketa and then read either as one frame with a twelve-byte header (GetDataFromServer)
 * or as frames with a four-byte header (cReceive), which recive and reciveExt repeat for a
 * count-prefixed list; the SendGetData overloads chain these steps in that order. The socket, the
 * connection settings and ListToSend are static, so every caller shares them and a new request
 * overwrites the previous one. Failures come back as false or null with Russian error text, which
 * is also shown in a message box unless WithoutMessages is set.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Linq;

using System.Threading;


namespace Marshrut
{
    class SocketC
    {
        /// <summary>
        /// ipHost, ipAddr and ipEndPoint are overwritten by every CreateSocket call and are read
        /// only there.
        /// </summary>
        static IPHostEntry ipHost;
        static IPAddress ipAddr;
        static IPEndPoint ipEndPoint;
        /// <summary>
        /// The one connection that every send and receive uses; null means none is open, and
        /// SendDataToServer then creates it.
        /// </summary>
        internal static Socket Client;
        /// <summary>
        /// IP is passed to Dns.GetHostEntry, and Port is decimal text that is trimmed before
        /// parsing; both must be set before the first connection is made.
        /// </summary>
        internal static string IP;
        internal static string Port;
        /// <summary>
        /// Measured in microseconds, because Socket.Poll takes that unit; it is how long
        /// ProverkaSocketa waits for a reply to begin.
        /// </summary>
        internal static int TimeOut_Read;
        
        

        internal static string Sotr;
        /// <summary>
        /// When true, failures are reported only through return values and ErrorText, with no
        /// message boxes.
        /// </summary>
        public static bool WithoutMessages = false;

        // создаем сокет
        public static bool CreateSocket()
        {
            // Takes the first IPv4 address, since the socket is IPv4-only. An unresolvable host or a
            // bad port fails like a refused connection.
            try
            {
                ipHost = Dns.GetHostEntry(IP);
                ipAddr = ipHost.AddressList.First(a => a.AddressFamily == AddressFamily.InterNetwork);
                ipEndPoint = new IPEndPoint(ipAddr, Int32.Parse(Port.Trim()));
                // Any previous Client is not closed here; ConnectWithSocket closes it before
                // calling this method.
                Client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                Client.Connect(ipEndPoint);
                return true;
            }
            catch
            {
                if (!WithoutMessages) { MessageBox.Show("Ошибка соединения с сервером, возможно он не запущен!", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1); }
                return false;
            }
           
        }

        static internal bool ProverkaSocketa()
        {
            // Poll also returns true when the peer has closed the connection, so a true result
            // does not promise data; the next Receive then gets zero bytes.
            if (Client.Poll(TimeOut_Read, SelectMode.SelectRead))
            { return true; }
            else
            {
                if (!WithoutMessages) { MessageBox.Show("Данные не дошли!", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1); }
                return false;
            }
        }

        internal static bool ConnectWithSocket()
        {
            // The old socket is closed first, so a reconnect does not leave it open.
            CloseSocket();
            if (CreateSocket()) { return true; }
            else { return false; }
        }

        //закрываем сокет
        public static void CloseSocket()
        {
            // Nulling Client is what tells SendDataToServer to reconnect. Shutdown throws on a socket
            // that never connected; it is closed all the same.
            if (Client != null)
            {
                try
                {
                    Client.Shutdown(SocketShutdown.Both);
                }
                catch { }
                Client.Close();
                Client = null;
            }
        }


        #region сокеты 

        /// <summary>
        /// Returns the local address the connection uses, or an empty string when it is not
        /// connected; Client must be non-null.
        /// </summary>
        internal string ReturnIP()
        {   
            string str ="";
            if (SocketC.Client.Connected)
            {str = ((IPEndPoint)SocketC.Client.LocalEndPoint).Address.ToString();}
            return str;
        }

        /// <summary>
        /// This is a shared buffer. PrepareForSend clears and refills it, and PrepareStr and
        /// PrepareStrUTF turn it into text.
        /// </summary>
        static internal List<string> ListToSend = new List<string>();

        /// <summary>
        /// Writes the fixed prefix, then the entry count, then each entry preceded by its character
        /// length, with every number padded to four characters. For example, the list "0001","7"
        /// gives "4   2   4   00011   7".
        /// </summary>
        internal static string PrepareStr()
        {
            string Sp="";
            string TextToSend="4   ";
            
            Sp = GetSpaces(ListToSend.Count);
            TextToSend += ListToSend.Count.ToString() + Sp;

            foreach(string str in ListToSend)
            {
                Sp = GetSpaces(str.Length);
                TextToSend += str.Length.ToString() + Sp + str;
            }

            return TextToSend;
        }

        /// <summary>
        /// Same frame as PrepareStr, but each length is the UTF-8 byte count, which is what the
        /// receiver reads. For example "abc" gives "3   abc", while a two-letter Cyrillic word
        /// gives "4   " followed by those two letters, since each letter takes two bytes.
        /// </summary>
        internal static string PrepareStrUTF()
        {
            string Sp = "";
            string TextToSend = "4   ";

            // This field counts entries, not bytes.
            Sp = GetSpaces(ListToSend.Count);
            TextToSend += ListToSend.Count.ToString() + Sp;

            foreach (string str in ListToSend)
            {
                Sp = GetSpaces(GetCountFromUTF(str));
                TextToSend += GetCountFromUTF(str).ToString() + Sp + str;
            }

            return TextToSend;            
        }

        /// <summary>
        /// Returns the size of the UTF-8 encoding: "abc" gives 3, and a single Cyrillic letter
        /// gives 2.
        /// </summary>
        internal static int GetCountFromUTF(string Text)
        {
            Encoding Unic = Encoding.UTF8;
            byte[] item;
            item = Unic.GetBytes(Text);
            return item.Count();
        }

        /// <summary>
        /// Builds the list "0001", Ivent, DataToSend and then the extra items. For example, Ivent
        /// "5" with DataToSend "ab" and no array gives "4   3   4   00011   52   ab".
        /// </summary>
        internal static string PrepareForSend(string Ivent, string DataToSend, string[] Arr)
        {
            ListToSend.Clear();
            ListToSend.Add("0001");
            ListToSend.Add(Ivent);
            ListToSend.Add(DataToSend);
            
            // Null items in Arr are skipped, so the count field matches the entries that follow.
            // Ivent and DataToSend are added as given and must be non-null, because every entry is
            // encoded.
            if (Arr != null)
            {
                foreach (string str in Arr)
                {
                    if (str != null)
                    {
                        ListToSend.Add(str);
                    }
                }
            }

            return PrepareStrUTF();
        }

        //отправляем данные
        public static bool SendDataToServer(string Data, ref string ErrorText)
        {
            Encoding Unic = Encoding.UTF8;
            // A null IP passes this test; CreateSocket then fails, Client stays null, and the
            // error below is returned.
            if (IP == "")
            {
                ErrorText = "не установлены настройки соединения";
                return false; 
            }

            // CreateSocket assigns Client before it connects, so the null check detects a failure
            // only before that: a bad address or port.
            if (Client == null) 
            { 
                CreateSocket();
                if (Client == null)
                {
                    ErrorText = "не удалось установить соединение с сервером";
                    return false;
                } 
            }

            byte[] item;
            // After a refused connection Client is non-null but not connected, and control falls
            // through to the reconnect at the end.
            if (Client.Connected)
            {
                try
                {                    
                    item = Unic.GetBytes(Data);
                    Client.Send(item);
                    return true;
                }

                catch
                {
                    ErrorText = "Не удалось отправить запрос на сервер, попробуйте еще раз!";
                    // Reconnecting leaves a fresh socket for the next call. This request is not
                    // sent again, and the caller receives false.
                    ConnectWithSocket();
                    return false;
                }
            }

            ErrorText = "Не удалось отправить запрос на сервер, попробуйте еще раз!";
            ConnectWithSocket();
            return false;
        }

        /// <summary>
        /// Reads one frame: a four-byte ASCII length, then that many bytes of UTF-8 text, each read
        /// whole even when it arrives in several pieces.
        /// </summary>
        internal static bool cReceive(ref string Text, ref string ErrorText)
        {
            Encoding Unic = Encoding.UTF8;
            // The 40960-byte buffer holds one whole frame, and the header length is checked
            // against its size below.
            byte[] Bytes = new byte[4096 * 10];
            //приняли текст
            String PodStroka = "";
            int recvbytes = 0;
            Thread.Sleep(1);

            try
            {
                // The header is read as up to four bytes and trimmed, so "17  " gives 17. If the
                // connection closes before any byte arrives, the text is empty and the conversion
                // below throws.
                recvbytes = ReceiveAll(Bytes, 4);
            }
            catch
            {
                ErrorText = "Ошибка при чтении данных!";
                return false;
            }
            PodStroka += Unic.GetString(Bytes, 0, recvbytes);
            PodStroka = PodStroka.Trim();
            Int32 Count;
            try
            {
                Count = Convert.ToInt32(PodStroka);
            }
            catch
            {
                ErrorText = "Ошибка при чтении данных!";
                return false;
            }
            // This bound keeps ReceiveAll inside the buffer. A length of 0 reads nothing, and the
            // empty text is returned as success.
            if (Count < 0 || Count > Bytes.Length)
            {
                ErrorText = "Ошибка при чтении данных!";
                return false;
            }
            PodStroka = "";
            try
            {
                recvbytes = ReceiveAll(Bytes, Count);                
            }
            catch
            {
                ErrorText = "Ошибка при чтении данных!";
                return  false;
            }
            PodStroka += Unic.GetString(Bytes, 0, recvbytes);
            // The body is tested in this order. If it contains ERROR anywhere, the whole body
            // becomes ErrorText and the result is false, even when SUCCESS is also present. If it
            // contains SUCCESS, the body is returned. If it is exactly "0", the result is false.
            // Any other text is returned.
            PodStroka = PodStroka.Trim();


            //ищем признак окончания
            if (PodStroka.IndexOf("ERROR", 0) != -1)
            {
                ErrorText = PodStroka;
                return false;
            }
            if (PodStroka.IndexOf("SUCCESS", 0) != -1)
            {
                ErrorText = "";
                Text = PodStroka;
                return true;
            }

            if (PodStroka == "0")
            {
                ErrorText = "Нечего читать!";
                return false;
            }

            ErrorText = "";

            Text = PodStroka.Trim();
            return true;
        }

        /// <summary>
        /// Receives until Count bytes have come or the connection closes: TCP may deliver a frame in
        /// several pieces.
        /// </summary>
        static int ReceiveAll(byte[] Bytes, int Count)
        {
            // Got starts at 1 so the loop runs when Count is above 0. A Receive that returns zero
            // means the peer has closed the connection, and the shorter total is returned. Socket
            // exceptions pass up to the callers' catch blocks.
            int recvbytes = 0;
            int Got = 1;
            while (recvbytes != Count && Got > 0)
            {
                // Each call asks only for the bytes still missing and places them at offset
                // recvbytes, so the pieces land end to end.
                Got = Client.Receive(Bytes, recvbytes, Count - recvbytes, 0);
                recvbytes += Got;
            }
            return recvbytes;
        }

        /// <summary>
        /// The first frame holds a count, and that many frames follow. The result is a 5000-slot
        /// array whose slots past the count stay null. Any failure shows a message, unless
        /// WithoutMessages is set, and returns null.
        /// </summary>
        internal static string[] recive()
        {
            string Text = "";
            string ErrorText = "";
            string[] ArrOfString = new string[5000];
            // Only the first frame waits through Poll; later frames block in Receive until data
            // arrives or an error occurs.
            if (!ProverkaSocketa()) {return null;  }
            if (!cReceive(ref Text, ref ErrorText))
             { 
                if (ErrorText != "" && !WithoutMessages)
                { MessageBox.Show(ErrorText,"Сообщение"); }
                return null; 
            }
            if (Text != "0")
            {
                int GoodCoutn;

                try
                {
                    GoodCoutn = Convert.ToInt32(Text);
                }
                catch
                {
                    if (!WithoutMessages) { MessageBox.Show("Ошибка при чтении данных!", "Сообщение"); }
                    return null;
                }

               
                // A count above 5000 is rejected. A negative count passes this test and returns
                // the array with no slots filled.
                if (GoodCoutn > ArrOfString.Length)
                {
                    if (!WithoutMessages) { MessageBox.Show("Ошибка при чтении данных!", "Сообщение"); }
                    return null;
                }

                for (int i = 0; i < GoodCoutn;  i++)
                {
                    Text = "";
                    ErrorText = "";
                    if (!cReceive(ref Text, ref ErrorText))
                    {
                        if (ErrorText != "" && !WithoutMessages) 
                        {                            
                            MessageBox.Show(ErrorText, "Сообщение");                            
                        }
                      
                        return null;
                    }

                    ArrOfString[i] = Text;
                }

                return ArrOfString;
            }
            else
            {               
                if (!WithoutMessages) { MessageBox.Show("Ошибка получения данных!", "Сообщение"); }
                return null;
            }
        }

        /// <summary>
        /// Reads the same count-prefixed list as recive, but into an array the caller supplies,
        /// whose length caps the count. Errors go to ErrorText instead of message boxes, except the
        /// one ProverkaSocketa may show.
        /// </summary>
        internal static bool reciveExt(ref String[] ArrOfString, ref string ErrorText)
        {
            string Text = "";
                    
            if (!ProverkaSocketa()) { return false; }
            if (!cReceive(ref Text, ref ErrorText))
            {
               
                return false;
            }

            // An empty count frame counts as success and leaves the array untouched.
            if (Text == "") { return true; }
           
            if (Text != "0")
            {
                int GoodCoutn;

                try
                {
                    GoodCoutn = Convert.ToInt32(Text);
                }
                catch
                {
                    ErrorText = "Ошибка при чтении данных!";
                    return false;
                }
               
                if (ArrOfString == null || GoodCoutn > ArrOfString.Length)
                {
                    ErrorText = "Ошибка при чтении данных!";
                    return false;
                }

                for (int i = 0; i < GoodCoutn; i++)
                {
                    Text = "";
                    ErrorText = "";
                    if (!cReceive(ref Text, ref ErrorText))
                    {

                        return false;
                    }

                    ArrOfString[i] = Text;
                }

                return true;
            }
            else
            {
                ErrorText = "Ошибка получения данных!";
                return false;
            }
        }

        /// <summary>
        /// The header here is twelve bytes: eight skipped bytes, then a four-digit length. A shorter
        /// header, as when the server has closed the connection, is a read error.
        /// </summary>
        internal static bool GetDataFromServer(ref String Text, ref string ErrorText)
        {
            Encoding Unic = Encoding.UTF8;
            byte[] Bytes = new byte[4096 * 10];
            //приняли текст
            string PodStroka = "";
            int recvbytes = 0;
            Thread.Sleep(1);
            
            try
            {
            recvbytes = ReceiveAll(Bytes, 12);
            }
            catch
            {
                ErrorText = "Ошибка при чтении данных!";
                return false;
            }
           
            PodStroka += Unic.GetString(Bytes, 0, recvbytes);
            Int32 Count;

            try
            {
                // Remove(0, 8) drops the first eight characters, and the rest is parsed with
                // surrounding spaces allowed, so a header ending in "25  " gives 25.
                Count = Convert.ToInt32(PodStroka.Remove(0, 8));
            }
            catch
            {
                ErrorText = "Ошибка при чтении данных!";
                return false;
            }

            if (Count < 0 || Count > Bytes.Length)
            {
                ErrorText = "Ошибка при чтении данных!";
                return false;
            }
            
            PodStroka = "";

            try
            {
                recvbytes = ReceiveAll(Bytes, Count);
            }
            catch
            {
                ErrorText = "Ошибка при чтении данных!";
                return false;
            }

            PodStroka += Unic.GetString(Bytes, 0, recvbytes);         
            PodStroka = PodStroka.Trim();
          
            //ищем признак окончания
            if (PodStroka.IndexOf("ERROR", 0) != -1)
            {
                ErrorText = PodStroka;
                return false;
            }

            if (PodStroka == "0")
            {
                ErrorText = "Нечего читать!";
                return false;
            }

            ErrorText = "";
            Text = PodStroka.Trim();              
            return true;
        }

        /// <summary>
        /// Reads the reply with a single Receive of at most 2048 bytes and no length header, so a
        /// longer or split reply is only partly read. ERROR is tested before SUCCESS, and in both
        /// cases ErrorText receives the text after the first ';'; "SUCCESS;saved" returns true with
        /// "saved".
        /// </summary>
        public static bool  GetDataFromServerEND(ref String ErrorText)
        {
            ErrorText = "";
            Encoding Unic = Encoding.UTF8;
            String PodStroka = "";
            Byte[] Bytes = new Byte[2048];
            int recvbytes = 0;

            try
            {
                recvbytes = Client.Receive(Bytes);
            }
            catch 
            {
                 ErrorText = "Ошибка при чтении данных!";
                 return false;                    
            }

            PodStroka += Unic.GetString(Bytes, 0, recvbytes);
            if (PodStroka.IndexOf("ERROR", 0) != -1)
            {
                ErrorText = GetPodstroka(PodStroka); return false;
            }
            if (PodStroka.IndexOf("SUCCESS" , 0) != -1)
            { ErrorText = GetPodstroka(PodStroka); return true; }
            ErrorText = "Ошибка получения данных!";          
            return false;            
        }

        /// <summary>
        /// TextToSend carries the request data in and the reply out. On failure it holds the packed
        /// request, not a reply. Of the three overloads, only this one reconnects when no reply
        /// arrives in time.
        /// </summary>
        internal static bool SendGetData(string Ivent, ref String TextToSend, ref string ErrorText)
        {
            TextToSend = PrepareForSend(Ivent,TextToSend,null);
            if (!SendDataToServer(TextToSend, ref ErrorText))
            { return false; }
            if (!ProverkaSocketa())
            {
                ErrorText = "Данные не дошли";
                ConnectWithSocket();
                return false;
            }
            if (!GetDataFromServer(ref TextToSend, ref ErrorText))
            { return false; }
            return true;
        }

        /// <summary>
        /// When GetArr is empty, one frame with a twelve-byte header is read into TextToSend.
        /// Otherwise reciveExt fills GetArr with a count-prefixed list of four-byte-header frames.
        /// GetArr must be non-null, because Count() throws on null.
        /// </summary>
        internal static bool SendGetData(string Ivent, ref String TextToSend, ref string ErrorText, string[] ArrToSend, ref string[] GetArr)
        {
            TextToSend = PrepareForSend(Ivent, TextToSend, ArrToSend);
            if (!SendDataToServer(TextToSend, ref ErrorText))
            { return false; }
            if (!ProverkaSocketa())
            {
                ErrorText = "Данные не дошли";
                return false;
            }
            if (GetArr.Count() == 0)
            {
                if (!GetDataFromServer(ref TextToSend, ref ErrorText))
                { return false; }
            }
            else
            {
                 if (!reciveExt( ref GetArr, ref ErrorText))
                { return false; }
            }
            return true;
        }

        /// <summary>
        /// Works like the first overload but also sends ArrToSend, and it does not reconnect when
        /// Poll times out.
        /// </summary>
        internal static bool SendGetData(string Ivent, ref String TextToSend, ref string ErrorText,string[] ArrToSend)
        {

            TextToSend = PrepareForSend(Ivent, TextToSend, ArrToSend);
           if (!SendDataToServer(TextToSend, ref ErrorText))
            { return false; }
            if (!ProverkaSocketa())
            {
                ErrorText = "Данные не дошли";
                return false;
            }
            if (!GetDataFromServer(ref TextToSend, ref ErrorText))
            { return false; }
            return true;
        }

        /// <summary>
        /// Splits off the first ';' field: "a;b;c" returns "a" and leaves "b;c" in Stroka. If there
        /// is no ';', it returns "" and Stroka is unchanged.
        /// </summary>
        internal static string RazbivkaStroki(ref string Stroka)
        {
            string Podstr = "";
            string SubStr = "";
            if (Stroka == "") { return SubStr; }
            int pos = Stroka.IndexOf(";",0,Stroka.Length);          
                if (pos >= 0)
                {
                    Podstr = Stroka.Remove(0, pos+1);
                    SubStr = Stroka.Remove(pos, Stroka.Length-pos);
                    Stroka = Podstr;        
                }           
            return SubStr;   
   }

        /// <summary>
        /// Pads to four characters: 7 gives three spaces and 1234 gives none. Five or more digits
        /// give a negative count, so no spaces are added.
        /// </summary>
        static private string GetSpaces(int CountS)
        {
            string CountText = CountS.ToString();
            string Text = "";

            CountS = 4 - CountText.Length;

            for (int i = 0; i < CountS; i++)
            {
                Text += " ";
            }
            return Text;
        }

        #endregion

        /// <summary>
        /// When the first space comes after position 0, everything before it is dropped and the
        /// rest is trimmed: "12 abc" gives "abc". If the text starts with a space or has none, it
        /// is only trimmed.
        /// </summary>
        public static string DelBackSpace(string TextData)
        {
            int index = TextData.IndexOf(" ", 0, TextData.Length);
            if (!(index == 0 || index == -1))
            {
                TextData = TextData.Remove(0, index);
            }
            TextData = TextData.Trim();

            return TextData;
        }

        /// <summary>
        /// Drops everything up to and including the first ';' unless it is at position 0 or absent,
        /// then trims: "SUCCESS;ok " gives "ok".
        /// </summary>
        internal static String GetPodstroka(String Stroka)
        {
            int pos = Stroka.IndexOf(";", 0, Stroka.Length);
            if (!(pos == 0 || pos == -1))
            {
                Stroka = Stroka.Remove(0, pos+1);
            }
            return Stroka.Trim();
        }

        /// <summary>
        /// Removes every "ERROR;" and "ERROR," in the text, so "ERROR;bad id" becomes "bad id".
        /// </summary>
        internal static String PrepareErrorText(String ErrorText)
        {
            ErrorText = ErrorText.Replace("ERROR;","");
            ErrorText = ErrorText.Replace("ERROR,", "");
            return ErrorText;
        }
    }

   
}
