/*
 * Hides and fades this object's renderers while the player looks at the death UI, and restores
 * them when the look ends. It subscribes to the DeathUI channel. Each look event turns every child
 * renderer off while looking, or back on when not, and fades toward minAlph or maxAlph over
 * FadeTime.
 */
namespace MidnightMayhem {
    namespace Component {
        using UnityEngine;
        using System.Collections.Generic;
        using Norlanor.Framework;

        public class FadeOnLookAtDeathUI : Norlanor.Framework.Base {

            public float minAlph;
            public float maxAlph = .5f;
            public float FadeTime = .25f;

            protected override void OnStart() {

            }

            /// <summary>
            /// Starts as an empty array, so an event that arrives before OnAwake fills it simply
            /// loops over nothing.
            /// </summary>
            Renderer[] rends = new Renderer[0];
            protected override void OnAwake() {
                rends = GetComponentsInChildren<Renderer>();
            }

            FadeRenderer fader;
            void Start() {
                fader = GetComponent<FadeRenderer>();
            }

            protected override IEnumerable<Channel> Channels {
                get {
                    return new Channel[]{
                        new Channel("DeathUI", LogicEventHandler)
                    };
                }
            }
            public void LogicEventHandler(CustomEvent logicEvent) {


                if (LookingAtDeathUI.IsLookEvent(logicEvent)) {
                    bool isLooking = LookingAtDeathUI.GetValue(logicEvent);
                    // Looking picks minAlph (0 unless set) with the renderers off; not looking
                    // picks maxAlph (0.5 by default) with them on.
                    float toAlph = isLooking ? minAlph : maxAlph;
					
					for(int i = 0, iLen = rends.Length; i<iLen; i++){
						rends[i].enabled = !isLooking;
					}
					
                    fader.Fade(FadeTime, toAlph, 0f);
                }
            }

        }
    }
}
