using System;
using System.Windows.Forms;

namespace Marshrut
{
    static class Program
    {
        /// <summary>
        /// Главная точка входа для приложения.
        /// </summary>
        [MTAThread]
        static void Main()
        {           
            // Runs the main form only if no other copy of the program is running.
            SingleInstanceApplication.Run(new main());        
        }
    }
}
