/*
 * Listens on Logic for Target notifications and sends display or hide requests to the
 * ContextMenuSpawner stream. It sends Display when this object is the new target and Hide
 * otherwise. Both requests carry the object's name and id as the channel.
 */
using System;
using System.Collections.Generic;
using Norlanor.Framework;
using UnityEngine;
public class SendContextMenuMessage : Norlanor.Framework.Base {
    public string id;
    protected override void OnStart() {
    }
    protected override void OnAwake() {
    }
    protected override IEnumerable<Norlanor.Framework.Base.Channel> Channels {
        get {
            return new Norlanor.Framework.Base.Channel[] {
                new Norlanor.Framework.Base.Channel(ContextHandler, "Logic")
            };
        }
    }
    private void ContextHandler(CustomEvent ce) {
        string Type = (string)ce["Type"];
        switch (Type) {
        case "Notification":
            HandleNotification(ce);
            break;
        }
    }
    private void HandleNotification(CustomEvent ce) {
        string notification = (string)ce["Notification"];
        switch (notification) {
        case "Target":
            HandleTarget(ce);
            break;
        }
    }
    private void HandleTarget(CustomEvent logicEvent) {
        // Any Target notification naming another object, or none, sends Hide, so each instance
        // answers every target change.
        if (logicEvent["Target"] != gameObject) {
            NotificationEvent ce = new NotificationEvent("Hide");
            ce["Target"] = gameObject.name;
            ce["Channel"] = id;
            CustomEventStream.Instance.Broadcast(ce, "ContextMenuSpawner");
        } else {
            NotificationEvent ce = new NotificationEvent("Display");
            ce["Target"] = gameObject.name;
            ce["Channel"] = id;
            // Text entries are keys built from id; for example, id shop gives shop_Title and
            // shop_Description.
            ce["Title"] = id + "_Title";
            ce["Underline"] = true;
            ce["Description"] = id + "_Description";
            CustomEventStream.Instance.Broadcast(ce, "ContextMenuSpawner");
        }
    }
}
