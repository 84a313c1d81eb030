using System;
using OpenTK;

namespace Labs
{
    public static class Program
    {
        /// <summary>
        /// The first argument names the window to open: Lab3 or ACW.
        /// </summary>
        public static int Main(string[] args)
        {
            GameWindow window = null;
            if (args.Length > 0 && args[0] == "Lab3")
            {
                window = new Lab3.Lab3Window();
            }
            else if (args.Length > 0 && args[0] == "ACW")
            {
                window = new ACW.ACWWindow();
            }
            // Any other first argument, or none, leaves window null, so usage is printed and exit
            // code 1 is returned.
            if (window == null)
            {
                Console.Error.WriteLine("Usage: Labs.exe Lab3|ACW");
                return 1;
            }
            // Disposing releases the window and its GL context once Run returns.
            using (window)
            {
                window.Run();
            }
            return 0;
        }
    }
}
