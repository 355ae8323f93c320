// Stand-in for the LZMA SDK's SevenZipHelper: hands on to SharpCompress's LZMA stream.
using System;
using System.IO;
using SharpCompress.Compressors.LZMA;

namespace SevenZip.Compression.LZMA
{
	public static class SevenZipHelper
	{
		// 5 property bytes + 8-byte little-endian size, then the LZMA stream
		public static byte[] Compress(byte[] inputBytes)
		{
			MemoryStream outStream = new MemoryStream();
			MemoryStream data = new MemoryStream();
			LzmaStream lzma = new LzmaStream(new LzmaEncoderProperties(false), false, data);
			lzma.Write(inputBytes, 0, inputBytes.Length);
			lzma.Dispose();
			outStream.Write(lzma.Properties, 0, 5);
			outStream.Write(BitConverter.GetBytes((long)inputBytes.Length), 0, 8);
			data.WriteTo(outStream);
			return outStream.ToArray();
		}

		public static byte[] Decompress(byte[] inputBytes)
		{
			byte[] properties = new byte[5];
			Array.Copy(inputBytes, properties, 5);
			long outSize = BitConverter.ToInt64(inputBytes, 5);
			MemoryStream data = new MemoryStream(inputBytes, 13, inputBytes.Length - 13);
			byte[] output = new byte[outSize];
			using (LzmaStream lzma = new LzmaStream(properties, data, data.Length, outSize))
			{
				int read = 0;
				while (read < output.Length)
				{
					int n = lzma.Read(output, read, output.Length - read);
					if (n <= 0)
						throw new InvalidDataException("LZMA data ends early");
					read += n;
				}
			}
			return output;
		}
	}
}
