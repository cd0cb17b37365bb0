/*
 * Runs once at start. If MonoCameraScheme is not enabled, it clones this UI object as a first
 * sibling named "RightScreen" and shifts the clone half a screen right. It then moves the two
 * copies 5 units further apart, mutes the clone's LogicSpeakers and, if asked, swaps the clone's
 * Image and Text materials. If the scheme is enabled, it stretches this rect over its whole parent
 * instead. Either way, the component then removes itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenGenerator : MonoBehaviour
{
    public bool overrideMaterial = false;
    public Material RightScreenMaterial;
    public Material RightScreenTextMaterial;
    public bool MonoCamera = true;

    // Use this for initialization
    void Start()
    {
        if (!MonoCameraScheme.Instance.Enabled)
        {
            // The clone copies this component too. Removing it below keeps the clone's own Start
            // from cloning again.
            GameObject instance = Instantiate(gameObject);
            RectTransform rect = (RectTransform)instance.transform;
            instance.transform.SetParent(transform.parent, false);
            // First sibling means the clone is drawn before the original in UI order.
            instance.transform.SetAsFirstSibling();
            instance.name = "RightScreen";

            // Example: anchors (0,0)-(0.5,1) become (0.5,0)-(1,1).
            rect.anchorMin += new Vector2(0.5f, 0);
            rect.anchorMax += new Vector2(0.5f, 0);
            RectTransform thisRect = GetComponent<RectTransform>();
            // Offset centerscreen by some indeterminate amount
            thisRect.localPosition = new Vector3(thisRect.localPosition.x + 5, thisRect.localPosition.y, thisRect.localPosition.z);
            rect.localPosition = new Vector3(rect.localPosition.x - 5, rect.localPosition.y, rect.localPosition.z);
            LogicSpeaker[] speaker = instance.GetComponentsInChildren<LogicSpeaker>();
            for (int i = 0, j = speaker.Length; i < j; i++)
            {
                // Only the original's speakers keep emitting.
                speaker[i].EmittionEnabled = false;
            }
            if (overrideMaterial)
            {
                Image[] image = instance.GetComponentsInChildren<Image>();
                for (int i = 0, j = image.Length; i < j; i++)
                {
                    image[i].material = RightScreenMaterial;
                }
                Text[] text = instance.GetComponentsInChildren<Text>();
                for (int i = 0, j = text.Length; i < j; i++)
                {
                    text[i].material = RightScreenTextMaterial;
                }
            }
            Destroy(instance.GetComponentInChildren<ScreenGenerator>());
        }
        else
        {
            RectTransform thisRect = (RectTransform)transform;
            thisRect.anchorMin = new Vector2(0, 0);
            thisRect.anchorMax = new Vector2(1, 1);

            
        }
        // Removes only this component. The game object and any clone remain.
        Destroy(this);
    }
}
