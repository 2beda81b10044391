/*
 * Wraps a CMS signer built from a certificate chosen by subject and validity date, and turns text
 * into a Base64 PKCS#7 signature. LoadCert takes an id followed by subject fragments. It keeps the
 * certificates matching the first fragment that matches any, and uses the currently valid one with
 * the latest NotBefore. SignAndEncrypt encodes the text, signs it, Base64-encodes the result and
 * decodes it again to check the signature. Any failure yields an empty string and sets LastErr.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Pkcs;
using EvbeLia.SecuritySupport;
using System.Security.Cryptography.Xml;

namespace Core.BaseBroker
{
    public class Signer
    {
        private string LastErr_ = null;
        public Signer(params string[] subjectNames)
        {
            // With no arguments no certificate is loaded, and SignAndEncrypt returns empty until
            // LoadCert succeeds.
            if (subjectNames.Length > 0)
                LoadCert(subjectNames);
        }

        public virtual bool LoadCert(params string[] subjectNames)
        {
            List<string> names = new List<string>(subjectNames);
            // The first element is the id and the rest are subject fragments; fewer than two
            // elements return false without setting LastErr.
            return (names.Count > 1 && LoadCert(names[0], names.Skip(1).ToArray()));
        }

        public virtual bool LoadCert(string id, params string[] subjectNames)
        {
            try
            {
                IList<X509Certificate2> certs = CertificateHelper.LoadCertificates(new string[] { id });
                IEnumerable<X509Certificate2> certs_sub = Enumerable.Empty< X509Certificate2>();
                // Fragments are tried in order, and the first to match any certificate Subject
                // wins even if none of those certificates is currently valid.
                foreach (var subject in subjectNames)
                {
                    certs_sub = certs.Where(c => c.Subject.Contains(subject.Trim()));
                    if (certs_sub.Any())
                        break;
                }

                if (certs_sub.Any())
                {
                    var dateNow = DateTime.Now;
                    X509Certificate2 cert = certs_sub
                            .Where(c => c.NotBefore <= dateNow && dateNow <= c.NotAfter)
                            .OrderByDescending(o => o.NotBefore).FirstOrDefault();
                    // When nothing is valid now, the expired message is set and any previously
                    // loaded signer stays in place.
                    if (cert != null)
                    {
                        Signer_ = new CmsSigner(cert);
                        // Only the signer's own certificate is embedded, and the signer is
                        // identified by issuer and serial number.
                        Signer_.IncludeOption = X509IncludeOption.EndCertOnly;
                        Signer_.SignerIdentifierType = SubjectIdentifierType.IssuerAndSerialNumber;
                        return true;
                    }
                    else LastErr_ = "憑證已過期";
                }
                else
                {
                    LastErr_ = "找不到有效憑證";
                }
            }
            catch (Exception ex)
            {
                LastErr_ = ex.Message;
            }

            return false;
        }

        public string LastErr
        {
            get { return LastErr_; }
        }

        private CmsSigner Signer_;
        /// <summary>
        /// Detached by default, so the encoded signature does not carry the signed text.
        /// </summary>
        private bool IsDetachContent_ = true;
        /// <summary>
        /// UTF-16 by default; the verifier has to rebuild the same bytes from the text.
        /// </summary>
        private Encoding ClearTextEncoding_ = Encoding.Unicode;



        public bool IsDetachContent { get { return IsDetachContent_; } set { IsDetachContent_ = value; } }
        /// <summary>
        /// Throws while no certificate is loaded, because Signer_ is still null.
        /// </summary>
        public X509IncludeOption IncludeOption { get { return Signer_.IncludeOption; } set { Signer_.IncludeOption = value; } }
        public Encoding ClearTextEncoding { get { return ClearTextEncoding_; } set { ClearTextEncoding_ = value; } }

        public string SignAndEncrypt(string clearText)
        {
            if (Signer_ == null)
                return string.Empty;
            string b64str = null;
            try
            {
                byte[] messageBytes = ClearTextEncoding_.GetBytes(clearText);

                byte[] encodedMessage = Sign(messageBytes);
                b64str = Base64Encode(encodedMessage);

                // A bad signature throws here, and the catch turns it into an empty result with
                // LastErr set.
                TestVerify(b64str);
            }
            catch (Exception ex)
            {
                LastErr_ = ex.Message;
                return string.Empty;
            }
            return b64str;

        }

        public X509Certificate2 Certificate { get { return (Signer_ == null) ? null : Signer_.Certificate; } }

        protected virtual byte[] Sign(byte[] messageBytes)
        {
            ContentInfo contentInfo = new ContentInfo(messageBytes);
            SignedCms signedCms = new SignedCms(contentInfo, IsDetachContent_);
            signedCms.ComputeSignature(Signer_);

            return signedCms.Encode();

        }
        private void TestVerify(string signedBase64)
        {
            SignedCms newSignedCms = new SignedCms();
            byte[] messages = Convert.FromBase64String(signedBase64);
            newSignedCms.Decode(messages);

            // Passing true checks the signature only, not the certificate chain.
            newSignedCms.CheckSignature(true);
            string message = Encoding.Unicode.GetString(newSignedCms.ContentInfo.Content);

        }

        private string Base64Encode(byte[] encoded)
        {
            return Convert.ToBase64String(encoded);
        }
    }
}
