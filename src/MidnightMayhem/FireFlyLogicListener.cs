/*
 * Lets the player select a firefly by staring at it. An Enter action builds an outline copy of
 * this object. A Target notification naming this object makes the parent controller stop the other
 * fireflies' selecting, then starts a coroutine that fills a stare bar. At 100 the firefly becomes
 * selected: it shows its copy and particle effect, has the controller unselect the others, and
 * raises a Selected notification on the Logic channel. Setting selected to false clears the
 * progress and stops the coroutine.
 */
namespace MidnightMayhem {
    namespace Component {

        using UnityEngine;
        using System.Collections;
        using Norlanor.Framework;
        using System.Collections.Generic;



		public class FireFlyLogicListener : LogicListener {
            public GameObject ParticleEffectOnClick;
            public StareBarScaler stareProgressBar;

            Shader OutlineShader;
            GameObject copy;
            float selectionTimer; 
            bool sel;
            /// <summary>
            /// Setting selected to true turns on the particle effect and fills the stare bar at
            /// once. Setting it to false turns the effect off and calls StopSelecting.
            /// </summary>
            public bool selected {
                get {
                    return sel;
                }
                set {
                    sel = value;
                    ParticleEffectOnClick.SetActive(value);

                    if (value) {
                        stareProgressBar.setFullImmediately();
                    }
                    else {
                        StopSelecting();
                    }
                }
            }
            /// <summary>
            /// Builds the outline copy at this object's position and rotation. It is shown right
            /// away only if this firefly is already selected.
            /// </summary>
            void Enter() {
                OutlineShader = Resources.Load<Shader>("Shaders/outlineShader");
                copy = Instantiate(gameObject);
                copy.name = gameObject.name;
                copy.transform.position = this.gameObject.transform.position;
                copy.transform.rotation = this.gameObject.transform.rotation;
                ChangeShader(copy, OutlineShader);
                copy.SetActive(selected);
            }

            /// <summary>
            /// Resets the timer and clears the bar only when not selected, so a selected firefly
            /// keeps a full bar. The coroutine is stopped by name, which works only because
            /// HandleTarget started it with the string overload.
            /// </summary>
            public void StopSelecting() {
                selectionTimer = 0; 

                if (!selected) {
                    stareProgressBar.fillPercent = 0;
                }
                StopCoroutine("ProcessSelecting");
            }
            /// <summary>
            /// Setting selected to false already runs StopSelecting once; it runs again here before
            /// the copy is hidden.
            /// </summary>
            public void Unselect() {
                selected = false;
                StopSelecting();
                copy.SetActive(false);
            }

            IEnumerator ProcessSelecting(CustomEvent logicEvent) {
                while (!selected) {
                    // Dividing deltaTime by timeScale gives the unscaled frame time, so progress
                    // rises 25 per real second and reaches 100 in about four seconds. For example,
                    // at a time scale of 0.5, a scaled frame of 0.01 s adds 0.5.
                    selectionTimer += 25f * Time.deltaTime / Time.timeScale; 
                    stareProgressBar.fillPercent = selectionTimer;
                    if (selectionTimer >= 100f) {
                        copy.SetActive(true);
                        // Selected sets selected to true, which ends the loop after this frame's
                        // wait.
                        Selected(logicEvent);
                    }
                    yield return new WaitForEndOfFrame();
                }
            }

            void ChangeShader(GameObject target, Shader shader) {
                Renderer[] renderers = target.GetComponentsInChildren<Renderer>();

                foreach (Renderer rend in renderers) {
                    rend.material.shader = shader;
                }

                // Destroying every MonoBehaviour on the clone, including its own copy of this
                // listener, leaves it purely visual so it does not handle events itself.
                MonoBehaviour[] behaviours = target.GetComponentsInChildren<MonoBehaviour>();

                foreach (MonoBehaviour behaviour in behaviours) {
                    Destroy(behaviour);
                }
            }

		public override void LogicEventHandler(CustomEvent logicEvent){
			// Events without a Type key are ignored, and of the typed ones only Action and
			// Notification are handled.
			if(logicEvent.ContainsKey("Type")){
				string type = (string)logicEvent ["Type"];
				switch (type) {
				case "Action":
					HandleAction (logicEvent);
					break;
				case "Notification":
					HandleNotification(logicEvent);
					break;
				}
			}
		}
		
		private void HandleAction(CustomEvent logicEvent){
			string action = (string)logicEvent["Action"];
			if(action == "Enter"){
				Enter();
			}
			
		}
		
		private void HandleNotification(CustomEvent logicEvent){
			string notification = (string)logicEvent["Notification"];
			switch (notification) {
			case "Target":
				HandleTarget(logicEvent);
				break;
				
			}
		}
		
		private void HandleTarget(CustomEvent logicEvent){
			GameObject target = (GameObject)logicEvent["Target"];
			// Targets are ignored until Enter has created the copy.
			if (copy != null) {
				bool correctTarget = target == this.gameObject;
				if (correctTarget) {
                    // The parent must carry a MeshSelectorController; the other fireflies are
                    // told, by this object's name, to stop selecting before this one starts.
                    gameObject.transform.parent.gameObject.GetComponent<MeshSelectorController>().stopSelectingAllOthers(this.gameObject.name);
                    StartCoroutine("ProcessSelecting", logicEvent);  
				}
			}
		}

			private void Selected(CustomEvent logicEvent){
				selected = true;
				gameObject.transform.parent.gameObject.GetComponent<MeshSelectorController>().unselectAllOtherFireflies(this.gameObject.name);
				CustomEvent selectedEvent = new NotificationEvent("Selected");
				selectedEvent["Selected"] = gameObject;
				// Raised asynchronously on the Logic channel, with this object stored under the
				// Selected key.
				AsyncRaiseLogicEvent(selectedEvent, "Logic");
			}

            


		}

    }
}
