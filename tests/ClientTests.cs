using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Marshrut;
using Xunit;

namespace TSD.Tests
{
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
                    Window.textBox4.Text = "ответ";
                    Window.Show();
                    Window.button1.PerformClick();
                    Assert.Equal(new object[] { "ответ" }, Window.listBox1.Items.Cast<object>());
                    Window.Close();
                });
            }
        }

        [Fact]
        public async Task AfterTheServerClosesTheConnectionSendGetDataReturnsTheReadError()
        {
            var Listener = new TcpListener(IPAddress.Loopback, 0);
            Listener.Start();
            TestServer.PointClientAt(((IPEndPoint)Listener.LocalEndpoint).Port);
            Task Closing = Task.Run(() =>
            {
                var Accepted = Listener.AcceptSocket();
                Accepted.Receive(new byte[4096]);
                Accepted.Shutdown(SocketShutdown.Both);
                Accepted.Close();
            });

            string Data = "x", ErrorText = "";
            Assert.False(SocketC.SendGetData("Событие", ref Data, ref ErrorText));
            Assert.Equal("Ошибка при чтении данных!", ErrorText);
            await Closing;
            Listener.Stop();
            SocketC.CloseSocket();
        }

        [Fact]
        public void SecondStartEndsWhileTheMutexIsHeld()
        {
            IntPtr Held = SingleInstanceApplication.CreateMutex(IntPtr.Zero, true, typeof(main).Assembly.GetName().Name);
            Assert.NotEqual(183, Marshal.GetLastWin32Error());
            try
            {
                TestServer.OnUiThread(() => SingleInstanceApplication.Run(new main()));
            }
            finally
            {
                SingleInstanceApplication.ReleaseMutex(Held);
            }
        }
    }
}
