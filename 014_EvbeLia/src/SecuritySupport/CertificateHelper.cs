/*
 * Reads certificates from the current user's personal store, narrows them by subject name and
 * validity date, and makes PKCS#7 signatures with a chosen certificate. LoadValidCertificates
 * builds on LoadCertificates and CheckValidCertificate. The string signing overload encodes the
 * text, passes the bytes to the private overload and returns the signature as Base64.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Pkcs;
using System.Text;

namespace EvbeLia.SecuritySupport
{
    /// <summary>
    /// 数字证书辅助类。
    /// </summary>
    public static class CertificateHelper
    {
        #region 证书操作函数
        /// <summary>
        /// 从本机证书存储库中读取数字证书。
        /// </summary>
        /// <param name="options">查找选项。</param>
        public static IList<X509Certificate2> LoadCertificates(params string[] options)
        {
            // A null or empty options array applies no filter, so every certificate in the store
            // is returned.
            options = options ?? new string[0];
            var ret = new List<X509Certificate2>();

            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            try
            {
                var certificates = store.Certificates;

                foreach (var opt in options)
                {
                    // Each option narrows the previous result, so a certificate must match every
                    // name; the match is on part of the subject name, and validOnly false skips
                    // chain checks.
                    certificates = certificates.Find(X509FindType.FindBySubjectName, opt.Trim(), false);
                }

                ret = certificates.Cast<X509Certificate2>().ToList();
            }
            finally
            {
                if (store != null)
                {
                    // Closing sits in finally, so the store is released even if Find throws.
                    store.Close();
                }
            }

            return ret;
        }

        /// <summary>
        /// 从本机证书存储库中根据日期选择出合法的数字证书。
        /// </summary>
        /// <param name="validDate">合法的日期。</param>
        /// <param name="options">查找选项。</param>
        public static IList<X509Certificate2> LoadValidCertificates(DateTime validDate, params string[] options)
        {
            // The most recently issued certificate that is valid on validDate comes first, because
            // the list is sorted by NotBefore in descending order.
            var ret = LoadCertificates(options)
                .Where(c => CheckValidCertificate(validDate, c))
                .OrderByDescending(c => c.NotBefore)
                .ToList();

            return ret;
        }

        /// <summary>
        /// 对信息进行数字签名。
        /// </summary>
        /// <param name="cert">数字证书。</param>
        /// <param name="plaintext">明文。</param>
        /// <param name="encoding">编码。默认使用 <see cref="Encoding.Unicode"/> 进行处理。</param>
        public static string PKCS7_Sign(X509Certificate2 cert, string plaintext, Encoding encoding = null)
        {
            // A verifier must encode the text the same way (UTF-16 by default) to rebuild the
            // signed bytes.
            encoding = encoding ?? Encoding.Unicode;

            var plain = encoding.GetBytes(plaintext);
            return System.Convert.ToBase64String(PKCS7_Sign(cert, plain));
        }

        private static byte[] PKCS7_Sign(X509Certificate2 cert, byte[] plain)
        {
            var cinfo = new ContentInfo(plain);
            // Passing false makes the signature attached, so the plain bytes are embedded in the
            // encoded message.
            var cmsg = new SignedCms(cinfo, false);

            // The certificate must carry a private key for ComputeSignature to succeed; only the
            // signer's certificate is embedded, not its chain.
            var signer = new CmsSigner(SubjectIdentifierType.IssuerAndSerialNumber, cert)
            {
                IncludeOption = X509IncludeOption.EndCertOnly
            };

            cmsg.ComputeSignature(signer);
            return cmsg.Encode();
        }

        /// <summary>
        /// 根据日期检测数字证书是否合法。
        /// </summary>
        /// <param name="time">有效日期。</param>
        /// <param name="cert">证书。</param>
        /// <returns>证书是否合法。</returns>
        public static bool CheckValidCertificate(DateTime time, X509Certificate2 cert)
        {
            // Both bounds are inclusive, and NotBefore and NotAfter are in local time, so time
            // should be local too.
            return cert.NotBefore <= time && time <= cert.NotAfter;
        }
        #endregion
    }
}
