using System;

namespace Host
{
    /// <summary>The start: builds main_menu and plays the typed commands, one a line, from standard input.</summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            GameHost.Start();
            string line;
            while ((line = Console.ReadLine()) != null)
                if (!GameHost.Execute(line)) break;
            return 0;
        }
    }
}
