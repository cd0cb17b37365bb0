/*
 * Listens on the Logic channel for Target notifications and tells the context menu spawner whether
 * to show or hide this character's menu. Events pass from ListenForTargetted to HandleNotification
 * to HandleTarget, filtered first by the Type field and then by the Notification field. When this
 * GameObject is the target, it sends Display with text keys built from lamperID. Otherwise it
 * sends Hide for the same channel. Locked slots also add unlock cost fields, plus a NotEnoughCoins
 * key when the slot cannot be unlocked.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Norlanor.Framework;

namespace Norlanor.Game
{
    [RequireComponent(typeof(CharacterSelectionSlot))]
    public class CharacterContextInfo : Base
    {
        /// <summary>
        /// Serves as the menu's Channel and as the prefix of its text keys; an ID of A gives A_Name
        /// and A_Description.
        /// </summary>
        public string lamperID;
        bool canUnlock;
        CharacterSelectionSlot slot;



        #region Unity System Functions Overrides
        protected override void OnStart()
        {
            slot = GetComponent<CharacterSelectionSlot>();
            // Whether the player can afford the unlock is read at start and again each time the
            // locked character is targeted.
            canUnlock = slot.CanUnlock();
        }
        protected override void OnAwake()
        {
            return;
        }
        #endregion

        #region Framework Overrides
        protected override IEnumerable<Channel> Channels
        {
            get
            {
                return new[]
                {
                    // targetted messages
                    new Channel (ListenForTargetted, "Logic"),
                };
            }
        }
        #endregion

        void ListenForTargetted(CustomEvent ce)
        {

            // A null Type falls to default and is ignored, but a non-string value throws on the
            // cast.
            string type = (string)ce["Type"];
            switch (type)
            {
                case ("Notification"):
                    HandleNotification(ce);
                    break;
                default: break;
            }
        }

        void HandleNotification(CustomEvent ce)
        {
            string note = (string)ce["Notification"];
            switch (note)
            {
                case ("Target"):
                    HandleTarget(ce);
                    break;
                default: break;
            }
        }

        void HandleTarget(CustomEvent logicEvent)
        {
            //I want Name, Underline, Description
            if (logicEvent["Target"] != (object)gameObject)
            {
                // This is a reference comparison, so any other target, including null, sends Hide
                // for this lamperID and clears this character's menu.
                NotificationEvent sendEvent = new NotificationEvent("Hide");
                sendEvent["Target"] = "Lamper";
                sendEvent["Channel"] = lamperID;
                CustomEventStream.Instance.Broadcast(sendEvent, "ContextMenuSpawner");
            }
            else
            {
                NotificationEvent sendEvent = new NotificationEvent("Display");
                sendEvent["Target"] = "Lamper";
                sendEvent["Channel"] = lamperID;
                // Title and Description carry text keys that the menu resolves through
                // ContextMenuTextDictionary.
                sendEvent["Title"] = lamperID + "_Name";
                sendEvent["Underline"] = true;
                sendEvent["Description"] = lamperID + "_Description";
                // if this character is locked, extra abilities are passed through
                if (!slot.IsUnlocked)
                {
                    // Both keys carry the same cost. The menu code writes UnlockCostText's raw
                    // value as its text when no dictionary entry matches.
                    sendEvent["CoinsToUnlock"] = slot.CoinsToUnlock;
                    sendEvent["UnlockCostText"] = slot.CoinsToUnlock;
                    canUnlock = slot.CanUnlock();
                    if (!canUnlock)
                    { sendEvent["NotEnoughCoins"] = "NotEnoughCoins"; }
                }
                CustomEventStream.Instance.Broadcast(sendEvent, "ContextMenuSpawner");
            }
        }
    }

}
