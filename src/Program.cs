/*
 * Decodes an encoded transaction identifier given as the first command-line argument and writes
 * the identifier to standard output. Main checks the argument and blocks on PerformDecoding.
 * PerformDecoding loads a key and a timeout from configuration, URL-decodes and decrypts the
 * argument, then splits the result into an identifier and a date. Any failure ends as a message on
 * standard error with exit code 1.
 */
using System;
using System.Data.Entity;
using System.Threading.Tasks;
using System.Web;
using Toccata.Library.Helper;

namespace TransGuidDecoderApp
{
    class Program
    {       
        static void Main(string[] args)
        {
            try
            {
                if (args == null)
                {
                    throw new ArgumentException("No encoded TransGUID was passed.");
                }
                if(args.Length < 1)
                {
                    throw new ArgumentException("No encoded TransGUID was passed.");
                }

                // GetResult rethrows the original exception rather than an AggregateException, so
                // the catch below prints that exception's own message.
                var result = PerformDecoding(args[0]).GetAwaiter().GetResult();

                Console.Write(result.Item1);               
            }
            catch(Exception ex)
            {
                Console.Error.Write(ex.Message);
                Environment.ExitCode = 1;
            }
        }
        private static async Task<Tuple<string, string>> PerformDecoding(string encodedTransGuid)
        {
            // Whitespace-only input is rejected along with null and empty input.
            if (!string.IsNullOrEmpty(encodedTransGuid) && encodedTransGuid.Trim().Length > 0)
            {
                using (ConfigurationDataContext db = new ConfigurationDataContext())
                {
                    string encKey = await db.GetConfigurationSetting("templatePageLoader", "Foo");
                    int minutesToPurge = Convert.ToInt32(await db.GetConfigurationSetting("PayPageProcessor", "GUIDTimeout"));                    
                    string deEncryptString = RC4Encrypt.EnDeCrypt(HttpUtility.UrlDecode(encodedTransGuid), encKey);
                    // The decrypted text must contain exactly one '|', which separates the
                    // identifier from the date; "a|b|c" gives three parts and throws.
                    string[] decryptedGuidArry = deEncryptString.Split('|');
                    if (decryptedGuidArry.Length == 2)
                    {
                        string transGuid = decryptedGuidArry[0];
                        // The date is moved forward by the timeout in minutes and formatted month
                        // first with a 24-hour clock.
                        string bankRequestDate = Convert.ToDateTime(decryptedGuidArry[1]).AddMinutes(minutesToPurge).ToString("MM/dd/yyyy HH:mm:ss");

                        return new Tuple<string, string>(transGuid, bankRequestDate);
                    }
                    else
                    {
                        throw new Exception("There was an issue decoding the TransGUID.");
                    }
                }
            }
            else
            {
                throw new ArgumentException("There is no TranGUID to decode.");
            }
        }
    }
}
