/*
 * Runs a TCP request server behind a WinForms window: settings come from an ini file, a listener
 * thread accepts sockets and starts one background thread per client, and each client thread reads
 * a framed batch of strings, passes it to a pooled COM connection and sends back the answer.
 * Pooled COM connections live in TableWithCOM and are handed out by locking the COM object with
 * Monitor, so one connection serves one request at a time. Each client thread records itself in
 * ActiveConnections under the code of its first row. A UI timer drops expired pooled connections,
 * aborts older client threads that share a code with a newer one, and restarts the application
 * after 12 hours.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Net.Sockets;
using System.IO;
using System.Diagnostics;
using System.Threading;

namespace ServerTSD
{
    public partial class Form1 : Form
    {

        /// <summary>
        /// The single listener thread running WaitConnection; it is created in the constructor and
        /// started once, by Form1_Load or button1_Click.
        /// </summary>
        private static Thread WaitingForConnecting;

        private Form2 Form2 = null;
        private Form3 Form3 = null;


        /// <summary>
        /// Chosen by GetSet from the first ini line: true means a file base (no Server value),
        /// false means a server base.
        /// </summary>
        internal static bool FBase = false;
        internal static string Server = null;
        internal static string Base = null;
        internal static string User = null;
        internal static string Password = null;
        internal static string NameOfProc = null;
        internal static int Version1C;
        internal static string PathToProcessor;
        internal static DateTime StartTime;
        /// <summary>
        /// Pool of COM connections shared by all client threads and the timer: column 0 is the
        /// connection object used as a Monitor lock, column 1 its companion object, column 2 the
        /// time after which timer1_Tick may drop it.
        /// </summary>
        private static DataTable TableWithCOM = null;
        /// <summary>
        /// One row per client thread (keyed by GUID), holding the code and IP it served, its first
        /// and latest request times, and the Thread object that timer1_Tick can abort.
        /// </summary>
        internal static DataTable ActiveConnections = null;
        /// <summary>
        /// Scratch list of distinct codes, rebuilt on every timer tick and read by ProverkaCoda.
        /// </summary>
        internal static DataTable TableWithCodes = null;
        /// <summary>
        /// Log of connections dropped by timer1_Tick, written by AddToLog with the code and its
        /// last active time.
        /// </summary>
        internal static DataTable LogDisConnect = null;



        public Form1()
        {
            InitializeComponent();
            // The thread is only created here; GetSet must run before Form1_Load so the settings
            // checks there see loaded values.
            WaitingForConnecting = new Thread(WaitConnection);
            GetSet();

            // All shared tables are built in the constructor, before Form1_Load can start the
            // listener and client threads that use them.
            TableWithCOM = new DataTable();
            TableWithCOM.TableName = "TableWithCOM";
            TableWithCOM.Columns.Add(new DataColumn("COM", typeof(object)));
            TableWithCOM.Columns.Add(new DataColumn("refObject", typeof(object)));
            TableWithCOM.Columns.Add(new DataColumn("TimeCreate", typeof(DateTime)));

            ActiveConnections = new DataTable();
            ActiveConnections.TableName = "ActiveConnections";
            ActiveConnections.Columns.Add(new DataColumn("GUID", typeof(string)));
            ActiveConnections.Columns.Add(new DataColumn("CODE", typeof(string)));
            ActiveConnections.Columns.Add(new DataColumn("IP", typeof(string)));
            ActiveConnections.Columns.Add(new DataColumn("TimeStart", typeof(DateTime)));
            ActiveConnections.Columns.Add(new DataColumn("LastActiveTime", typeof(DateTime)));
            ActiveConnections.Columns.Add(new DataColumn("Treath", typeof(object)));

            TableWithCodes = new DataTable();
            TableWithCodes.Columns.Add(new DataColumn("CODE", typeof(string)));

            LogDisConnect = new DataTable();
            LogDisConnect.Columns.Add(new DataColumn("CODE", typeof(string)));
            LogDisConnect.Columns.Add("LastActiveTime", typeof(DateTime));

        }


        #region/* АККУРАТНЫЙ ВЫХОД */
        /// <summary>
        /// Manual start: opens the listening socket through CreateSocketNew, refuses to start while
        /// any required setting is empty or the port is 0, then starts the listener and the timer.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            SocketServ SocketServ = new SocketServ();
            // CreateSocketNew runs before the settings check, so its failure ends the click
            // without any message from this method.
            if (!SocketServ.CreateSocketNew()) { return; }
            // In file-base mode Server is not read by GetSet and may be null, so it is left out of
            // this check.
            if (FBase)
            {
                if (Base == "" | User == "" | Password == "" | NameOfProc == "" | SocketServ.Port == 0 | PathToProcessor == "")
                {
                    MessageBox.Show("Перед запуском установите настройки!");
                    return;
                }
            }
            else
            {
                if (Server == "" | Base == "" | User == "" | Password == "" | NameOfProc == "" | SocketServ.Port == 0 | PathToProcessor == "")
                {
                    MessageBox.Show("Перед запуском установите настройки!");
                    return;
                }
            }

            // Disabling the button keeps the listener thread from being started a second time,
            // which Thread.Start would reject with an exception.
            button1.Enabled = false;
            listBox1.Items.Add(DateTime.Now.ToLongTimeString() + ": Запуск");
            WaitingForConnecting.Start();
            timer1.Enabled = true;
            // StartTime is the reference point for the 12-hour restart in timer1_Tick.
            Form1.StartTime = DateTime.Now;
        }
        private void button2_Click(object sender, EventArgs e)
        {
            Close();
        }
        /// <summary>
        /// Called from FormClosed: raises the exit flag before the listener socket is closed, so
        /// the exception Accept then throws is not reported as a connection problem.
        /// </summary>
        private void ExitProgramm()
        {

            ExitApplication = true;

            try
            {
                
                // Any exception from aborting the listener is swallowed so the socket close and
                // Application.Exit still run.
                WaitingForConnecting.Abort();
            }
            catch
            {

            }

            SocketServ.CloseSocket();
            Application.Exit();

        }
        /// <summary>
        /// Matches AddMessage and AddConnectionMessage so client threads can marshal list box
        /// writes to the UI thread through Invoke.
        /// </summary>
        internal delegate void MessageDelegate(string aString);
        /// <summary>
        /// Read by WaitConnection's catch block to tell a shutdown from a real listener failure.
        /// </summary>
        internal static bool ExitApplication = false;

        /// <summary>
        /// Body of each client thread: loops request by request until the client disconnects, sends
        /// a bad frame or the socket check fails, and then closes its own socket and returns.
        /// </summary>
        internal void GetMessages(object state)
        {
            // Each client thread owns its own SocketServ instance for receive, send and close
            // calls on this connection.
            SocketServ SocketServN = new SocketServ();

            string stext = "";
            object V81 = null;
            object refObject = null;

          
            // state is the ConnectionInfo built by WaitConnection, holding this client's socket
            // and thread.
            var SocketServer = (SocketServ.ConnectionInfo)state;
            listBox1.Invoke(new MessageDelegate(AddConnectionMessage), new object[] { System.DateTime.Now.ToLongTimeString() + " : IP:" + SocketServN.GetIP(SocketServer) + " Подключение" });
            string StrIP = SocketServN.GetIP(state);

            // A fresh GUID identifies this thread's single row in ActiveConnections across all its
            // requests.
            string GUIDSocket = System.Guid.NewGuid().ToString();


            // Reused for every request of this client; recive clears and refills it with one
            // string per row.
            DataTable TableTask = new DataTable();
            TableTask.TableName = "TableTask";
            TableTask.Columns.Add(new DataColumn("Row", typeof(string)));

            while (true)
            {
                // A 1 ms sleep per pass, so a looping client thread yields the CPU between
                // requests.
                System.Threading.Thread.Sleep(1);
                try
                {

                    // A false result covers a closed socket, a failed read, a count of "0" and a
                    // count that is not an integer; all of them end this client.
                    if (!recive(state, SocketServN, TableTask))
                    {
                        ViewError("Отключение!", StrIP, state, SocketServN);
                        DeleteToTableActiveConnections(GUIDSocket);
                        SocketServN.CloseHandler(state);//Закрываем потоковый сокет
                        state = null;
                        SocketServN = null;
                        TableTask = null;
                        StrIP = null;
                        break;
                    }


                    if (TableTask.Columns.Count == 0)
                    {
                        ViewError("Ошибка получения данных!", StrIP, state, SocketServN);
                        continue;
                    }

                    // Zero rows can still follow a true result from recive when the count is
                    // negative, for example "-1": the loop in recive runs zero times, and the else
                    // branch below then closes the client.
                    if (TableTask.Rows.Count != 0)
                    {
                        try
                        {

                            ConnectTo1C8 ConnectTo1C8 = new ConnectTo1C8();
                            // The first row of the batch is the client's code, used in log lines
                            // and as the key for duplicate detection in timer1_Tick.
                            string Code = TableTask.Rows[0][0].ToString();

                            // On return V81 is either a pooled connection whose Monitor this
                            // thread now holds, or still null when every pooled connection is busy
                            // or the pool is empty.
                            FindComRow(ref V81, ref refObject);

                            // With no free pooled connection a new one is opened and added to the
                            // pool, so the pool grows to the number of requests running at the
                            // same time.
                            if (V81 == null)
                            {
                                string ArgConnect = "";
                                

                                // The connection string names a server and a base in server mode,
                                // and a base path in file mode, each with the user and password
                                // from the ini file.
                                if (!FBase)
                                {
                                    ArgConnect = "Srvr=\"" + Server + "\";Ref=\"" + Base + "\";Usr=\"" + User + "\";Pwd=\"" +
                                                  Password + "\"";
                                }
                                else
                                {
                                    ArgConnect = "File=\"" + Base + "\";Usr=\"" + User + "\";Pwd=\"" + Password + "\"";
                                }
                                string ErrorText = "";

                                // On failure the batch is dropped, the error text is sent to the
                                // client with its code, and the thread waits for the next request.
                                if (!ConnectTo1C8.ConnectTo1C8_COM(ArgConnect, ref V81, ref refObject, ref ErrorText))
                                {
                                    TableTask.Clear();
                                    ViewError(ErrorText, StrIP + "Код: " + Code, state, SocketServN);
                                    continue;
                                }

                                // The new connection is locked for this thread before it becomes
                                // visible in the pool, so other threads' TryEnter in FindComRow
                                // cannot take it; the Exit in the finally below releases it.
                                System.Threading.Monitor.Enter(V81);
                                lock (TableWithCOM)//Таблицу соединений с 1С меняют все потоки клиентов и таймер
                                {
                                    DataRow Row = TableWithCOM.NewRow();
                                    Row[0] = V81;
                                    Row[1] = refObject;
                                    // A new connection may be dropped by timer1_Tick once it goes
                                    // 20 minutes without being handed out again; FindComRow pushes
                                    // this time forward on every reuse.
                                    Row[2] = DateTime.Now.AddMinutes(20);

                                    TableWithCOM.Rows.Add(Row);
                                }
                            }

                            // The rows are copied in order into a string array, which is passed as
                            // the single argument of the procedure named in the settings.
                            string[] OutputBuffer = new string[TableTask.Rows.Count];
                            int u = 0;
                            string StrCode = "";
                            foreach (DataRow Row in TableTask.Rows)
                            {
                                OutputBuffer[u] = Row[0].ToString();
                                // The second row, when there is one, is appended to the log line
                                // as extra detail; with a one-row batch StrCode stays empty.
                                if (u == 1) { StrCode = Row[0].ToString(); }
                                u++;
                            }
                            object[] Parameters = {
                                OutputBuffer
                            };

                            object Otvet;
                            try
                            {
                                // NameOfProc is called on the connection through
                                // ConnectTo1C8.InvokeObjectMethod, and its result must be a string
                                // array.
                                Otvet = ConnectTo1C8.InvokeObjectMethod(V81, refObject, NameOfProc, Parameters);
                            }
                            finally
                            {
                                System.Threading.Monitor.Exit(V81);//Соединение с 1С свободно и после ошибки
                            }
                            string[] OtvetArr = (string[])Otvet;
                            bool Success ;
                           
                            // Any occurrence of "ERROR" in the first returned element marks the
                            // reply as a failure; for example "ERROR: no item" is sent through
                            // ViewError, while "OK" is sent back whole.
                            if (OtvetArr[0].IndexOf("ERROR") == -1)
                            {
                                Success = true;
                            }
                            else
                            {
                                Success = false;
                            }
                             
                            
                            if (Success)
                            {
                                ConnectTo1C8 = null;
                                refObject = null;
                                V81 = null;
                                Otvet = null;
                                TableTask.Clear();

                                ViewSuccess(OtvetArr, state, ": IP:" + StrIP + " Код: " + Code + " " + StrCode,SocketServN);

                                OutputBuffer = null;
                                OtvetArr = null;
                                // Both the success and the error path record the request, so a
                                // client appears in ActiveConnections only after its first
                                // answered request, and later calls just refresh LastActiveTime.
                                WriteToTableActiveConnections(GUIDSocket, StrIP, Code, System.Threading.Thread.CurrentThread);
                            }
                            else
                            {
                                ConnectTo1C8 = null;
                                refObject = null;
                                V81 = null;
                                Otvet = null;
                                TableTask.Clear();

                                // Only the first element of the reply reaches the client, prefixed
                                // by ViewError with "ERROR;".
                                ViewError(OtvetArr[0], StrIP + " Код: " + Code, state,SocketServN);
                                OutputBuffer = null;
                                OtvetArr = null;

                                WriteToTableActiveConnections(GUIDSocket, StrIP, Code, System.Threading.Thread.CurrentThread);

                                continue;
                            }

                        }
                        catch(Exception ex)  
                        {
                            V81 = null;//Соединение уже отпущено: следующий запрос берёт его заново через FindComRow
                            TableTask.Clear();
                            ViewError("Ошибка записи данных!" + ex.Message, StrIP, state, SocketServN);
                            continue;
                        }

                    }

                    else
                    {
                        // stext is always empty here, so the client gets a bare "ERROR;" and
                        // ViewError writes no log line for it.
                        ViewError(stext, StrIP, state, SocketServN);

                        refObject = null;
                        V81 = null;

                        listBox1.Invoke(new MessageDelegate(AddConnectionMessage), new object[] { System.DateTime.Now.ToLongTimeString() + ": IP:" + StrIP + " Отключение" });
                        SocketServN.CloseHandler(state);
                        state = null;
                        SocketServN = null;
                        TableTask = null;
                        StrIP = null;
                        break;
                    }

                    // After each answered request the socket is checked again, and a client that
                    // is gone is closed without waiting for its next read.
                    if (!SocketServN.ProverkaSocketa(state))
                    {
                        refObject = null;
                        V81 = null;

                        listBox1.Invoke(new MessageDelegate(AddConnectionMessage), new object[] { System.DateTime.Now.ToLongTimeString() + ": IP:" + StrIP + " Отключение" });

                        SocketServN.CloseHandler(state);//Закрываем потоковый сокет
                        state = null;
                        SocketServN = null;
                        TableTask = null;
                        StrIP = null;
                        break;
                    }

                }
                catch (Exception e)
                {
                    // On the .NET Framework a ThreadAbortException is raised again when this catch
                    // block ends, so an aborted thread leaves the loop after closing its socket
                    // instead of continuing.
                    TableTask.Clear();
                    ViewError("Ошибка записи данных!", StrIP, state, SocketServN);
                    if (e is ThreadAbortException) { SocketServN.CloseHandler(state); }//Поток снят таймером: закрываем его сокет
                    continue;
                }
            }

        }

        /// <summary>
        /// Runs on the UI thread through Invoke; setting TopIndex to the last index keeps the
        /// newest line in view.
        /// </summary>
        internal void AddMessage(string Message)
        {
            listBox1.Items.Add(Message);
            listBox1.TopIndex = listBox1.Items.Count - 1;
        }

        private void AddConnectionMessage(string Message)
        {
            listBox1.Items.Add(Message);
            listBox1.TopIndex = listBox1.Items.Count - 1;
        }

        /// <summary>
        /// Reads one request frame: a count message, then that many messages, each stored as one
        /// row of TableTask. For example a count of "3" followed by three messages gives three
        /// rows, and the first of them becomes the code in GetMessages.
        /// </summary>
        internal bool recive(object state, SocketServ SocketServN, DataTable TableTask)
        {
            // Clearing first means a false return leaves no rows from the previous request behind.
            TableTask.Clear();

          
            string Buffer = "";
            string Row = "";
            var client = (SocketServ.ConnectionInfo)state;

            // The socket is checked before any read, so a dead client is reported as a disconnect
            // rather than a read error.
            if (!SocketServN.ProverkaSocketa(state))
            {
                return false;
            }

            // Only the Buffer value of the count message is used; the second ref value is ignored.
            if (!SocketServN.cReceive(ref Buffer, ref Row, state))
            {
                return false;
            }

            // A count of "0" is treated like a disconnect, so a client can end its session by
            // sending zero.
            if (Buffer != "0")
            {

                int MessBuf;

                try
                {
                    // A count that does not parse as an int ends the session instead of throwing
                    // into GetMessages.
                    MessBuf = Convert.ToInt32(Buffer);
                }
                catch
                {
                    return false;
                }

                // If any message of the batch fails to arrive, the whole request fails and the
                // rows read so far are not used.
                for (int i = 0; i < MessBuf; i++)
                {
                    string Buffer1 = "";
                    string MessBuf1 = "";

                    if (!SocketServN.cReceive(ref Buffer1, ref MessBuf1, state))
                    {
                        return false;
                    }

                    DataRow workRow = TableTask.NewRow();
                    workRow[0] = Buffer1;
                    TableTask.Rows.Add(workRow);
                }
                return true;

            }
            else
            {
                return false;
            }

        }

        private void button3_Click(object sender, EventArgs e)
        {
            listBox1.Items.Clear();
        }

        /// <summary>
        /// Runs after FormClosing has already closed the port, so ExitProgramm closes it a second
        /// time before exiting.
        /// </summary>
        private void Form1_FormClosed(object sender, FormClosedEventArgs e)
        {

            ExitProgramm();

        }

        //Application.Exit, а с ним Restart (Перезапуск и перезапуск по таймеру), под Mono вызывает только
        //FormClosing: закрываем порт здесь, иначе поток WaitingForConnecting держит старый процесс и порт
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            ExitApplication = true;
            SocketServ.CloseSocket();
        }

        #endregion

        /// <summary>
        /// Listener thread body: binds and listens on the port from the settings, then accepts
        /// clients in a loop until Accept throws, which happens when the listening socket is
        /// closed.
        /// </summary>
        public void WaitConnection()
        {
            //Прослушивание предупреждений от клиентов
            try
            {




                SocketServ.Server.Bind(SocketServ.ipEndPoint);
                // Up to 10 pending connections can wait in the backlog while this loop starts
                // threads for earlier ones.
                SocketServ.Server.Listen(10);

                while (true)
                {

                    // Accept blocks this thread until a client connects; only this thread ever
                    // calls it.
                    Socket TreadSocket = SocketServ.Server.Accept();

                  
                        if (TreadSocket.Connected)
                        {
                            var ConnectionInfo = new SocketServ.ConnectionInfo();
                            ConnectionInfo.Socket = TreadSocket;
                            // Each client gets its own thread, which receives its ConnectionInfo
                            // as the state argument of GetMessages.
                            ConnectionInfo.Thread = new Thread(GetMessages);
                            // Background threads do not keep the process alive, so open client
                            // sessions do not block Application.Exit or Restart.
                            ConnectionInfo.Thread.IsBackground = true;
                            ConnectionInfo.Thread.Start(ConnectionInfo);
                        }
                                      

                }
            }
            catch (Exception ex)
            {
                // When ExitApplication is set, the exception comes from the shutdown closing the
                // socket and no message is shown.
                if (!ExitApplication)
                {
                    MessageBox.Show("Проблемы с подключением");
                }
            }
        }

        /// <summary>
        /// The settings dialog is modal; it changes nothing here, as values are read only by
        /// GetSet, which runs in the constructor.
        /// </summary>
        private void SettungToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Form2 = new Form2();
            Form2.ShowDialog();
        }

        private void оПрограммеToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Form3 = new Form3();
            Form3.ShowDialog();
        }
        /// <summary>
        /// Returns the text after the first '=', or an empty string when there is no '=' or when
        /// Str is null, since that exception is swallowed. For example "Port=5000" gives "5000",
        /// and "A=B=C" gives "B=C".
        /// </summary>
        private string GetValue(string Str)
        {
            string ss = "";

            try
            {
                int x = Str.IndexOf('=');

                if (x != -1)
                {
                    ss = Str.Remove(0, x + 1);
                }
            }
            catch
            {

            }
            return ss;
        }

        /// <summary>
        /// Reads setinventar.ini from the startup folder, one value per line in fixed order; the
        /// keys left of '=' are never compared, so only line order matters.
        /// </summary>
        private void GetSet()
        {
            string ss;
            // The path is joined with a backslash, which assumes Windows-style paths.
            string FileName = Application.StartupPath + @"\setinventar.ini";
            if (File.Exists(FileName))
            {
                using (StreamReader sr = new StreamReader(FileName))
                {
                    // The first reader is used only for the mode line; the file is opened again
                    // below to read all lines from the start.
                    ss = sr.ReadLine();
                }



                {

                    string s = "";
                    s = GetValue(ss);

                    // Only the exact value "1" selects file mode; any other value, including an
                    // empty one, selects server mode.
                    if (s == "1")
                    {
                        FBase = true;
                    }
                    else
                    {
                        FBase = false;
                    }

                    using (StreamReader sr = new StreamReader(FileName))
                    {
                        if (FBase)
                        {
                            // The first read skips the mode line; file mode then reads Base, User,
                            // Password, procedure name, version, port and processor path.
                            ss = sr.ReadLine();
                            ss = sr.ReadLine();
                            Base = GetValue(ss);
                            ss = sr.ReadLine();
                            User = GetValue(ss);
                            ss = sr.ReadLine();
                            Password = GetValue(ss);
                            ss = sr.ReadLine();
                            NameOfProc = GetValue(ss);

                            ss = sr.ReadLine();
                            try
                            {
                                // A version that is missing or does not parse as a 16-bit number
                                // becomes 0.
                                Form1.Version1C = Int16.Parse(GetValue(ss));
                            }
                            catch
                            {
                                Form1.Version1C = 0;
                            }
                            ss = sr.ReadLine();
                            try
                            {
                                // A port that is missing or does not parse becomes 0, which the
                                // start checks reject.
                                SocketServ.Port = Int32.Parse(GetValue(ss));
                            }
                            catch
                            {
                                SocketServ.Port = 0;
                            }

                            ss = sr.ReadLine();
                            PathToProcessor = GetValue(ss);

                        }
                        else
                        {
                            // Server mode has the same order with Server inserted before Base, so
                            // every later value sits one line lower than in file mode.
                            ss = sr.ReadLine();
                            ss = sr.ReadLine();
                            Server = GetValue(ss);
                            ss = sr.ReadLine();
                            Base = GetValue(ss);
                            ss = sr.ReadLine();
                            User = GetValue(ss);
                            ss = sr.ReadLine();
                            Password = GetValue(ss);
                            ss = sr.ReadLine();
                            NameOfProc = GetValue(ss);
                            ss = sr.ReadLine();
                            try
                            {
                                Form1.Version1C = Int16.Parse(GetValue(ss));
                            }
                            catch
                            {
                                Form1.Version1C = 0;
                            }
                            ss = sr.ReadLine();
                            try
                            {
                                SocketServ.Port = Int32.Parse(GetValue(ss));
                            }
                            catch
                            {
                                SocketServ.Port = 0;
                            }
                            ss = sr.ReadLine();
                            PathToProcessor = GetValue(ss);
                        }

                    }
                }


            }
            else
            {
                // Without a file the text settings become empty strings, so the start checks show
                // the settings message; SocketServ.Port is left at its current value.
                Server = "";
                User = "";
                Base = "";
                Password = "";
                NameOfProc = "";
                PathToProcessor = "";
            }

        }

        /// <summary>
        /// Called from client threads: always sends "ERROR;" plus the text to the client, and logs
        /// through Invoke only when the text is not empty.
        /// </summary>
        private void ViewError(string ErrorText, string StrIP, object state, SocketServ SocketServN)
        {
            // The reply is a one-element array passed through PrepareStrUTF, the same path
            // ViewSuccess uses for full replies.
            string[] OutputBufferE = { "ERROR;" + ErrorText };
            SocketServN.SendDataToClient(SocketServN.PrepareStrUTF(OutputBufferE), state);
            if (ErrorText != "")
            {
                listBox1.Invoke(new MessageDelegate(AddMessage), new object[] { System.DateTime.Now.ToLongTimeString() + ": IP:" + StrIP + " " + ErrorText });
                
            }
        }

        /// <summary>
        /// Sends the whole reply array to the client and then logs the message through the UI
        /// thread.
        /// </summary>
        private void ViewSuccess(string[] arg, object state, string SMessage, SocketServ SocketServN)
        {
            SocketServN.SendDataToClient(SocketServN.PrepareStrUTF(arg), state);
            listBox1.Invoke(new MessageDelegate(AddMessage), new object[] { System.DateTime.Now.ToLongTimeString() + " " + SMessage });
            
        }

        /// <summary>
        /// Restart closes this process, which raises FormClosing and frees the port, and starts a
        /// new instance that reloads the ini file and starts listening again from Form1_Load.
        /// </summary>
        private void button4_Click(object sender, EventArgs e)
        {
            Application.Restart();
        }

        /// <summary>
        /// Automatic start on load; it repeats button1_Click except that PathToProcessor is not
        /// checked here.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            linkLabel1.BackColor = Color.Transparent;

            SocketServ SocketServN = new SocketServ();

            // When the socket cannot be created or a setting is missing, button1 stays enabled so
            // the user can fix the settings and start by hand.
            if (!SocketServN.CreateSocketNew()) { return; }
            if (FBase)
            {
                if (Base == "" | User == "" | Password == "" | NameOfProc == "" | SocketServ.Port == 0)
                {
                    MessageBox.Show("Перед запуском установите настройки!"); return;
                }
            }
            else
            {
                if (Server == "" | Base == "" | User == "" | Password == "" | NameOfProc == "" | SocketServ.Port == 0)
                {
                    MessageBox.Show("Перед запуском установите настройки!"); return;
                }
            }

            // After an automatic start button1 is disabled, so the listener thread is never
            // started twice.
            button1.Enabled = false;
            listBox1.Items.Add(DateTime.Now.ToLongTimeString() + ": Запуск");
            WaitingForConnecting.Start();
            timer1.Enabled = true;
            Form1.StartTime = DateTime.Now;
        }

        /// <summary>
        /// Runs on the UI thread on every timer tick (3000 ms as set in the designer): checks the
        /// 12-hour restart, drops expired pooled connections that are free, and keeps only the
        /// newest client thread for each code.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {

            // For example, a start at 08:00 gives ts.TotalHours above 12 just after 20:00, and the
            // next tick after that restarts the application.
            TimeSpan ts = DateTime.Now - StartTime;

            double r = ts.TotalHours;

            // The check does not return after Restart, so the cleanup below still runs on this
            // tick.
            if (r > 12)
            {
                Application.Restart();
            }

            // Set when pooled connections or client rows are removed, to force one garbage
            // collection after the locks are released.
            bool NeedClear = false;

            lock (TableWithCOM) lock (ActiveConnections)//Эти таблицы меняют и потоки клиентов
            {
                // TimeCreate holds the expiry time set when a connection is added or reused, so
                // this selects connections unused for at least 20 minutes.
                DataRow[] Foundrows = TableWithCOM.Select("TimeCreate< '" + DateTime.Now.ToString() + "'");

                for (int i = 0; i < Foundrows.Length; i++)
                {

                    // Only connections whose Monitor this thread can enter are removed; one held
                    // by a client thread in the middle of a request is skipped and checked again
                    // on a later tick.
                    if (System.Threading.Monitor.TryEnter(Foundrows[i][0]))
                    {
                        NeedClear = true;
                        try
                        {
                            Foundrows[i].Delete();
                        }
                        catch { }
                    }

                }

                // The code list is rebuilt from scratch on each tick from the current
                // ActiveConnections rows.
                TableWithCodes.Clear();

                // ProverkaCoda returns true only for a code not yet listed, so each code is added
                // once.
                foreach (DataRow ROW1 in ActiveConnections.Rows)
                {
                    if (ProverkaCoda(ROW1[1].ToString()))
                    {
                        DataRow Row = TableWithCodes.NewRow();
                        Row[0] = ROW1[1].ToString();
                        TableWithCodes.Rows.Add(Row);
                    }
                }

                // For each code the connections are sorted newest first, and every row after index
                // 0 is removed. For example three rows for one code started at 10:00, 10:05 and
                // 10:10 keep the 10:10 thread, and the other two are aborted and logged.
                foreach (DataRow ROW in TableWithCodes.Rows)
                {
                    //Ищем подключения с данным кодом
                    Foundrows = ActiveConnections.Select("CODE = '" + ROW[0].ToString().Trim().Replace("'", "''") + "'", "TimeStart DESC");

                    if (Foundrows.Length > 0)
                    {
                        for (int i = 0; i < Foundrows.Length; i++)
                        {
                            // Index 0, the latest TimeStart for this code, is never touched.
                            if (i != 0)
                            {
                                if (Foundrows[i][5] != null)
                                {
                                    try
                                    {
                                        // Column 5 holds the thread recorded by
                                        // WriteToTableActiveConnections; aborting it makes
                                        // GetMessages close that client's socket in its catch
                                        // block.
                                        Thread CurrentThread = ((Thread)Foundrows[i][5]);
                                        CurrentThread.Abort();
                                        CurrentThread = null;
                                        // If the abort throws, the empty catch also skips the log
                                        // entry and the delete, so the row stays and is tried
                                        // again on the next tick.
                                        AddToLog((String)Foundrows[i][1], (DateTime)Foundrows[i][4]);
                                        Foundrows[i].Delete();
                                        NeedClear = true;
                                    }
                                    catch { }
                                }
                                else
                                {
                                    // A row without a thread object is only logged and removed,
                                    // with no thread to stop.
                                    AddToLog((String)Foundrows[i][1], (DateTime)Foundrows[i][4]);
                                    Foundrows[i].Delete();
                                }

                            }

                        }
                    }
                }
            }



            // The collection runs only on ticks that actually removed pooled connections or
            // aborted client threads.
            if (NeedClear==true){ System.GC.Collect(); }

        }

        /// <summary>
        /// Returns true when the code is not yet in TableWithCodes; single quotes are doubled so a
        /// code containing a quote still forms a valid filter.
        /// </summary>
        private Boolean ProverkaCoda(string Code)
        {
            // Trim makes codes that differ only by surrounding spaces count as the same code.
            DataRow[] Foundrows = TableWithCodes.Select("CODE = '" + Code.Trim().Replace("'", "''") + "'");

            if (Foundrows.Length > 0)
            {
                return false;
            }
            else
            {
                return true;
            }

        }

        /// <summary>
        /// Hands a free pooled connection to the calling client thread, which leaves this method
        /// holding that connection's Monitor and must release it with Monitor.Exit, as GetMessages
        /// does in its finally block.
        /// </summary>
        private void FindComRow(ref object V81, ref object refObject)
        {
            lock (TableWithCOM)
            {
                // Rows with an empty COM column are first removed when TryEnter on the stored
                // value succeeds.
                DataRow[] Foundrows = TableWithCOM.Select("COM IS NULL");

                for (int i = 0; i < Foundrows.Length; i++)
                {
                    if (System.Threading.Monitor.TryEnter(Foundrows[i][0]))
                    {
                        Foundrows[i].Delete();
                    }


                }

                // The first connection whose Monitor can be entered wins; busy ones are skipped,
                // and if all are busy V81 stays null and the caller opens a new one.
                Foundrows = TableWithCOM.Select("COM IS NOT NULL");

                for (int i = 0; i < Foundrows.Length; i++)
                {
                    // TryEnter does not wait, so the lock on TableWithCOM is held only while the
                    // rows are scanned.
                    if (System.Threading.Monitor.TryEnter(Foundrows[i][0]))
                    {
                        V81 = Foundrows[i][0];
                        refObject = Foundrows[i][1];
                        // Reuse pushes the expiry 20 minutes past now, so a connection in regular
                        // use is never chosen by the timer's expiry filter.
                        Foundrows[i][2] = DateTime.Now.AddMinutes(20);
                        break;
                    }

                }
            }

        }


        /// <summary>
        /// Inserts the thread's row on its first call and only refreshes LastActiveTime on later
        /// calls; any exception is swallowed so recording never breaks a client session.
        /// </summary>
        private void WriteToTableActiveConnections(string GUID, string IP, string CODE, object CThread)
        {

            try
            {
                lock (ActiveConnections)
                {
                    // A GUID comes from Guid.NewGuid and holds no quote, so it is placed in the
                    // filter without escaping.
                    DataRow[] Foundrows = ActiveConnections.Select("GUID = '" + GUID.Trim() + "'");

                    // TimeStart is set only here, on insert, so it marks the first answered
                    // request and decides which row timer1_Tick keeps for a code.
                    if (Foundrows.Length == 0)
                    {
                        DataRow Row = ActiveConnections.NewRow();
                        Row[0] = GUID;
                        Row[1] = CODE;
                        Row[2] = IP;
                        Row[3] = DateTime.Now;
                        Row[4] = DateTime.Now;
                        Row[5] = CThread;
                        ActiveConnections.Rows.Add(Row);
                    }
                    else
                    {
                        // A GUID normally matches one row, but every match is refreshed.
                        for (int i = 0; i < Foundrows.Length; i++)
                        {
                            Foundrows[i][4] = DateTime.Now;
                        }
                    }
                }
            }
            catch
            { }
        }


        /// <summary>
        /// Removes this thread's row from ActiveConnections when recive fails, so the timer no
        /// longer sees it; exceptions are swallowed.
        /// </summary>
        private void DeleteToTableActiveConnections(string GUID)
        {

            try
            {
                lock (ActiveConnections)
                {
                    bool NeedClear = false;

                    DataRow[] Foundrows = ActiveConnections.Select("GUID ='" + GUID.Trim() + "'");
                    for (int i = 0; i < Foundrows.Length; i++)
                    {
                        Foundrows[i].Delete();
                        NeedClear = true;
                    }
                    // The collection runs while the ActiveConnections lock is held, so other
                    // threads that need this table wait until it ends.
                    if (NeedClear == true) { System.GC.Collect(); }
                }
            }
            catch
            { }
        }


        /// <summary>
        /// Shows the count of pooled COM connections as text in a modal window.
        /// </summary>
        private void активныеСоединенияToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Form4 Form4 = new Form4();
            // The count includes every pooled connection, busy or free, since TableWithCOM rows
            // are not split by state.
            Form4.CountOfCom = TableWithCOM.Rows.Count.ToString();
            Form4.ShowDialog();
            Form4 = null;

        }

        /// <summary>
        /// Runs only from timer1_Tick, and so only on the UI thread, which is why LogDisConnect is
        /// written without a lock.
        /// </summary>
        private void AddToLog(string Code, DateTime LastActiveTime)
        {

            DataRow Row = LogDisConnect.NewRow();
            Row[0] = Code;
            Row[1] = LastActiveTime;
            LogDisConnect.Rows.Add(Row);

        }

        /// <summary>
        /// Opens a modal window for the disconnect log; this handler passes it no data.
        /// </summary>
        private void обрывыСоединенийToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Form5 Form5 = new Form5();
            Form5.ShowDialog();
            Form5 = null;
        }

        /// <summary>
        /// Opens a modal window; this handler passes it no data and keeps no reference after it
        /// closes.
        /// </summary>
        private void установкаКлиентаToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Form6 Form6 = new Form6();
            Form6.ShowDialog();
            Form6 = null;
        }

        /// <summary>
        /// Marks the label as visited and opens its address through Process.Start, which hands the
        /// URL to the system's default handler.
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            linkLabel1.LinkVisited = true;
            System.Diagnostics.Process.Start("http://www.vendor.example");
        }
       
    }
}
