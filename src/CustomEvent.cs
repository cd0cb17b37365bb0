using System;
using UnityEngine;

#region CustomEvent
    [Serializable]
    public struct EventKeyValuePair
    {
        public EventKeyValuePair(string key, string value) { this.key = key; this.value = value; }
        public string key;
        public string value;
    }

    [Serializable]
    public class ActionEvent : CustomEvent
    {
        /// <summary>
        /// The event type is "Action", and the action text is stored under the ActionType key.
        /// </summary>
        public ActionEvent(string action) : base("Action") { Action = action; }
        /// <summary>
        /// The parameterless form stores ActionType itself as the value.
        /// </summary>
        public ActionEvent() : base("Action") { Action = ActionType; }

        /// <summary>
        /// The cast throws if the stored value is not a string.
        /// </summary>
        public string Action
        {
            get { return (string)this[ActionType]; }
            set { this[ActionType] = value; }
        }
    }

    [Serializable]
    public class NotificationEvent : CustomEvent
    {
        public NotificationEvent(string notification) : base("Notification") { Notification = notification; }
        public NotificationEvent() : base("Notification") { Notification = NotificationType; }
        public string Notification
        {
            get { return (string)this[NotificationType]; }
            set { this[NotificationType] = value; }
        }
    }

    [Serializable]
    public class CustomEventMessage
    {
        public CustomEvent content;

        public string channelName;
        public CustomEventMessage(CustomEvent content, string channelName)
        {
            this.content = content;
            this.channelName = channelName;
        }
        /// <summary>
        /// Starts with an empty event and an empty channel name.
        /// </summary>
        public CustomEventMessage()
        {
            this.content = new CustomEvent();
            this.channelName = string.Empty;
        }
    }
    #endregion
