/*
 * Holds one row of status figures for conversations, the transmission queue and the execution and
 * response queues. It is filled by property name from the Workflow.GetStatus result and then
 * turned into tiles by the status view model.
 */
namespace RallaRex.DataStream.Models
{
  public class ApplicationStatus
  {
    public int ConversationCount { get; set; }

    /// <summary>
    /// Compared with ConversationCount; the conversation tile counts as healthy only when the two
    /// are equal.
    /// </summary>
    public int ConversationEndpoints { get; set; }

    public int TransmissionQueueCount { get; set; }

    public int ExecutionQueueCount { get; set; }

    public bool ExecutionQueueEnabled { get; set; }

    public bool ExecutionQueueActivationEnabled { get; set; }

    public bool ExecutionQueueEnqueueEnabled { get; set; }

    public bool ExecutionQueueRetentionEnabled { get; set; }

    public bool ExecutionQueuePoisonHandlingEnabled { get; set; }

    public int ResponseQueueCount { get; set; }

    public bool ResponseQueueEnabled { get; set; }

    public bool ResponseQueueActivationEnabled { get; set; }

    public bool ResponseQueueEnqueueEnabled { get; set; }

    public bool ResponseQueueRetentionEnabled { get; set; }

    public bool ResponseQueuePoisonHandlingEnabled { get; set; }
  }
}
