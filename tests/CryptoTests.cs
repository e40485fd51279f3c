/*
 * Round-trip checks for Gzip, DataCrypto and Password: what each compressing or encrypting call
 * produces must come back unchanged through the matching call, often on a separate instance.
 */
using System;
using System.Text;
using Xunit;

namespace ObviNix.Common.Base.Tests
{
    public class CryptoTests
    {
        [Fact]
        public void GzipRoundTrips()
        {
            string text = "报表数据 report data";
            Assert.Equal(text, Gzip.GzipDeCompress(Gzip.GzipCompress(text)));
            // The byte overload returns Base64 text, which is decoded back to bytes before
            // decompressing; bytes that are not gzip data give an empty string rather than an
            // exception.
            string packed = Gzip.GzipCompress(Encoding.Unicode.GetBytes(text));
            Assert.Equal(text, Gzip.GzipDeCompress(Convert.FromBase64String(packed)));
            Assert.Equal("", Gzip.GzipDeCompress(new byte[] { 1, 2, 3 }));
        }

        [Fact]
        public void DataCryptoRoundTrips()
        {
            DataCrypto crypto = new DataCrypto();
            // A fresh instance decrypts what another produced, non-ASCII text survives the round
            // trip, and a wrong key yields null.
            string secret = crypto.Encrypting("pass word 123", "key");
            Assert.NotEqual("pass word 123", secret);
            Assert.Equal("pass word 123", new DataCrypto().Decrypting(secret, "key"));
            Assert.Equal("口令 pass", crypto.Decrypting(crypto.Encrypting("口令 pass", "key"), "key"));
            Assert.Null(new DataCrypto().Decrypting(secret, "other key"));
        }

        [Fact]
        public void PasswordRoundTrips()
        {
            Password password = new Password();
            // Password needs no key, and a new instance still reverses the stored form.
            string stored = password.Encrypting("secret");
            Assert.NotEqual("secret", stored);
            Assert.Equal("secret", new Password().Decrypting(stored));
        }
    }
}
