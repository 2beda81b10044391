/*
 * Immutable pair of strings holding a value before and after a conversion, both set once by the
 * constructor.
 */
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;

namespace Core.BaseBroker
{
    public struct Conversion
    {
        public string Before { get; }
        public string After { get; }

        public Conversion(string bef, string aft)
        {
            this.Before = bef;
            this.After = aft;
        }
    }
}
