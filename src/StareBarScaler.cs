/*
 * Drives a progress bar built from three child objects: a background bar, a fill piece and an
 * optional sparkle particle. Callers set fillPercent. Each frame UpdateFillPercent clamps it to
 * 0–100 and moves currentFillPercent toward it by at most 5 points. While the two differ,
 * adjustFillBar2 rescales the fill and slides it along the bar's rotated axis. setOrigin caches
 * the anchor point and direction the fill moves along, so it has to be called again after the bar
 * turns or moves. When the target reaches 99 or more a sparkle pulse fires once, and it is rearmed
 * only when the target drops below 90.
 */
using UnityEngine;

public class StareBarScaler : MonoBehaviour {

    private GameObject progressBarBar;
    private GameObject progressBarFill;
    private GameObject sparkleParticle;

    public bool alwaysVisible = false;

    public bool Visible
    {
        get
        {
            return visible;
        }

        set
        {
            visible = value;
            progressBarBar.GetComponent<Renderer>().enabled = value;
            progressBarFill.GetComponent<Renderer>().enabled = value;
        }
    }

    private bool visible = false;

    public float fillPercent;

    private bool holdAtFull = false;

    /// <summary>
    /// Starting at 1 means the first Update sees a difference from any other target and draws the
    /// bar at least once.
    /// </summary>
    private float currentFillPercent = 1f;

    private float xOrigin;
    private float yOrigin;
    private float zOrigin;
    private float xScale;
    private float yScale;
    private float zScale;
    /// <summary>
    /// Fill width in local scale units at 100 percent; 50 percent gives 0.335.
    /// </summary>
    private float maxWidth = .67f;
    private float diagonalWidth;
    private bool fillPercentUpdating;
    private bool sparklesAlreadyTriggered = false;

    private float rotationY;

