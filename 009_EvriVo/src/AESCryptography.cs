/*
 * Encrypts and decrypts strings with AES, returning Base64 ciphertext from Encrypt and plain text
 * from Decrypt. Both methods derive the key as the MD5 hash of pwd and the IV as the MD5 hash of
 * API_KEY, so a round trip needs the same pwd, the same encoding and the same API_KEY. Failures
 * are returned through errMsg instead of being thrown.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace EvriVo
{
    public class AESCryptography
    {
        #region 敏感数据加密或解密处理方法

        /// <summary>
        /// 敏感数据加密方法
        /// </summary>
        /// <param name="encoding">字符编码</param>
        /// <param name="data">待加密数据</param>
        /// <param name="pwd">密钥</param>
        /// <param name="errMsg">出错信息</param>
        /// <returns>返回加密后的数据</returns>
        public static string Encrypt(Encoding encoding, string data, string pwd,out string errMsg)
        {
            
            //定义加密后数据字符串
            string result = string.Empty;

            //初始化错误信息
            errMsg = string.Empty;
            
            // MD5 yields 16 bytes, so the key is AES-128 and the IV fits one block; the IV is the
            // same on every call, so identical data and pwd give identical ciphertext.
            try
            {
                //定义Aes对象
                AesCryptoServiceProvider aes = new AesCryptoServiceProvider();

                //设置密钥
                aes.Key = new MD5CryptoServiceProvider().ComputeHash(encoding.GetBytes(pwd));

                //设置初始化向量
                aes.IV = new MD5CryptoServiceProvider().ComputeHash(encoding.GetBytes(API_KEY));

                //获取需要加密数据的字节数组
                byte[] originalDataBytes = encoding.GetBytes(data);

                //实例加密后存储数据的MemoryStream对象
                using (MemoryStream ms = new MemoryStream())
                {
                    //实例CryptoStream
                    using (CryptoStream cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        // The provider's default PKCS7 padding means 5 bytes of input become one
                        // 16-byte block (24 Base64 characters), and 16 bytes become 32.
                        cs.Write(originalDataBytes, 0, originalDataBytes.Length);
                        cs.FlushFinalBlock();
                        // The buffer is read here, after the final block is flushed and before
                        // disposing cs also closes ms.
                        result = Convert.ToBase64String(ms.ToArray());
                    }
                }
            }
            catch(Exception ex)
            {
                // An empty result means failure, since even empty data encrypts to one 16-byte
                // block.
                errMsg = string.Format("AESCryptography EncryptFailed:{0}|{1}", ex.Message, ex.StackTrace);
                result = string.Empty;
            }

            return result;
        }

        /// <summary>
        /// 敏感数据解密方法
        /// </summary>
        /// <param name="encoding">字符编码</param>
        /// <param name="data">已加密数据</param>
        /// <param name="pwd">密钥</param>
        /// <param name="errMsg">出错信息</param>
        /// <returns>返回解密后的数据</returns>
        public static string Decrypt(Encoding encoding, string data, string pwd, out string errMsg)
        {

            //定义解密后数据字符串
            string result = string.Empty;

            //初始化错误信息
            errMsg = string.Empty;

            // Bad Base64 throws in FromBase64String, and a wrong pwd usually fails the padding
            // check at FlushFinalBlock.
            try
            {
                //定义Aes对象
                AesCryptoServiceProvider aes = new AesCryptoServiceProvider();

                //设置密钥
                aes.Key = new MD5CryptoServiceProvider().ComputeHash(encoding.GetBytes(pwd));

                //设置初始化向量
                aes.IV = new MD5CryptoServiceProvider().ComputeHash(encoding.GetBytes(API_KEY));

                //获取需要解密数据的字节数组
                byte[] encryptedDataBytes = Convert.FromBase64String(data);

                //实例解密后存储数据的MemoryStream对象
                using (MemoryStream ms = new MemoryStream())
                {
                    //实例CryptoStream
                    using (CryptoStream cs = new CryptoStream(ms, aes.CreateDecryptor(), CryptoStreamMode.Write))
                    {
                        cs.Write(encryptedDataBytes, 0, encryptedDataBytes.Length);
                        cs.FlushFinalBlock();
                        // Must use the same encoding that Encrypt used, or the text is garbled
                        // without any error.
                        result = encoding.GetString(ms.ToArray());
                    }
                }
            }
            catch (Exception ex)
            {
                // Empty input decrypts to an empty string as well, so callers must check errMsg
                // rather than the result.
                errMsg = string.Format("AESCryptography DecryptFailed:{0}|{1}", ex.Message, ex.StackTrace);
                result = string.Empty;
            }

            return result;
        }

        #endregion

        /// <summary>
        /// Changing this value changes the IV, so existing ciphertext no longer decrypts.
        /// </summary>
        private static string API_KEY = "<API_KEY>";

    }
}
