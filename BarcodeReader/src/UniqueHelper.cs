using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;

namespace LanmeRio.ScaleManager
{
    /// <summary>
    /// The device code that a licence key is requested for.
    /// </summary>
    public class UniqueHelper
    {
        /// <summary>
        /// An MD5 digest, in hexadecimal, of the network adapters' hardware addresses, so it stays the
        /// same from run to run on one machine.
        /// </summary>
        public static string GetUniqueID()
        {
            string addresses = string.Join(",", NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .Select(n => n.GetPhysicalAddress().ToString())
                .OrderBy(a => a));
            using (MD5 md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(addresses)).Select(b => b.ToString("X2")));
            }
        }
    }
}
