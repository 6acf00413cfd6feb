/*
 * STAND-IN for the third-party ZetaCompressionLibrary (not served by any package registry here).
 * Only the two members the kernel calls (KModuloST's zipString/unzipString) are given, handing on
 * to System.IO.Compression: the text is UTF-8 encoded and GZip compressed. The bytes are this
 * stand-in's own format, so a source stored by the original library is not read back.
 */
using System.IO;
using System.IO.Compression;
using System.Text;

namespace ZetaCompressionLibrary
{
	public static class CompressionHelper
	{
		public static byte[] CompressString(string strTexto)
		{
			byte[] byATexto = Encoding.UTF8.GetBytes(strTexto);
			using (MemoryStream ms = new MemoryStream())
			{
				using (GZipStream gz = new GZipStream(ms, CompressionMode.Compress))
					gz.Write(byATexto, 0, byATexto.Length);
				return ms.ToArray();
			}
		}

		public static string DecompressString(byte[] byABuffer)
		{
			using (GZipStream gz = new GZipStream(new MemoryStream(byABuffer), CompressionMode.Decompress))
			using (StreamReader sr = new StreamReader(gz, Encoding.UTF8))
				return sr.ReadToEnd();
		}
	}
}
