using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Marshrut;
using ServerTSD;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TSD.Tests
{
    // The server as its program starts it: setinventar.ini beside the program (a file infobase and
    // the 1C stand-in's function), then Form1 with a message loop on a thread of its own.
    internal sealed class TestServer : IDisposable
    {
        internal static readonly string SetFile = Application.StartupPath + @"\setinventar.ini";
        internal readonly int Port = FreePort();
        internal Form1 Form;
        private readonly Thread Ui;

        internal TestServer()
        {
            string Base = Path.Combine(Path.GetTempPath(), "tsd-tests");
            string Processor = Path.Combine(Base, "processor.epf");
            Directory.CreateDirectory(Base);
            File.WriteAllText(Processor, "");
            File.WriteAllLines(SetFile, new[] { "FBase=1", "Base=" + Base, "User=user", "Password=pw",
                "NameOfProc=ProcessRequest", "Version1C=3", "Port=" + Port, "PathToProcessor=" + Processor });
            var Shown = new ManualResetEvent(false);
            Ui = new Thread(() => { Form = new Form1(); Form.Shown += delegate { Shown.Set(); }; Application.Run(Form); });
            Ui.IsBackground = true;
            Ui.Start();
            Assert.True(Shown.WaitOne(30000), "the server's window did not open");
            File.Delete(SetFile);
            for (int i = 0; i < 100 && !IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners().Any(e => e.Port == Port); i++)
            {
                Thread.Sleep(100);
            }
            PointClientAt(Port);
        }

        // The terminal's client, on a fresh socket, with no message boxes.
        internal static void PointClientAt(int Port)
        {
            SocketC.CloseSocket();
            SocketC.Client = null;
            SocketC.WithoutMessages = true;
            SocketC.IP = "127.0.0.1";
            SocketC.Port = Port.ToString();
            SocketC.TimeOut_Read = 10000000;
        }

        internal T OnServer<T>(Func<T> Job)
        {
            return (T)Form.Invoke(Job);
        }

        public void Dispose()
        {
            SocketC.CloseSocket();
            try
            {
                Form.Invoke(new MethodInvoker(Form.Close));
            }
            catch (InvalidOperationException) { } // closed already by Application.Exit
            Ui.Join(10000);
        }

        private static int FreePort()
        {
            var Random = new Random();
            while (true)
            {
                int Port = Random.Next(20000, 32000);
                try
                {
                    var Listener = new TcpListener(IPAddress.Any, Port);
                    Listener.Start();
                    Listener.Stop();
                    return Port;
                }
                catch (SocketException) { }
            }
        }

        // Runs a window's job on a thread of its own, so that a message box or a window left
        // running fails the test instead of hanging it.
        internal static void OnUiThread(Action Job)
        {
            Exception Error = null;
            var Thread = new Thread(() => { try { Job(); } catch (Exception e) { Error = e; } });
            Thread.IsBackground = true;
            Thread.SetApartmentState(ApartmentState.STA);
            Thread.Start();
            Assert.True(Thread.Join(30000), "the window's job did not end");
            if (Error != null)
            {
                ExceptionDispatchInfo.Capture(Error).Throw();
            }
        }
    }
}
