/*
 * Each time it is enabled, shows the continue cost for the chunks passed so far and places
 * ShardImageObject beside the text.
 */
using UnityEngine;

/// <summary>
/// Simple class that just handles updating the GUI continue cost.
/// </summary>
public class UpdateContinueCost : MonoBehaviour
{

    public Transform ShardImageObject;

    private TextMesh text;
    private Renderer rend;

    public float margin = 0.1f;

    public int Cost
    {
        get
        {
            return G2U_GetContinueCost.GetContinueCost(LevelCreator.TotalChunksPassed);
        }
    }

    void OnEnable()
    {
        if (text == null)
            text = GetComponent<TextMesh>();
        if (rend == null)
            rend = GetComponent<Renderer>();

        text.text = Cost.ToString();

        // Half the rendered text width plus margin: a half-width of 0.4 with the default margin
        // puts the image at x = 0.5.
        float posi = rend.bounds.extents.x + margin;
        ShardImageObject.localPosition = new Vector3(posi, -0.05f, 0);
    }
}