	// Use this for initialization
	void Start ()
    {
        // Children are mapped by sibling index: 0 is the bar, 1 the fill, 2 the sparkle; any
        // further children are ignored.
        foreach (Transform child in this.transform)
        {
            int index = child.GetSiblingIndex();
            switch (index)
            {
                case 0: progressBarBar = gameObject.transform.GetChild(0).gameObject; break;
                case 1: progressBarFill = gameObject.transform.GetChild(1).gameObject; break;
                case 2: sparkleParticle = gameObject.transform.GetChild(2).gameObject; break;
                default: break;
            }
        }
        this.rotationY = gameObject.transform.rotation.eulerAngles.y;
        // Half the bar's horizontal diagonal from its collider bounds, shrunk by 81/85; extents of
        // x 0.3 and z 0.4 give 0.5 × 81/85 ≈ 0.476.
        this.diagonalWidth = Mathf.Sqrt(Mathf.Pow(progressBarBar.GetComponent<Collider>().bounds.extents.x, 2f) + Mathf.Pow(progressBarBar.GetComponent<Collider>().bounds.extents.z, 2f)) * (81f / 85f);
        // Must follow the diagonalWidth calculation, which setOrigin reads.
        setOrigin();
        // setOrigin has just shown the bar because currentFillPercent starts at 1, so a target
        // below 90 hides it again unless alwaysVisible is set.
        if (fillPercent < 90)
        {
            Visible = alwaysVisible;
        }
        if (progressBarBar != null)
        {
            // Queue 4000 draws the bar after ordinary geometry, and the sparkle's 4005 draws it
            // after the bar.
            progressBarBar.GetComponent<Renderer>().material.renderQueue = 4000;
        }
        if (progressBarFill != null)
        {
            progressBarFill.GetComponent<Renderer>().material.renderQueue = 4000;
        }
        if (sparkleParticle != null)
        {
            sparkleParticle.GetComponent<ParticleSystem>().GetComponent<Renderer>().material.renderQueue = 4005;
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        UpdateFillPercent();
        if (fillPercentUpdating)
        {
            adjustFillBar2();
        }
	}

    public void setOrigin()
    {
        this.rotationY = gameObject.transform.rotation.eulerAngles.y;
        // The anchor is the bar centre pushed diagonalWidth along the rotated x axis; at rotation
        // 0 that is bar.x + diagonalWidth with z unchanged.
        this.xOrigin = progressBarBar.transform.position.x + Mathf.Cos(Mathf.Deg2Rad * (this.rotationY)) * (this.diagonalWidth);
        this.yOrigin = progressBarBar.transform.position.y;
        this.zOrigin = progressBarBar.transform.position.z - Mathf.Sin(Mathf.Deg2Rad * (this.rotationY)) * (this.diagonalWidth);
        this.xScale = Mathf.Cos(Mathf.Deg2Rad * (this.rotationY));
        this.zScale = Mathf.Sin(Mathf.Deg2Rad * (this.rotationY));
        adjustFillBar2();
    }

    private void UpdateFillPercent()
    {
        if (this.fillPercent > 100)
        {
            this.fillPercent = 100;
        }
        if (this.fillPercent < 0)
        {
            this.fillPercent = 0;
        }
        // Moves 5 points per frame and snaps when within 5; going from 20 to 100 passes 25, 30 …
        // 95 and then snaps to 100.
        if (this.fillPercent != this.currentFillPercent)
        {
            // Once held, any new target is forced back to 100 and no redraw is requested.
            if (holdAtFull)
            {
                this.fillPercent = this.currentFillPercent = 100;
                return;
            }
            this.fillPercentUpdating = true;
            if (Mathf.Abs(this.fillPercent - this.currentFillPercent) <= 5)
            {
                this.currentFillPercent = this.fillPercent;
            }
            else
            {
                if (this.currentFillPercent < fillPercent)
                {
                    this.currentFillPercent += 5;
                }
                else if (this.currentFillPercent > fillPercent)
                {
                    this.currentFillPercent -= 5;
                }
            }
        }
    }

    private void adjustFillBar2()
    {
        // An empty bar hides itself unless alwaysVisible is set.
        Visible = (currentFillPercent > 0) || alwaysVisible;

        Vector3 scaledLocalTransform = progressBarFill.transform.localScale;
        scaledLocalTransform.x = ((currentFillPercent / 100f) * maxWidth);
        progressBarFill.transform.localScale = scaledLocalTransform;
        Vector3 newLocalTransform = new Vector3(xOrigin, yOrigin, zOrigin);
        // The fill slides back from the anchor in proportion to progress; at rotation 0 and 50
        // percent it sits at bar.x + diagonalWidth / 2.
        newLocalTransform.x = xOrigin - (xScale * (this.currentFillPercent/ 100) * this.diagonalWidth);
        newLocalTransform.z = zOrigin + (zScale * (this.currentFillPercent/ 100) * this.diagonalWidth);
        progressBarFill.transform.position = newLocalTransform;
        // Stops per-frame redraws once the animated value has reached the target.
        if (this.fillPercent == this.currentFillPercent)
        {
            this.fillPercentUpdating = false;
        }
        // The sparkle tests use the target fillPercent, not the animated value, so the pulse can
        // fire while the fill is still moving.
        if ((sparklesAlreadyTriggered) && (this.fillPercent < 90) && (sparkleParticle != null))
        {
            this.sparklesAlreadyTriggered = false;
        }
        if ((sparkleParticle != null) && (this.fillPercent >= 99) && (sparklesAlreadyTriggered == false))
        {
            sparkleParticle.GetComponent<Animator>().SetTrigger(Animator.StringToHash("trigger_pulse"));
            sparklesAlreadyTriggered = true;
        }
    }

    /// <summary>
    /// Jumps straight to full and sets the updating flag so the next Update draws the full bar
    /// once.
    /// </summary>
    public void setFullImmediately()
    {
        this.currentFillPercent = 100;
        this.fillPercent = 100;
        if(progressBarBar != null)
        {
            progressBarBar.GetComponent<Renderer>().enabled = true;
        }
        if(progressBarFill != null)
        {
            progressBarFill.GetComponent<Renderer>().enabled = true;
        }
        fillPercentUpdating = true;
    }
    /// <summary>
    /// holdAtFull is set here for the life of the component, so later targets all snap back to 100.
    /// </summary>
    public void holdBarAtFull()
    {
        setFullImmediately();
        this.holdAtFull = true;
    }
    /// <summary>
    /// The next Update draws the bar at zero, which hides it unless alwaysVisible is set.
    /// </summary>
    public void setEmptyImmediately()
    {
        this.currentFillPercent = 0;
        this.fillPercent = 0;
        fillPercentUpdating = true;
    }
}
