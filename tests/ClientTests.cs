using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Marshrut;
using Xunit;

namespace TSD.Tests
{
    /// <summary>
    /// Runs the terminal client (main, SocketC) against TestServer or a bare TcpListener.
    /// </summary>
    public class ClientTests
    {
        [Fact]
        public void MainWindowShowsTheServersAnswer()
        {
            using (var Server = new TestServer())
            {
                TestServer.OnUiThread(() =>
                {
                    var Window = new main();
                    Window.textBox1.Text = "127.0.0.1";
                    Window.textBox2.Text = Server.Port.ToString();
                    Window.textBox3.Text = "Событие";
                    // The server answers with the sent data, so the list must show exactly this
                    // text.
                    Window.textBox4.Text = "ответ";
                    Window.Show();
                    Window.button1.PerformClick();
                    Assert.Equal(new object[] { "ответ" }, Window.listBox1.Items.Cast<object>());
                    Window.Close();
                });
            }
        }

        [Fact]
        public async Task RepliesThatArriveInPiecesAreReadWhole()
        {
            // Port 0 lets the system pick a free port, which is then read back from LocalEndpoint.
            var Listener = new TcpListener(IPAddress.Loopback, 0);
            Listener.Start();
            TestServer.PointClientAt(((IPEndPoint)Listener.LocalEndpoint).Port);
            Task Answering = Task.Run(() =>
            {
                var Accepted = Listener.AcceptSocket();
                // The lengths are UTF-8 byte counts: "ответ" is 10 bytes and "два" is 6.
                foreach (string Reply in new[] { "4   1   10  ответ", "4   2   10  ответ6   два" })
                {
                    byte[] Bytes = Encoding.UTF8.GetBytes(Reply);
                    // Waits for each request first, so every reply matches its request.
                    Accepted.Receive(new byte[4096]);
                    // 14 bytes are the 12-byte header plus the first 2-byte letter, so the client
                    // receives only part of the text.
                    Accepted.Send(Bytes, 14, SocketFlags.None);
                    // The pause makes the second piece arrive on its own, so the client has to
                    // keep reading.
                    Thread.Sleep(300);
                    Accepted.Send(Bytes, 14, Bytes.Length - 14, SocketFlags.None);
                }
            });

            string Data = "x", ErrorText = "";
            Assert.True(SocketC.SendGetData("Событие", ref Data, ref ErrorText), ErrorText);
            Assert.Equal("ответ", Data);
            string[] GetArr = new string[3];
            Assert.True(SocketC.SendGetData("Событие", ref Data, ref ErrorText, null, ref GetArr), ErrorText);
            // Only two fields arrive, so the third slot stays null.
            Assert.Equal(new[] { "ответ", "два", null }, GetArr);
            await Answering;
            Listener.Stop();
            SocketC.CloseSocket();
        }

        [Fact]
        public async Task ABadPortOrAClosedConnectionComesBackAsErrorText()
        {
            var Listener = new TcpListener(IPAddress.Loopback, 0);
            Listener.Start();
            TestServer.PointClientAt(0);
            // An unparsable port makes the connection fail before anything is sent.
            SocketC.Port = "20x";
            string Data = "x", ErrorText = "";
            Assert.False(SocketC.SendGetData("Событие", ref Data, ref ErrorText));
            Assert.Equal("не удалось установить соединение с сервером", ErrorText);

            TestServer.PointClientAt(((IPEndPoint)Listener.LocalEndpoint).Port);
            Task Closing = Task.Run(() =>
            {
                var Accepted = Listener.AcceptSocket();
                Accepted.Receive(new byte[4096]);
                // Closing after the request makes the client's read return 0 bytes, which becomes
                // a read error.
                Accepted.Shutdown(SocketShutdown.Both);
                Accepted.Close();
            });

            Data = "x";
            Assert.False(SocketC.SendGetData("Событие", ref Data, ref ErrorText));
            Assert.Equal("Ошибка при чтении данных!", ErrorText);
            await Closing;
            Listener.Stop();
            SocketC.CloseSocket();
        }

        [Fact]
        public void SecondStartEndsWhileTheMutexIsHeld()
        {
            // 183 is Win32 ERROR_ALREADY_EXISTS; the mutex must be newly created and owned by this
            // test.
            IntPtr Held = SingleInstanceApplication.CreateMutex(IntPtr.Zero, true, typeof(main).Assembly.GetName().Name);
            Assert.NotEqual(183, Marshal.GetLastWin32Error());
            try
            {
                // The test ends only if Run returns while another holder owns the mutex.
                TestServer.OnUiThread(() => SingleInstanceApplication.Run(new main()));
            }
            finally
            {
                // Released in finally so a failed assertion does not leave the mutex held for
                // later tests.
                SingleInstanceApplication.ReleaseMutex(Held);
            }
        }
    }
}
