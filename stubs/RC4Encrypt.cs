// Stand-in for RC4Encrypt of the maker's helper library, which no registry serves: plain RC4 over characters.
using System.Linq;

namespace Toccata.Library.Helper
{
    public static class RC4Encrypt
    {
        public static string EnDeCrypt(string text, string key)
        {
            int[] box = Enumerable.Range(0, 256).ToArray();
            for (int i = 0, j = 0; i < 256; i++)
            {
                j = (j + box[i] + key[i % key.Length]) % 256;
                (box[i], box[j]) = (box[j], box[i]);
            }
            char[] result = text.ToCharArray();
            for (int n = 0, i = 0, j = 0; n < text.Length; n++)
            {
                i = (i + 1) % 256;
                j = (j + box[i]) % 256;
                (box[i], box[j]) = (box[j], box[i]);
                result[n] ^= (char)box[(box[i] + box[j]) % 256];
            }
            return new string(result);
        }
    }
}
