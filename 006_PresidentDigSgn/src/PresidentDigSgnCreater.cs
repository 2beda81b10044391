/*
 * Wraps one shared Signer, set to embed content, loads a certificate picked from subject name and
 * user id, and exposes that Signer and its error.
 */
using Core.BaseBroker;

namespace PresidentDigSgn
{
    public class PresidentDigSgnCreater : DefaultDigSgnCreater
    {
        Signer Signer_ = new Signer(new string[0]);

        public override bool CreateSigner(string subjectName, string userid, AccRec accRec, out string msg)
        {
            msg = string.Empty;
            var param = ParseSubjectValue(subjectName, userid);

            Signer_.IsDetachContent = false;

            // msg stays empty even when loading fails, so callers read LastErr for the reason.
            bool loaded = Signer_.LoadCert(param);

            return loaded;
        }

        public override string LastErr
        {
            get
            {
                return this.Signer_.LastErr;
            }
        }
        
        public override Signer Signer
        {
            get
            {
                return this.Signer_;
            }
        }

    }

}
