using System.Linq;
using Xunit;

namespace ddsconvert.Tests
{
    public class ddsmethTests
    {
        public static TheoryData<byte[]> inputs = new TheoryData<byte[]>
        {
            // A run just before a different last byte.
            new byte[] { 0x41, 0x42, 0x5B, 0x5B, 0x5B, 0xFF },
            // A lone zero as the last byte.
            new byte[] { 0x41, 0x42, 0x00 },
            // A lone zero just before a different last byte.
            new byte[] { 0x41, 0x00, 0x42 },
            // Leading zeros, then zeros inside and at the end.
            new byte[] { 0x00, 0x00, 0x00, 0x00, 0x41, 0x42, 0x00, 0x00, 0x00, 0x43, 0x00 },
            // Runs longer than a count byte holds.
            Enumerable.Repeat((byte)0x00, 300).Append((byte)0x41).ToArray(),
            Enumerable.Repeat((byte)0x41, 300).Append((byte)0x42).ToArray(),
            new byte[0],
        };

        [Theory]
        [MemberData(nameof(inputs))]
        public void compress_then_decompress_gives_the_bytes_back(byte[] input)
        {
            Assert.Equal(input, ProgramTests.run("-decompress", ProgramTests.run("-compress", input)));
        }
    }
}
