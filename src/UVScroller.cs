using UnityEngine;

/// <summary>
/// Scrolls the main texture offset continuously for a moving-surface effect.
/// </summary>
public class UVScroller : MonoBehaviour
{
    public Vector2 Scroll = new Vector2(0.05f, 0.05f);
    Vector2 Offset = new Vector2(0,0);
    Renderer ren;
    // Use this for initialization
    void Start()
    {
        ren = GetComponent<Renderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // Offset grows without bound; at 0.05 per second it gains 3 units per minute.
        Offset += (Scroll * Time.deltaTime);
        ren.material.SetTextureOffset("_MainTex", Offset);
    }
}
