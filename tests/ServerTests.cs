using System;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Marshrut;
using ServerTSD;
using Xunit;

namespace TSD.Tests
{
    /// <summary>
    /// End-to-end checks of the SocketC client against a running Form1 server.
    /// </summary>
    public class ServerTests
    {
        [Fact]
        public void RequestIsAnsweredThrough1CAndAnErrorComesWhole()
        {
            using (new TestServer())
            {
                // The answer is split on ';' into GetArr; unused slots stay null.
                string Data = "a;b", ErrorText = "";
                string[] GetArr = new string[10];
                Assert.True(SocketC.SendGetData("Событие", ref Data, ref ErrorText, null, ref GetArr), ErrorText);
                Assert.Equal(new[] { "a", "b", null }, GetArr.Take(3));

                Data = "";
                // Empty data comes back as an error, and the same connection is then reused.
                Assert.False(SocketC.SendGetData("Событие", ref Data, ref ErrorText));
                Assert.Equal("Нет данных для обработки", SocketC.PrepareErrorText(ErrorText));

                Data = "c";
                Assert.True(SocketC.SendGetData("Событие", ref Data, ref ErrorText), ErrorText);
                Assert.Equal("c", Data);

                // A request that arrives in two pieces, the second in the middle of a field
                byte[] Request = Encoding.UTF8.GetBytes(SocketC.PrepareForSend("Событие", "d;e", null));
                SocketC.Client.Send(Request, 22, SocketFlags.None);
                Thread.Sleep(300);
                SocketC.Client.Send(Request, 22, Request.Length - 22, SocketFlags.None);
                // The server must wait for the full declared length before answering.
                Assert.True(SocketC.reciveExt(ref GetArr, ref ErrorText), ErrorText);
                Assert.Equal(new[] { "d", "e" }, GetArr.Take(2));

                // A count of 0 ends the connection: an error, then the server closes the socket
                SocketC.Client.Send(Encoding.UTF8.GetBytes("4   0   "));
                Assert.False(SocketC.GetDataFromServer(ref Data, ref ErrorText));
                Assert.Equal("ERROR;Отключение!", ErrorText);
                // The timeout turns a server that never closes into a failure instead of a hang; 0
                // bytes means the peer closed.
                SocketC.Client.ReceiveTimeout = 10000;
                Assert.Equal(0, SocketC.Client.Receive(new byte[100]));
            }
        }

        [Fact]
        public void AFailed1CCallLeavesTheConnectionTo1CFreeForTheNextTerminal()
        {
            using (var Server = new TestServer())
            {
                // The 1C call fails because the procedure name does not exist.
                Server.OnServer(() => Form1.NameOfProc = "NoSuchFunction");
                string Data = "a", ErrorText = "";
                Assert.False(SocketC.SendGetData("Событие", ref Data, ref ErrorText));
                // A fresh connection stands for the next terminal.
                TestServer.PointClientAt(Server.Port);
                Assert.False(SocketC.SendGetData("Событие", ref Data, ref ErrorText));
                Assert.StartsWith("ERROR;Ошибка записи данных!", ErrorText);
                var TableWithCOM = (DataTable)typeof(Form1).GetField("TableWithCOM", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                // The failed call must give its 1C connection back, so the table still holds
                // exactly one row.
                Assert.Equal(1, Server.OnServer(() => TableWithCOM.Rows.Count));
            }
        }

        [Fact]
        public void OfTwoConnectionsWithOneCodeTheOlderIsDroppedAndLogged()
        {
            using (var Server = new TestServer())
            using (var Older = new TcpClient("127.0.0.1", Server.Port) { ReceiveTimeout = 10000 })
            {
                byte[] Request = Encoding.UTF8.GetBytes(SocketC.PrepareForSend("Событие", "x", null));
                Older.GetStream().Write(Request, 0, Request.Length);
                // Reading the answer ensures the older connection is registered before the newer
                // one arrives with the same code.
                Older.GetStream().Read(new byte[100], 0, 100);
                string Data = "y", ErrorText = "";
                Assert.True(SocketC.SendGetData("Событие", ref Data, ref ErrorText), ErrorText);

                // Dropping happens on another thread, so this polls for up to 100 × 100 ms.
                for (int i = 0; i < 100 && Server.OnServer(() => Form1.LogDisConnect.Rows.Count) == 0; i++)
                {
                    Thread.Sleep(100);
                }
                DataRow Dropped = Server.OnServer(() => Form1.LogDisConnect.Select().Single());
                DataRow Stays = Server.OnServer(() => Form1.ActiveConnections.Select().Single());
                Assert.Equal("0001", Dropped["CODE"]);
                // The surviving connection started no earlier than the dropped one was last
                // active.
                Assert.True((DateTime)Stays["TimeStart"] >= (DateTime)Dropped["LastActiveTime"]);
                // Read throws after the 10 s timeout if the dropped connection is never closed.
                while (Older.GetStream().Read(new byte[100], 0, 100) > 0) { } // the dropped connection is closed
            }
        }

        // Application.Restart goes through Application.Exit, which under Mono raises FormClosing only.
        [Fact]
        public void ApplicationExitEndsTheListenerAndFreesThePortWithATerminalConnected()
        {
            using (var Server = new TestServer())
            {
                string Data = "x", ErrorText = "";
                Assert.True(SocketC.SendGetData("Событие", ref Data, ref ErrorText), ErrorText);
                var Listener = (Thread)typeof(Form1).GetField("WaitingForConnecting", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

                // Application.Exit is called on the form's thread.
                Server.Form.Invoke(new MethodInvoker(Application.Exit));

                // The listening thread must end; otherwise it keeps the process alive.
                Assert.True(Listener.Join(10000), "the listening thread still holds the process");
                Assert.True(new SocketServ().CreateSocketNew());
                // Bind throws if the port is still held, so a successful Bind proves the port was
                // freed.
                SocketServ.Server.Bind(SocketServ.ipEndPoint);
                SocketServ.CloseSocket();
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void WhatForm2SavesComesBackThroughGetSet(bool FBase)
        {
            var Settings = new Form2();
            Settings.checkBox1.Checked = FBase;
            Settings.textBox1.Text = "srv";
            Settings.textBox2.Text = "base";
            Settings.textBox3.Text = "user";
            Settings.textBox4.Text = "pw";
            Settings.textBox5.Text = "ProcessRequest";
            Settings.textBox6.Text = "3";
            Settings.textBox7.Text = "2010";
            Settings.textBox8.Text = "proc.epf";
            Settings.Show();
            Settings.button1.PerformClick();
            // Statics are set to other values, so the asserts prove they were loaded from the
            // saved file.
            Form1.FBase = !FBase;
            Form1.Server = Form1.Base = Form1.User = Form1.Password = Form1.NameOfProc = Form1.PathToProcessor = null;
            Form1.Version1C = SocketServ.Port = 0;

            // Creating Form1 reads the saved settings. The file is then deleted so other tests do
            // not load it.
            new Form1().Dispose();
            System.IO.File.Delete(TestServer.SetFile);

            Assert.Equal(FBase, Form1.FBase);
            // In file-base mode the server name is not read back and stays null.
            Assert.Equal(FBase ? null : "srv", Form1.Server);
            // The version and port fields come back as ints.
            Assert.Equal(new object[] { "base", "user", "pw", "ProcessRequest", 3, 2010, "proc.epf" },
                new object[] { Form1.Base, Form1.User, Form1.Password, Form1.NameOfProc, Form1.Version1C, SocketServ.Port, Form1.PathToProcessor });
        }
    }
}
