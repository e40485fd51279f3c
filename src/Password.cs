/*
 * Encrypts and decrypts a password string through DataCrypto, with a key made of
 * SystemInfo.OrgHeadName followed by a fixed suffix. Both methods build the key the same way, so a
 * change to OrgHeadName between the two calls changes the key.
 */
namespace ObviNix.Common.Base
{
    /// <summary>
    /// DESCRIPTION:公用密码类
    /// </summary>
    public sealed class Password
    {

     


        /// <summary>
        /// 密码
        /// </summary>
        public Password()
        {
        }

        //密码加密
        public string Encrypting(string password)
        {
            // Create an instance of DataCrypto from which to 
            // call the encryption and decryption methods.
            DataCrypto clsCrypto = new DataCrypto();

            //Encrypt the user's password, and store as hashCode.
            string hashCode = clsCrypto.Encrypting(password, SystemInfo.OrgHeadName + "<KEY_SUFFIX>");

            return hashCode;
        }

        //解密
        public string Decrypting(string key)
        {
            // Create an instance of DataCrypto from which to 
            // call the encryption and decryption methods.
            DataCrypto clsCrypto = new DataCrypto();

            // Must use the same key expression as Encrypting for the round trip to return the
            // original text.
            string password = clsCrypto.Decrypting(key, SystemInfo.OrgHeadName + "<KEY_SUFFIX>");

            return password;
        }

    }
}
