/*
 * Data class for an operation with id, name, description, sequence order and last timestamp.
 * TestingDefault returns a new sample with short.MinValue for both id and SeqOrder and the local
 * time as timestamp.
 */
#region

using System;

#endregion

namespace RallaRex.Database.Interfaces.Model.Core
{
    public class Operation
    {
        public static Operation TestingDefault()
        {   
            return new Operation
            {
                OperationId = short.MinValue,
                OperationName = "TestingOperation",
                OperationDesc = "TestingOperationDesc",
                LastTimestamp = DateTime.Now,
                SeqOrder = short.MinValue
            };
        }

        public short OperationId { get; set; }
        public string OperationName { get; set; }
        public string OperationDesc { get; set; }
        public short SeqOrder { get; set; }
        public DateTime LastTimestamp { get; set; }
    }
}
