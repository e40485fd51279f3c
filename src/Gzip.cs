/*
 * Gzip helpers over in-memory streams. One pair compresses a string as UTF-16 bytes and
 * decompresses such bytes back to a string, and the third method compresses raw bytes and returns
 * Base64 text. The methods share nothing.
 */
using System;
using System.Text;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;



namespace ObviNix.Common.Base
{
    public static class Gzip
    {
        #region gzip compression
        /// <summary>
        /// gzip压缩
        /// </summary>
        /// <param name="uncompressedString">未压缩的字符串</param>
        /// <returns>压缩后的字节流</returns>
        public static byte[] GzipCompress(string uncompressedString)
        {
            // UTF-16 bytes are compressed to match the decoder in GzipDeCompress; text compressed
            // in another encoding would not round-trip through it.
            byte[] uncompressedData = Encoding.Unicode.GetBytes(uncompressedString);
            MemoryStream ms = new MemoryStream();
            Stream s = new GZipStream(ms, CompressionMode.Compress);
            s.Write(uncompressedData, 0, uncompressedData.Length);
            // Closing the GZipStream writes the final gzip block, and ToArray still works after
            // the MemoryStream is closed with it.
            s.Close();
            return ms.ToArray();
        }

        /// <summary>
        /// gzip解压缩
        /// </summary>
        /// <param name="bytInput">压缩之后的字节流</param>
        /// <returns>原始字符串</returns>
        public static string GzipDeCompress(byte[] bytInput)
        {
            StringBuilder sb = new StringBuilder();
            byte[] bytOutput = new byte[4096];
            //按解码器续接跨读取的双字节字符
            Decoder decoder = Encoding.Unicode.GetDecoder();
            char[] chars = new char[bytOutput.Length];
            // Any failure, such as input that is not gzip, is swallowed, and the text decoded so
            // far, possibly empty, is returned.
            try
            {
                Stream s = new GZipStream(new MemoryStream(bytInput), CompressionMode.Decompress);
                while (true)
                {
                    int readLength = s.Read(bytOutput, 0, bytOutput.Length);
                    if (readLength <= 0)
                        break;

                    sb.Append(chars, 0, decoder.GetChars(bytOutput, 0, readLength, chars, 0));
                }

                s.Close();
            }
            catch
            {
            }
            return sb.ToString();
        }
        #endregion

        #region 将二进制流压缩为GZIP格式的字符串
        /// <summary>
        /// 将二进制流压缩为GZIP格式的字符串
        /// </summary>
        /// <param name="bytdata">要压缩的原始数据</param>
        /// <returns>压缩之后的字符流</returns>
        public static string GzipCompress(byte[] bytdata)
        {
            MemoryStream ms = new MemoryStream();
            Stream s = new GZipStream(ms, CompressionMode.Compress);
            s.Write(bytdata, 0, bytdata.Length);
            s.Close();
            byte[] compressdata = ms.ToArray();
            ms.Close();
            s.Dispose();
            ms.Dispose();
            // The result is Base64 of the gzip bytes. It must go through Convert.FromBase64String
            // before GzipDeCompress, which then reads the data as UTF-16 text.
            return Convert.ToBase64String(compressdata, 0, compressdata.Length);
        }
        #endregion
    }
}
