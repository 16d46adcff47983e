/*
 * Stored procedure outcome: an integer code and a message.
 */
namespace RallaRex.Database.Interfaces.Model
{
    public class StoredProcedureResult
    {
        /// <summary>
        /// Both defaults build a new instance on each read: -1 for Default and 1 for
        /// DefaultSuccess.
        /// </summary>
        public static StoredProcedureResult Default => new StoredProcedureResult(-1, "Unkown");
        public static StoredProcedureResult DefaultSuccess => new StoredProcedureResult(1, "Success");

        public StoredProcedureResult(int result, string resultMessage)
        {
            // Codes of 50370 and above drop 50000: 50371 becomes 371, while 50369 stays 50369.
            if (result >= 50370)
                result = result - 50000;

            Result = result;
            ResultMessage = resultMessage;
        }

        public int Result { get; }
        public string ResultMessage { get; }
    }
}
