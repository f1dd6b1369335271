/*
 * First-in, first-out queue of pending messages with a manual-reset event that stays signalled
 * while the queue holds at least one message, so a consumer can wait for work and then call
 * Dequeue.
 */
using System.Collections.Generic;
using System.Threading;

namespace ArchitectureLayer.Messages
{
    internal class MessagesQueue
    {
        private readonly Queue<Message> waitingMessages;
        public readonly ManualResetEvent messageToProcess;

        public MessagesQueue()
        {
            waitingMessages = new Queue<Message>();
            messageToProcess = new ManualResetEvent(false);
        }

        public void Enqueue(Message message)
        {
            waitingMessages.Enqueue(message);
            // Setting the event only on the empty-to-one transition is enough because Dequeue
            // resets it just when the queue empties.
            if (waitingMessages.Count == 1)
            {
                messageToProcess.Set();
            }
        }

        public Message Dequeue()
        {
            // Queue<T>.Dequeue throws InvalidOperationException when the queue is empty.
            Message message = waitingMessages.Dequeue();
            if (waitingMessages.Count == 0)
            {
                messageToProcess.Reset();
            }

            return message;
        }

        public bool IsInQueue(Message message)
        {
            return waitingMessages.Contains(message);
        }

        public void Reset()
        {
            messageToProcess.Reset();
            waitingMessages.Clear();
        }
    }
}
