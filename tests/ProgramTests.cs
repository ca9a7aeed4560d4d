/*
 * Runs the program's entry point end to end on temporary files, checking that a fixed byte
 * sequence compresses to an expected record form and that this form decompresses back.
 */
using System.IO;
using Xunit;

namespace ddsconvert.Tests
{
    public class ProgramTests
    {
        private static readonly byte[] plain = { 0x41, 0x42, 0x43, 0x43, 0x43, 0x43, 0x44, 0x44, 0x45, 0x45, 0x45, 0x45, 0x45, 0x45, 0x46, 0x47 };
        /// <summary>
        /// Each run of four C or six E bytes becomes a zero marker, the byte and its count (00 43
        /// 04, 00 45 06), while the pair of D bytes and the single bytes stay literal.
        /// </summary>
        private static readonly byte[] packed = { 0x41, 0x42, 0x00, 0x43, 0x04, 0x44, 0x44, 0x00, 0x45, 0x06, 0x46, 0x47 };

        // Runs the program as a user would, through its entry point with the typed arguments.
        internal static byte[] run(string direction, byte[] input)
        {
            string inputfile = Path.GetTempFileName();
            string outputfile = Path.GetTempFileName();
            try
            {
                File.WriteAllBytes(inputfile, input);
                // The argument array is wrapped in an object array because Invoke passes it as
                // Main's single string-array parameter.
                typeof(Program).Assembly.EntryPoint.Invoke(null, new object[] { new[] { direction, inputfile, "-output", outputfile } });
                return File.ReadAllBytes(outputfile);
            }
            finally
            {
                // These deletions sit in finally, so the temporary files are removed even when
                // Invoke throws.
                File.Delete(inputfile);
                File.Delete(outputfile);
            }
        }

        [Fact]
        public void compress_packs_runs_into_records()
        {
            Assert.Equal(packed, run("-compress", plain));
        }

        [Fact]
        public void decompress_restores_the_bytes()
        {
            Assert.Equal(plain, run("-decompress", packed));
        }
    }
}
