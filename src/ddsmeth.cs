/*
 * Run-length encodes a file's bytes and reverses the encoding, using 0 as an escape: a run is
 * stored as the three bytes 0, value, count, and every other byte is stored as itself.
 * compress_dds first scans the input to find each run to encode and its start offset. It then
 * walks the input again, writing a triple at each recorded offset and copying all other bytes.
 * decompress_dds expands each triple back into count copies of value.
 */
using System.Collections.Generic;

namespace ddsconvert
{
    class ddsmeth
    {
        /// <summary>
        /// A 0 starts a triple whose next two bytes give the value and the repeat count, so a count
        /// of 0 emits nothing. For example, 00 41 04 42 becomes 41 41 41 41 42.
        /// </summary>
        public static byte[] decompress_dds(string inputfile)
        {
            List<byte> dds_out = new List<byte>();
            byte[] inputbytes = System.IO.File.ReadAllBytes(inputfile);
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream(inputbytes))
            using (System.IO.BinaryReader br = new System.IO.BinaryReader(ms))
            {
                while (br.BaseStream.Position < inputbytes.Length)
                {
                    byte readbyte = br.ReadByte();
                    if (readbyte == 0)
                    {
                        byte[] readarray = br.ReadBytes(2);
                        for (int i = 0; i < readarray[1]; i++)
                        {
                            byte tempbyte = readarray[0];
                            dds_out.Add(tempbyte);
                        }
                    }
                    else
                    {
                        dds_out.Add(readbyte);
                        
                    }
                }

            }
            return dds_out.ToArray();

        }

        /// <summary>
        /// An empty file yields an empty array. For example, 41 41 41 41 00 42 becomes 00 41 04 00
        /// 00 01 42: the run of 41 has length four, and the lone 0 must be escaped.
        /// </summary>
        public static byte[] compress_dds(string inputfile)
        {
            // bytes_compressed and replacement_byte_positions grow in step, so entry k of each
            // describes the same run, in ascending offset order.
            List<byte_compressed> bytes_compressed = new List<byte_compressed>();
            List<byte> dds_out = new List<byte>();
            byte[] replacement_bytes = System.IO.File.ReadAllBytes(inputfile);
            List<int> replacement_byte_positions = new List<int>();
            // The count is a byte, so a run closes at 255 and the next byte starts a new one.
            byte sequential_num = 0;
            // Starting at 0 with a count of 0 acts as an empty run: a leading 0 counts from 1, and
            // a leading nonzero byte closes nothing.
            byte last_byte = 0x0;


            // One step past the end reads as a byte unlike the last, so the final run closes as any
            // other does.
            for (int i = 0; i <= replacement_bytes.Length; i++)
            {
                byte tempbyte = i < replacement_bytes.Length ? replacement_bytes[i] : (byte)~last_byte;
                if(tempbyte == last_byte)
                {
                    sequential_num++;
                }
                // A run of 255 also flushes, since its count holds no more.
                if (tempbyte != last_byte || sequential_num == 255)
                {
                    // Runs shorter than three stay literal, because a triple would be no shorter.
                    if (sequential_num >= 3)
                    {
                        byte_compressed byte_compr = new byte_compressed();
                        byte_compr.byte_value = last_byte;
                        byte_compr.num_bytes = sequential_num;
                        bytes_compressed.Add(byte_compr);
                        if (tempbyte != last_byte)
                        {
                            // The run ended before i, so it began sequential_num bytes earlier. At
                            // 255, a matching i is itself part of the run, hence the extra one.
                            replacement_byte_positions.Add(i - sequential_num);
                        }
                        else
                        {
                            replacement_byte_positions.Add(i - sequential_num+1);
                        }
                        
                        
                    }
                    else if(last_byte ==0 &&  sequential_num > 0)
                    {
                        // Any run of 0 is encoded, even one or two bytes long, because a literal 0
                        // would be read back as the start of a triple.
                        byte_compressed byte_compr = new byte_compressed();
                        byte_compr.byte_value = last_byte;
                        byte_compr.num_bytes = sequential_num;
                        bytes_compressed.Add(byte_compr);
                        if (tempbyte != last_byte)
                        {
                            replacement_byte_positions.Add(i - sequential_num);
                        } 
                        else
                        {
                            replacement_byte_positions.Add(i - sequential_num + 1);
                        }

                    }
                    // Resets for the new run, which already holds the current byte unless that byte
                    // closed a run of 255.
                    sequential_num = (byte)(tempbyte == last_byte ? 0 : 1);
                }
                last_byte = tempbyte;

            }
            byte[] final_array = new byte[replacement_bytes.Length];
            int cur_byte = 0;
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream(replacement_bytes))
            using (System.IO.BinaryReader br = new System.IO.BinaryReader(ms))
            {
                while (br.BaseStream.Position < replacement_bytes.Length)
                {
                    // A single index walks both lists, which works because runs never overlap and
                    // were recorded left to right.
                    if(cur_byte < replacement_byte_positions.Count && br.BaseStream.Position == replacement_byte_positions[cur_byte]) 
                    {
                        // Skips the run's bytes in the input and writes its triple in their place.
                        br.BaseStream.Position += bytes_compressed[cur_byte].num_bytes;
                        dds_out.AddRange(bytes_compressed[cur_byte].ToArray());
                        cur_byte++;

                    } else
                    {
                        dds_out.Add(br.ReadByte());
                    }
                }

            }
            final_array = dds_out.ToArray();
            return final_array;
            
            
            
        }

        private class byte_compressed
        {
            public byte num_bytes;
            public byte byte_value;

            /// <summary>
            /// The layout is escape 0, then value, then count, the order decompress_dds reads back.
            /// </summary>
            public byte[] ToArray()
            {
                byte[] fin_arr = new byte[3];
                fin_arr[0] = 0;
                fin_arr[1] = byte_value;
                fin_arr[2] = num_bytes;
                return fin_arr;
            }
        }

    }
}
