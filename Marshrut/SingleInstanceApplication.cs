using System;
using System.Reflection;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Marshrut
{
    static class SingleInstanceApplication
    {
        const long ERROR_ALREADY_EXISTS = 183;

        [DllImport("coredll.dll", SetLastError = true)]
        public static extern IntPtr CreateMutex(IntPtr Attr, bool Own, string Name);

        [DllImport("coredll.dll", SetLastError = true)]
        public static extern bool ReleaseMutex(IntPtr hMutex);

        /// <summary>
        /// A named mutex keyed on the assembly name lets only the first process show the form.
        /// Later processes see ERROR_ALREADY_EXISTS and exit at once. The handle is released only
        /// after the form closes.
        /// </summary>
        public static void Run(Form frm)
        {
            //create mutex, with there may already be a mutex with the same name
            string mutexName = Assembly.GetExecutingAssembly().GetName().Name;
            IntPtr mutexHandle = CreateMutex(IntPtr.Zero, true, mutexName);

            //mutex exists if winerror 183 "Cannot create a file when that file already exists."			
            long lastErrorCode = Marshal.GetLastWin32Error();
            // GetLastWin32Error must be read right after CreateMutex, before any other P/Invoke
            // overwrites it.
            if (lastErrorCode != ERROR_ALREADY_EXISTS)
            {              

                //single instance    
                Application.Run(frm);
                           
            }           

            ReleaseMutex(mutexHandle);
      }
    }
}
