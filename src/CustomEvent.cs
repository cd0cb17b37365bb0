/*
 * Stores an event as a string-keyed dictionary of objects, with the event's type under the "Type"
 * key; reading a key that is absent gives null instead of throwing. ActionEvent and
 * NotificationEvent pass their type to the base constructor. Each keeps its payload under a key
 * spelled the same as its type ("Action" or "Notification"). The Contains overloads test whether
 * keys are present; the EventKeyValuePair overload also compares each stored value's ToString text
 * with the pair's string. CustomEventMessage pairs an event with a channel name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#region CustomEvent
    /// <summary>
    /// A key/value event; its type is kept under "Type". A missing key reads null.
    /// </summary>
    [Serializable]
    public class CustomEvent : IEnumerable<KeyValuePair<string, object>>
    {
        /// <summary>
        /// Serves both as the type value of an action event and as the key that holds its action
        /// name.
        /// </summary>
        public const string ActionType = "Action";
        public const string NotificationType = "Notification";

        /// <summary>
        /// Setting an existing key overwrites it, so each key holds at most one value.
        /// </summary>
        private Dictionary<string, object> data = new Dictionary<string, object>();

        public CustomEvent() { }
        /// <summary>
        /// With the parameterless constructor no "Type" entry exists and Type reads null.
        /// </summary>
        public CustomEvent(string type) { this["Type"] = type; }

        public string Type
        {
            // The "as" cast gives null when "Type" holds a non-string value.
            get { return this["Type"] as string; }
        }

        public object this[string key]
        {
            get
            {
                object value;
                return data.TryGetValue(key, out value) ? value : null;
            }
            set { data[key] = value; }
        }

        public bool ContainsKey(string key) { return data.ContainsKey(key); }

        public bool Contains(string key) { return data.ContainsKey(key); }

        /// <summary>
        /// An empty keys array returns true.
        /// </summary>
        public bool Contains(params string[] keys)
        {
            foreach (string key in keys)
            {
                if (!data.ContainsKey(key)) return false;
            }
            return true;
        }

        /// <summary>
        /// Each key is present with a value equal to the pair's, compared as text.
        /// </summary>
        public bool Contains(IEnumerable<EventKeyValuePair> pairs)
        {
            foreach (EventKeyValuePair pair in pairs)
            {
                object value = this[pair.key];
                // A missing key fails even when pair.value is null, although the indexer would
                // also read null there. A key holding null matches only a null pair value.
                // Example: a stored int 5 matches the pair value "5" because 5.ToString() is "5".
                // An empty pairs sequence returns true.
                if (!ContainsKey(pair.key) || (value == null ? pair.value != null : value.ToString() != pair.value)) return false;
            }
            return true;
        }

        /// <summary>
        /// A missing key reads null, so for a value type T the unboxing throws
        /// NullReferenceException. A stored value of another type, such as an int read as long,
        /// throws InvalidCastException.
        /// </summary>
        public T Get<T>(string key) { return (T)this[key]; }

        /// <summary>
        /// Enumerates the backing dictionary directly, so the "Type" entry appears alongside the
        /// payload keys.
        /// </summary>
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() { return data.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    [Serializable]
    public struct EventKeyValuePair
    {
        /// <summary>
        /// Contains compares the value as text against the event's stored value.
        /// </summary>
        public EventKeyValuePair(string key, string value) { this.key = key; this.value = value; }
        public string key;
        public string value;
    }

    [Serializable]
    public class ActionEvent : CustomEvent
    {
        /// <summary>
        /// Both constructors set "Type" to "Action"; the parameterless one also sets the action
        /// name to "Action" itself.
        /// </summary>
        public ActionEvent(string action) : base("Action") { Action = action; }
        public ActionEvent() : base("Action") { Action = ActionType; }

        public string Action
        {
            // Direct cast: a missing key returns null, but a non-string value under "Action"
            // throws InvalidCastException.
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
            // Same pattern as ActionEvent.Action, keyed by "Notification".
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
        /// Gives an empty event and an empty channel rather than nulls.
        /// </summary>
        public CustomEventMessage()
        {
            this.content = new CustomEvent();
            this.channelName = string.Empty;
        }
    }
    #endregion
