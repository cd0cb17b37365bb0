/*
 * Shows a shard pickup label: Start hides the fade renderer and the shard sprite, Play reveals
 * them and runs the attached legacy Animation, and Update copies the public generalAlpha, which
 * that animation can drive, into the text's alpha.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AnimateShardText : MonoBehaviour {
    public float timeToAnimate;

    TextMesh amountText;

    SpriteRenderer shardImage;

    Transform lamper;

    FadeRenderer alph;

    Animation anim;

    public float generalAlpha;

    float prevGeneralAlpha;

    public Transform Lamper
    {
        get
        {
            if (lamper == null)
            {
                lamper = transform.parent;
            }
            return lamper;
        }
    }

    public FadeRenderer Alph
    {
        get
        {
            if (alph == null)
            {
                alph = GetComponentInChildren<FadeRenderer>();
            }
            return alph;
        }
    }
    void Start()
    {
        Alph.SetAlpha(0);
        amountText = GetComponentInChildren<TextMesh>();
        shardImage = GetComponentInChildren<SpriteRenderer>();
        shardImage.enabled = false;
        anim = GetComponent<Animation>();
    }

    void Update()
    {
        // The colour is written only when the value has moved; prevGeneralAlpha starts at 0, so a
        // nonzero starting generalAlpha is applied on the first frame.
        if(generalAlpha != prevGeneralAlpha)
        {
            var tempColor = amountText.color;
            tempColor.a = generalAlpha;
            amountText.color = tempColor;

            prevGeneralAlpha = generalAlpha;
        }
    }

    public void Play()
    {
        shardImage.enabled = true;
        Alph.SetAlpha(1);
        anim.Play();
    }
}
