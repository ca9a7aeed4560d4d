/*
 * Reads command-line flags to choose a mode and file paths, then runs one of the ddsmeth byte
 * conversions and writes its result to the output file.
 */
using System;
using static ddsconvert.ddsmeth;
using System.IO;

namespace ddsconvert
{
    class Program
    {

        
        static void Main(string[] args)
        {
            

            // 0 means no mode flag was seen, so nothing is written; 1 selects compression and 2
            // selects decompression.
            int convert = 0;
            string inputfile = "";
            string outputfile = "";
            // Each flag takes the following argument as its path, and if a flag repeats, the later
            // one wins; path arguments are also matched against the flag cases but fall through.
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "-compress":
                        inputfile = Path.Combine(args[i + 1]);
                        convert = 1;
                        break;
                    case "-decompress":
                        inputfile = Path.Combine(args[i + 1]);
                        convert = 2;
                        break;
                    case "-output":
                        outputfile = Path.Combine(args[i + 1]);
                        break;
                    default:
                        break;
                }
            }
            switch (convert)
            {
                case 1:
                    File.WriteAllBytes(outputfile, compress_dds(inputfile));
                    break;
                case 2:
                    File.WriteAllBytes(outputfile, decompress_dds(inputfile));
                    break;
            }
            

            Console.WriteLine("app");
        }
        
    }
}
