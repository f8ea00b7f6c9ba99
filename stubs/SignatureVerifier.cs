// Stand-in for the product's licence check. Its key and algorithm are the product's and are not
// part of this source, so this always answers false (no licence): the trial limits stay in force.

namespace Checks
{
    public static class SignatureVerifier
    {
        public static bool VerifyFileSignature()
        {
            return false;
        }
    }
}
