/*
 * Keeps a list of objects counted as internal senders and replaces any of them with one object
 * fixed at construction, so code outside sees that object instead. Lookups go through
 * List.Contains, which matches by Equals.
 */
using System;
using System.Collections.Generic;

namespace DeviceView.CommandPanel.Commands.Generic
{
    public class InternalSenderTool
    {
        /// <summary>
        /// Holds each sender at most once, because RegisterInternalSender checks Contains before
        /// adding.
        /// </summary>
        private readonly List<Object> internalSenders = new List<Object>();
        private readonly Object senderForOutside;

        public InternalSenderTool(Object senderForOutside)
        {
            this.senderForOutside = senderForOutside;
        } // InternalSenderTool(...)

        public void RegisterInternalSender(Object internalSender)
        {
            if (!internalSenders.Contains(internalSender))
            {
                internalSenders.Add(internalSender);
            } // if (!internalSenders.Contains(internalSender))
        } // RegisterInternalSender(...)

        public void UnregisterInternalSender(Object internalSender)
        {
            if (internalSenders.Contains(internalSender))
            {
                internalSenders.Remove(internalSender);
            } // if (internalSenders.Contains(internalSender))
        } // UnregisterInternalSender(...)

        /// <summary>
        /// This overload, with no argument, removes every registered sender at once.
        /// </summary>
        public void UnregisterInternalSender()
        {
            internalSenders.Clear();
        } // UnregisterInternalSender()

        public Boolean IsInternalSender(Object sender)
        {
            return internalSenders.Contains(sender);
        } // IsInternalSender(...)

        /// <summary>
        /// A registered sender comes back as senderForOutside; an unregistered one, null included,
        /// comes back unchanged.
        /// </summary>
        public Object GetSenderForOutside(Object sender)
        {
            Object result = sender;

            if (internalSenders.Contains(sender))
            {
                result = senderForOutside;
            } // if (internalSenders.Contains(sender))

            return result;
        } // GetSenderForOutside(...)
    } // InternalSenderTool    
} // DeviceView.CommandPanel.Commands.Generic
