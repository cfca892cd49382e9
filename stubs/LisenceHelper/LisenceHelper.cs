// Stand-in for the vendor's licence server, which cannot be had here. It refuses every key, always.
namespace LanmeRio.ScaleManager
{
    public class LisenceHelper
    {
        /// <summary>
        /// Asks the licence server whether the key is valid; the stand-in always answers no.
        /// </summary>
        public static bool VerifyLicense(string license)
        {
            return false;
        }
    }
}
