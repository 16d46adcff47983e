/*
 * Derives and checks PBKDF2 password hashes with Rfc2898DeriveBytes, which uses HMAC-SHA1 with
 * this constructor. Hash draws a random 16-byte salt, derives 20 bytes, and stores the salt
 * followed by the hash as one Base64 string, together with the iteration count. Verify reverses
 * this: it treats the first 16 decoded bytes as the salt, derives 20 bytes again with the same
 * iteration count, and compares them with the bytes that follow.
 */
using System;
using System.Linq;
using System.Security.Cryptography;

namespace RallaRex.Module.Authorization
{
    /// <inheritdoc cref="IHashingService" />
    public class HashingService : IHashingService
    {
        private const int SaltSize = 16;

        private const int HashSize = 20;
 
        /// <inheritdoc />
        public HashAuthorization Hash(string password, int iterations)
        {
            // Create a random salt
            var salt = new byte[SaltSize];

            using (var rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(salt);
            }

            // Create hash
            using (var pbkdf2 = new Rfc2898DeriveBytes(password, salt, iterations))
            {
                var hash = pbkdf2.GetBytes(HashSize);

                // Create hash result
                var hashBytes = new byte[SaltSize + HashSize];
                // The salt occupies bytes 0 to 15 and the hash bytes 16 to 35, 36 bytes in total,
                // which encode to 48 Base64 characters.
                Array.Copy(salt, 0, hashBytes, 0, SaltSize);
                Array.Copy(hash, 0, hashBytes, SaltSize, HashSize);

                var hashed = Convert.ToBase64String(hashBytes);

                return new HashAuthorization
                {
                    Iterations = iterations,
                    Hash = hashed
                };
            }
        }
        /// <inheritdoc />
        public HashAuthorization Hash(string password)
        {
            // Uses a default of 10000 iterations.
            return Hash(password, 10000);
        }
        /// <inheritdoc />
        public bool Verify(string password, HashAuthorization hashAuthorization)
        {
            // A null record is rejected before any Base64 decoding.
            return hashAuthorization != null && Verify(password, hashAuthorization.Hash, hashAuthorization.Iterations);
        }
        /// <inheritdoc />
        public bool Verify(string password, string hashedPassword, int iterations)
        {
            // Get hash bytes
            var hashBytes = Convert.FromBase64String(hashedPassword);

            // Get salt
            var salt = new byte[SaltSize];
            // The decoded value must hold at least 16 bytes; otherwise Array.Copy throws.
            Array.Copy(hashBytes, 0, salt, 0, SaltSize);

            // Create hash with given salt
            using (var pbkdf2 = new Rfc2898DeriveBytes(password, salt, iterations))
            {
                // SequenceEqual also compares lengths, so a stored value without exactly 20 bytes
                // after the salt does not match.
                byte[] hash = pbkdf2.GetBytes(HashSize);

                // Get result
                return hash.SequenceEqual(hashBytes.Skip(SaltSize));
            }
        }
    }
}
