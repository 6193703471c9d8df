/*
 * Runs the nitro example, which lists each file given after the command word. A path ending in
 * ".narc" (any letter case) is read as a NARC archive and every other path as an NDS ROM. Each
 * entry is printed with its size in bytes. The exit code is 1 after the usage message when no file
 * is given, and 0 otherwise.
 */
using System;
using System.IO;
using SharpNitroLib.NARC;
using SharpNitroLib.NDS;

namespace Examples
{
    // Lists the files of each .nds (NDSRom) and the entries of each .narc (NARCReader) given.
    static class NitroExample
    {
        public static int Run(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: Examples.exe nitro FILE.nds|FILE.narc...");
                return 1;
            }
            // The loop starts at 1 because args[0] is the command word "nitro", which Program.Main
            // passes along with the rest.
            for (int i = 1; i < args.Length; i++)
            {
                if (Path.GetExtension(args[i]).Equals(".narc", StringComparison.OrdinalIgnoreCase))
                {
                    using (FileStream stream = File.OpenRead(args[i]))
                    {
                        NARC narc = new NARCReader(stream).Read();
                        Console.WriteLine(args[i] + ": " + narc.FileCount + " entries");
                        // Entries are asked for by index, from 0 up to FileCount - 1.
                        for (uint id = 0; id < narc.FileCount; id++)
                            Console.WriteLine("  " + id + ": " + narc.GetFileData(id).Length + " bytes");
                    }
                }
                else
                {
                    // NDSRom prints each path while it reads the file name table.
                    NDSRom rom = NDSRom.FromFile(args[i]);
                    // Trailing '\0' characters are trimmed from the title before it is printed.
                    Console.WriteLine(args[i] + ": " + rom.Header.Title.TrimEnd('\0') + " (" + rom.Header.Gamecode + ")");
                    foreach (string name in rom.Filenames)
                        Console.WriteLine("  " + name + ": " + rom.GetFileData(name).Length + " bytes");
                }
            }
            return 0;
        }
    }
}
