/*
 * Connects to a 1C platform through its COM connector and creates an external-processing object
 * from the file at Form1.PathToProcessor. It then offers late-bound helpers to read, write and
 * call members on that object. ConnectTo1C8_COM returns the connector instance and the created
 * object through its ref parameters, and callers then pass both to the helpers. The helpers take
 * the reflection type from the connector but always dispatch to the created object. Connection
 * failures come back as text and a false result rather than as exceptions.
 */
using System;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Data.SqlClient;
using Microsoft.CSharp;
using System.Reflection;

namespace ServerTSD
{
    class ConnectTo1C8
    {
        /// <summary>
        /// Builds the ProgID from Form1.Version1C (for example, 83 gives "V83.COMConnector"). It
        /// calls Connect with the trimmed init line, asks the connection for a
        /// "ВнешниеОбработкиМенеджер" object, and calls Create with the processor path. Any
        /// exception at any step returns false with its full text in TextError, and v81 may already
        /// hold a connector by then.
        /// </summary>
        internal bool ConnectTo1C8_COM(string InitLine, ref object v81, ref object refObject, ref string TextError)
        {
            object[] ServerParameters = new object[1];
            InitLine = InitLine.Trim();
            ServerParameters[0] = InitLine;
            try
            {
                string ProgID = "V8" + Form1.Version1C.ToString() + ".COMConnector";
                Type V81COM;
                try
                {
                    V81COM = Type.GetTypeFromProgID(ProgID);//Получаем тип COM-коннектора платформы 1С
                }
                catch (NotImplementedException)//Без COM (Mono) берём класс с тем же полным именем из заменителя коннектора
                {
                    // With throwOnError true, a missing replacement type throws, and the outer
                    // catch turns that into a false result.
                    V81COM = Type.GetType(ProgID + ", V8COMConnector", true);
                }
                v81 = Activator.CreateInstance(V81COM);//Создаём экземпляр в COM обьекта 1С
                object objInstance = V81COM.InvokeMember("Connect", BindingFlags.Public
                        | BindingFlags.Static
                        | BindingFlags.InvokeMethod, null, v81, ServerParameters);

                object[] Path = new object[1];
                Path[0] = Form1.PathToProcessor;

                object WM = objInstance.GetType().InvokeMember("NewObject", BindingFlags.Public
                        | BindingFlags.Static
                        | BindingFlags.InvokeMethod, null, objInstance, new object[] { @"ВнешниеОбработкиМенеджер" });

                refObject = WM.GetType().InvokeMember("Create", BindingFlags.Public
                        | BindingFlags.Static
                        | BindingFlags.InvokeMethod, null, WM, Path);

                return true;
            }
            catch (Exception e)
            {
                TextError = e.ToString();
                return false;
            }
        }

        public object GetObjectProperty(object v81, object refObject, string propertyName)
        {
            // The type of v81 only supplies InvokeMember; the property is read from refObject.
            return v81.GetType().InvokeMember(propertyName, System.Reflection.BindingFlags.GetProperty, null, refObject, null);
        }

        public void SetObjectProperty(object v81, object refObject, string propertyName, object val)
        {
            // The value is wrapped in a one-element argument array, which SetProperty requires.
            v81.GetType().InvokeMember(propertyName, System.Reflection.BindingFlags.SetProperty, null, refObject, new object[] { val });
        }

        public object InvokeObjectMethod(object v81, object refObject, string methodName, object[] parameters)
        {
            // Parameters are passed positionally to the method on refObject, and its return value,
            // possibly null, is handed back unchanged.
            return v81.GetType().InvokeMember(methodName, System.Reflection.BindingFlags.Public
                    | System.Reflection.BindingFlags.Static
                    | System.Reflection.BindingFlags.InvokeMethod, null, refObject, parameters);
        }
    }
}
