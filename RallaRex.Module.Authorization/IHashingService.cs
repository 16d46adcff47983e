namespace RallaRex.Module.Authorization
{
    /// <summary>
    /// A service that provides PBKDF2 hashing functionality.
    /// </summary>
    public interface IHashingService
    {
        /// <summary>
        /// Hash a password with the provided number of iterations (speed).
        /// </summary>
        HashAuthorization Hash(string password, int iterations);

        /// <summary>
        /// Hash a password with the default of 10,000 iterations.
        /// </summary>
        HashAuthorization Hash(string password);

        /// <summary>
        /// Verify the provided unhashed password against a HashAuthorization.
        /// </summary>
        bool Verify(string password, HashAuthorization hashAuthorization);

        /// <summary>
        /// Verify the provided unhashed password against the provided hashed password with iterations.
        /// </summary>
        bool Verify(string password, string hashedPassword, int iterations);
    }
}
