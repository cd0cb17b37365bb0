using System.Collections;
using UnityEngine;

/// <summary>
/// Text mesh that keeps linked texts showing the same content and rebuilds its box collider to fit.
/// </summary>
[RequireComponent(typeof(TextMesh))]
public class CustomText : MonoBehaviour {

    public CustomText[] EquivalentTexts;
    public bool GenerateCollider = true;
    // Textmesh that this component actually updates.
    private TextMesh textMesh;

    public string Content {
        get { return textMesh.text; }
        set {
            textMesh.text = value;
            // Make sure that other text (UI and In Game)
            // are updated to display the new content.
            if(TextChangedEvent != null)
                TextChangedEvent(value);

            // Rebuilds the collider a frame later so it can size itself to the new text.
            StartCoroutine(Refresh());
        }
    }

    int refresh = 0;

    /// <summary>
    /// The counter pairs calls made in the same frame, so such a pair rebuilds the collider once;
    /// it is cleared a frame later, so a change in a later frame rebuilds it again.
    /// </summary>
    private IEnumerator Refresh() {
        yield return null;
        if(refresh == 0) {
            refresh++;
            RefreshCollider();
        } else {
            refresh--;
        }
        yield return null;
        refresh = 0;
    }

    private void Awake() {
        if(GenerateCollider)
            gameObject.AddComponent<BoxCollider>();

        textMesh = GetComponent<TextMesh>();
    }

    private void Start() {
        // Register with equivelant texts to update the textmesh when it changes.
        foreach(CustomText otherText in EquivalentTexts) {
            // Copies changes from each linked text without raising this text's own event, so
            // linked pairs do not echo back.
            otherText.TextChangedEvent += delegate(string content) {
                textMesh.text = content;
                RefreshCollider();
            };
        }
    }

    // Will need to also call Refresh on the collider.
    public void RefreshCollider() {
        // Removing and re-adding the box collider makes Unity size it again to the current text
        // bounds.
        var collider = gameObject.GetComponent<BoxCollider>();
        if(collider != null)
            Destroy(collider);

        if(GenerateCollider)
            gameObject.AddComponent<BoxCollider>();
    }

    public delegate void TextChanged(string content);
    public event TextChanged TextChangedEvent;
}
