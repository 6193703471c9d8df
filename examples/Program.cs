using System;

namespace Examples
{
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            Console.Error.WriteLine("usage: Examples.exe glassbar|viashape|nitro|smartcontrol [args]");
            return 1;
        }
    }
}
