using System.Security.Cryptography;
using System.Text;

namespace QuaviTix.Helper
{
    public class MD5Helper
    {
        /// <summary>
        /// Lower-case hex MD5 of the UTF-8 bytes of str.
        /// </summary>
        public static string GetMd5String(string str)
        {
            using (var md5 = MD5.Create())
            {
                var sb = new StringBuilder();
                foreach (var b in md5.ComputeHash(Encoding.UTF8.GetBytes(str ?? "")))
                    sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }
    }
}
