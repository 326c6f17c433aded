/*
 * Generates random passwords of a randomly chosen length from a fixed pool of 62 digits and
 * letters, taking every random choice from a cryptographic random source. The static constructor
 * fills the pool and creates the generator once. GenerateRandomPassword calls GetRandomNumber
 * first to pick the length and then once per character to pick a pool index, so both the length
 * and each character are uniformly distributed.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Class that represents a password generation.
    /// </summary>
    public class PasswordGenerator
    {
        #region Constants and Fields

        // properties
        private const string Symbols = "`~!@#$%^&*()-_=+[]{}\\|;:'\",<.>/?";

        /// <summary>
        /// Pool of candidate characters, filled once by the static constructor: 10 digits, then 26
        /// lowercase and 26 uppercase letters, indexed 0 to 61.
        /// </summary>
        private static readonly List<char> _availableCharacters;

        // utils
        private static RandomNumberGenerator _random;

        #endregion

        #region Constructor

        // constructor

        static PasswordGenerator()
        {
            // initialize with numbers
            _availableCharacters = new List<char>();
            _availableCharacters.AddRange("0123456789".ToCharArray());

            // add alphabetical char
            _availableCharacters.AddRange(
                "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray());

            _random = new RNGCryptoServiceProvider();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns a uniformly distributed integer from lowBound to highBound inclusive, using
        /// rejection sampling over 32-bit random values.
        /// </summary>
        private static int GetRandomNumber(int lowBound, int highBound)
        {
            // GenerateRandomPassword also throws here when minLength exceeds maxLength.
            if(lowBound>highBound)
            {
                throw new ArgumentOutOfRangeException("lowBound");
            }
            if(lowBound == highBound)
            {
                return lowBound;
            }
            // The long arithmetic keeps the width from overflowing even for the full int range,
            // where range reaches 2^32 and limit equals it, so no draw is rejected.
            ulong range = (ulong)((long)highBound - lowBound) + 1;
            // limit is the largest multiple of range not above 2^32, and values at or above it are
            // redrawn so each remainder is equally likely; for range 62, limit is 4294967292 and
            // only the 4 values from there up to 4294967295 are rejected.
            ulong limit = (0x100000000UL / range) * range;
            byte[] buffer = new byte[4];
            ulong value;
            do
            {
                _random.GetBytes(buffer);
                value = BitConverter.ToUInt32(buffer, 0);
            } while (value >= limit);
            return (int)(lowBound + (long)(value % range));
        }

        /// <summary>
        /// Generate a length for minimum length to maximum length.
        /// </summary>>
        /// <returns>The password.</returns>
        internal static string GenerateRandomPassword(int minLength, int maxLength)
        {
            // create a new builder
            var result = new StringBuilder();

            // select a length for the password
            int numberOfCharacters = GetRandomNumber(minLength, maxLength);
            
            for(int i = 0; i < numberOfCharacters; i++)
            {
                int lastCharacterPosition = _availableCharacters.Count - 1;
                int pos = GetRandomNumber(0, lastCharacterPosition);
                result.Append(_availableCharacters[pos]);
            }
            return result.ToString();
        }

        #endregion
    }
}
