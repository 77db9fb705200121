// Stand-in for the COM connector of 1C:Enterprise 8.3 (ProgID "V83.COMConnector"), which is not
// to be had on this machine: 1C is a host program and is not rebuilt. It has only what
// ServerTSD's ConnectTo1C8 reaches, as static members, since those calls bind with
// BindingFlags.Static: Connect, NewObject("ВнешниеОбработкиМенеджер"), Create and the
// processor's function ProcessRequest, whose name is entered as the setting NameOfProc.
using System;
using System.IO;

namespace V83
{
    public class COMConnector
    {
        // Init line: File="base";Usr="user";Pwd="password" or Srvr="server";Ref="base";Usr=…;Pwd=…
        public static Connection Connect(string InitLine)
        {
            foreach (string Part in InitLine.Split(';'))
            {
                if (Part.Trim().StartsWith("File=") && !Directory.Exists(Part.Trim().Substring(5).Trim('"')))
                {
                    throw new DirectoryNotFoundException("Информационная база не обнаружена: " + Part);
                }
            }
            return new Connection();
        }

        // The external data processor's function: the request's rows are "0001", the event, the
        // data; it answers one row for each ';'-separated part of the data.
        public static string[] ProcessRequest(string[] Request)
        {
            if (Request.Length < 3 || Request[2] == "")
            {
                return new string[] { "ERROR;Нет данных для обработки" };
            }
            return Request[2].Split(';');
        }
    }

    public class Connection
    {
        public static ExternalDataProcessorsManager NewObject(string TypeName)
        {
            if (TypeName != "ВнешниеОбработкиМенеджер")
            {
                throw new ArgumentException("Тип не определен: " + TypeName);
            }
            return new ExternalDataProcessorsManager();
        }
    }

    public class ExternalDataProcessorsManager
    {
        public static FileInfo Create(string FileName)
        {
            if (!File.Exists(FileName))
            {
                throw new FileNotFoundException("Файл внешней обработки не найден: " + FileName);
            }
            return new FileInfo(FileName);
        }
    }
}
