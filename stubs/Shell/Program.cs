// Stand-in for the host IDE: the shortest program that does the host's part for the plug-in.
using System;

namespace Shell
{
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            return 0;
        }
    }
}
