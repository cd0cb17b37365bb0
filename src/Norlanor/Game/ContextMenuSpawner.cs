using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Norlanor.Framework;
using AM;

namespace Norlanor.Game
{
    /// <summary>
    /// Owns a single pooled menu instance, parked far away while hidden and moved back into view to
    /// display.
    /// </summary>
    public class ContextMenuSpawner : Base
    {
        public GameObject menuPrefab;
        GameObject message;
        bool hidden;
        Vector3 distance;
        string messageName;
        ContextMenuSpawner instance;
        public ContextMenuSpawner Instance
        {
            get
            {
                if (instance != null && instance != this)
                    Destroy(instance);

                if (instance == null)
                    instance = this;

                return instance;
            }
        }

        #region Unity System Funciton Overrides
        protected override void OnStart()
        {
            return;
        }

        protected override void OnAwake()
        {
            // Hidden menus are moved 1000 units along z instead of being destroyed, so the same
            // instance is reused.
            distance = new Vector3(0, 0, 1000);
            hidden = true;

            message = Instantiate(menuPrefab, Vector3.zero, Quaternion.identity);
            message.transform.position = distance;
            // The base name is stored because the name later gets the channel appended, and hide
            // requests match on that.
            messageName = message.name;
        }
        #endregion

        #region Base Overrides
        protected override IEnumerable<Channel> Channels
        {
            get
            {
                return new[]
                {		
		     		new Channel (ContextHandler, "ContextMenuSpawner"), 
		        };
            }
        }
        #endregion

        private void ContextHandler(CustomEvent ce)
        {
            if (ce["Notification"].Equals("Display"))
            {
                // this may erase the previous context infomation, but it will ensure there are no
                // overlaps in case the future
                HideObject(messageName);

                Display(ce);
            }

            if (ce["Notification"].Equals("Hide"))
            {
                if (ce.ContainsKey("Channel"))
                {
                    HideObject((string)ce["Channel"]);
                }
            }

            if (ce["Notification"].Equals("SetParent"))
            {
                // this isn't specified in the ifdef because the parent might be changed after a child has
                // already told it's parent to display. Also, it shouldn't be
                // called more than once per updates
                if (hidden == false)
                { message.transform.SetParent(transform, false); }
            }
        }

        private void HideObject(string chan)
        {
            // null check is neccesary b/c this function can be called before OnStart passes.
            if (message != null && (chan == messageName || message.name == messageName + "_" + chan))
            {
                message.transform.position = distance;
                ChildcareHelper.SleepFirstLevelOfChildren(message, true);
                message.transform.parent = null;
                hidden = true;
            }
        }

        private void Display(CustomEvent ce)
        {
            hidden = false;

            // reset the spin and reparent
            message.transform.position = Vector3.zero;
            message.transform.localRotation = Quaternion.identity;

            string chan = (string)ce["Channel"];
            message.name = messageName + "_" + chan;

            // In the tutorial scene each displayed text is reported to analytics under its channel
            // ID.
            if (Application.loadedLevelName == "Tutorial")
            {
                AnalysisEvent e = new AnalysisEvent("tutorial_text_displayed");
                e.AddLayer("tutorial_text_id");
                e.AddLayer(chan);
                AnalysisManager.ReportDesign(e);
            }
            

            // The same event is forwarded so the menu can fill its fields from every key it holds.
            CustomEventStream.Instance.Broadcast(ce, "ContextMenu");
        }
    }
}
