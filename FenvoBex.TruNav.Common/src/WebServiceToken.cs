/*
 * Builds and checks challenge-response tokens. Generate hashes a random challenge and stores the
 * hash of seed plus challenge as the response. Validate accepts a token only if its seed is in the
 * caller's list and the same hash recomputed matches its response. Seeds from
 * CalculateAccessTokenSeed match only for identical tick values.
 */
#region Using Directives

using System;
using System.Security.Cryptography;
using System.Text;

#endregion

namespace FenvoBex.TruNav.Common
{
    [Serializable]
    public class WebServiceToken
    {
        #region Public Fields

        public string Id;

        public string Challenge;

        public string Response;

        public string Seed;

        #endregion

        #region Constructors and Destructors

        public WebServiceToken()
        {
            // Each new token gets a fresh GUID string as its Id; neither Generate nor Validate
            // reads it.
            Id = Guid.NewGuid().ToString();
        }

        #endregion

        #region Public Methods

        public bool Validate(string[] validSeeds)
        {
            if (validSeeds == null || Seed == null || Challenge == null || Response == null)
            {
                return false;
            }

            if (Array.IndexOf(validSeeds, Seed) < 0)
            {
                return false;
            }

            // Checked last, after the null and seed-list checks, so hashing happens only for a
            // known seed.
            return FixedTimeEquals(HashString(Seed + Challenge), Response);
        }

        public static string CalculateAccessTokenSeed(DateTime date)
        {
            return HashString(date.Ticks.ToString());
        }

        public static WebServiceToken Generate(string seed)
        {
            int challenge;
            using (var random = new RNGCryptoServiceProvider())
            {
                var randomBytes = new byte[4];
                random.GetBytes(randomBytes);
                // The modulo keeps the challenge in 0..99999999, so the cast to int cannot
                // overflow; for example raw bytes giving 4294967295 yield 94967295.
                challenge = (int)(BitConverter.ToUInt32(randomBytes, 0) % 100000000);
            }

            var token = new WebServiceToken();
            token.Seed = seed;
            token.Challenge = HashString(challenge.ToString());
            token.Response = HashString(token.Seed + token.Challenge);

            return token;
        }

        #endregion

        #region Methods

        private static string HashString(string inputString)
        {
            // A 16-byte MD5 digest always encodes to 24 Base64 characters, so hashes compared in
            // Validate have equal length.
            return Convert.ToBase64String(GetBytes(inputString));
        }

        private static bool FixedTimeEquals(string expected, string actual)
        {
            if (expected.Length != actual.Length)
            {
                return false;
            }

            int difference = 0;
            // Every character is visited and differences are ORed together rather than returning
            // at the first mismatch, so the loop runs the full length whatever the contents.
            for (int i = 0; i < expected.Length; i++)
            {
                difference |= expected[i] ^ actual[i];
            }

            return difference == 0;
        }


        private static byte[] GetBytes(string input)
        {
            byte[] unhashedBytes = Encoding.Unicode.GetBytes(input);
            var md5Provider = new MD5CryptoServiceProvider();
            return md5Provider.ComputeHash(unhashedBytes);
        }

        #endregion
    }

    [Serializable]
    public class WebServiceAccessToken : WebServiceToken
    {
    }
}
