/*
 * Picks an example from the first argument and returns that example's exit code.
 */
using System;

namespace Examples
{
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            // With no arguments the switch gets an empty string, which matches no case, so it
            // falls through to the usage message and exit code 1.
            switch (args.Length > 0 ? args[0] : "")
            {
                case "glassbar": return GlassBarExample.Run();
                case "viashape": return VIAShapeExample.Run();
                case "nitro": return NitroExample.Run(args);
                case "smartcontrol": return SmartControlExample.Run();
            }
            Console.Error.WriteLine("usage: Examples.exe glassbar|viashape|nitro|smartcontrol [args]");
            return 1;
        }
    }
}
