/*
 * Encrypts and decrypts strings with one RijndaelManaged instance per object. Both methods derive
 * the key and IV from the same key text, then run a CryptoStream over a MemoryStream, giving
 * Base64 on the way in and plain text on the way out. Each call overwrites the shared Key and IV,
 * so one instance should serve one call at a time.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;  //用于加解密处理

//概要说明：加解密类,使用Rijindael算法（标签加密标准），用于加解密

namespace ObviNix.Common.Base
{
    public sealed class DataCrypto
    {
        private RijndaelManaged CryptoService;

        public DataCrypto()
        {
            CryptoService = new RijndaelManaged();
        }

        private byte[] GetLegalKey(String Key)
        {
            String sTemp = Key;

            // GenerateKey is called only to learn the current key size; the random key is
            // discarded. The key text is cut or space-padded to that size and ASCII-encoded, so
            // "abc" becomes "abc" plus 29 spaces with the default 32-byte key.
            CryptoService.GenerateKey();

            byte[] bytTemp = CryptoService.Key;

            int KeyLength = bytTemp.Length;

            if (sTemp.Length > KeyLength)

                sTemp = sTemp.Substring(0, KeyLength);

            else if (sTemp.Length < KeyLength)

                sTemp = sTemp.PadRight(KeyLength, ' ');

            return ASCIIEncoding.ASCII.GetBytes(sTemp);
        }

        private byte[] GetLegalIV(String Key)
        {
            String sTemp = Key;

            // The same approach at the block size means the IV is the first 16 chars of the key
            // text by default, padded with spaces when shorter.
            CryptoService.GenerateIV();

            byte[] bytTemp = CryptoService.IV;

            int IVLength = bytTemp.Length;

            if (sTemp.Length > IVLength)

                sTemp = sTemp.Substring(0, IVLength);

            else if (sTemp.Length < IVLength)

                sTemp = sTemp.PadRight(IVLength, ' ');

            return ASCIIEncoding.ASCII.GetBytes(sTemp);
        }

        public String Encrypting(String Source, String Key)
        {

            byte[] bytIn = Encoding.UTF8.GetBytes(Source);

            MemoryStream ms = new MemoryStream();

            CryptoService.Key = GetLegalKey(Key);

            CryptoService.IV = GetLegalIV(Key);

            ICryptoTransform encrypto = CryptoService.CreateEncryptor();

            CryptoStream cs = new CryptoStream(ms, encrypto, CryptoStreamMode.Write);

            cs.Write(bytIn, 0, bytIn.Length);

            cs.FlushFinalBlock();

            // GetBuffer can be longer than the data written, so only ms.Length bytes are encoded.
            byte[] bytOut = ms.GetBuffer();

            return Convert.ToBase64String(bytOut, 0, (int)ms.Length);

        }

        public String Decrypting(String Source, String Key)
        {
            // Invalid Base64 throws here, before the try below.
            byte[] bytIn = Convert.FromBase64String(Source);

            MemoryStream ms = new MemoryStream(bytIn, 0, bytIn.Length);

            // Key and IV both come from the key text, so it must match the text used in
            // Encrypting.
            CryptoService.Key = GetLegalKey(Key);

            CryptoService.IV = GetLegalIV(Key);

            ICryptoTransform encrypto = CryptoService.CreateDecryptor();

            CryptoStream cs = new CryptoStream(ms, encrypto, CryptoStreamMode.Read);

            StreamReader sr = new StreamReader(cs);

            //密钥不符或密文损坏时返回null
            string sTemp = null;
            try
            {
                sTemp = sr.ReadToEnd();
            }
            catch
            {
            }

            return sTemp;
        }
    }
}
