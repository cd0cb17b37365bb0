using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Norlanor.Framework;

public class SwapAnimatedAndStaticMesh : Base
{
    /// <summary>
    /// Skeleton Mesh that wil be initially active
    /// </summary>
    public GameObject SkeletonMeshRef;
    /// <summary>
    ///  Static mesh that will initially be turned off
    /// </summary>
    public GameObject StaticMeshRef;


    public Animator AnimationController;

    private bool skeleStatus;
    private bool staticStatus;

    private bool internalSelectedStatus;
    protected override void OnStart()
    {
        
    }

    /// <summary>
    /// Starts with the static mesh shown and the skeleton hidden. If no Animator is assigned, the
    /// skeleton's own Animator is used.
    /// </summary>
    protected override void OnAwake()
    {
        skeleStatus = false;
        staticStatus = true;

        SkeletonMeshRef.SetActive(skeleStatus);
        StaticMeshRef.SetActive(staticStatus);

        if (AnimationController == null)
        {
            AnimationController = SkeletonMeshRef.GetComponent<Animator>();
        }
    }

    protected override IEnumerable<Base.Channel> Channels
    {
        get
        {
            return new Base.Channel[]
            {
                 new Channel(ListenForSelection, "Logic")
            };
        }
    }

    /// <summary>
    /// After a scene load, the object named after the stored "Character" shows its animated mesh
    /// and plays "select".
    /// </summary>
    void OnLevelWasLoaded()
    {
        if (PersistantData.ContainsKey("Character"))
        {
            string option = PersistantData.Get<string>("Character");
            if (option == gameObject.name)
            {
                //It is not so trivial that this object will actually stay up - thanks to Unity.
                //therefore it merely checks the appropriate character we are checking for.
                Swap(true);
                SkeletonMeshRef.GetComponent<Animator>().SetTrigger("select");
            }
        }
    }

    private void ListenForSelection(CustomEvent ce)
    {
        if (ce.Contains("Notification") && (string)ce["Notification"] == "SelectedCharacter")
        {
            // Only the object whose name matches the chosen character switches to the animated
            // mesh. A previously animated one plays "deselect" first, then swaps once that
            // finishes.
            bool isSelected = ce["Character"].Equals(gameObject.name);
            internalSelectedStatus = isSelected;
            if (isSelected)
            {
                Swap(true);
            }
            else
            {
                if (skeleStatus == true)
                {
                    AnimationController.SetTrigger("deselect");
                    StartCoroutine ("waitForDeselectAnimationFinish");
                }
            }
        }

        // The unlock notification shows the animated mesh whatever the selection.
        if (ce.Contains("Notification") && (string)ce["Notification"] == "CharUnlockMesh")
        {
            Swap(true);
        }
    }

    private IEnumerator waitForDeselectAnimationFinish ()
    {
        bool FreeToDisable = false;
        // Waits each frame until the deselect reaches "unselected FullCircle" or this component is
        // disabled. It stops early if the object is selected again meanwhile.
        while (!FreeToDisable && internalSelectedStatus == false)
        {
            AnimatorStateInfo now = AnimationController.GetCurrentAnimatorStateInfo(0);
            FreeToDisable = now.IsName("unselected FullCircle") || !this.enabled;
            yield return new WaitForEndOfFrame();
        }


        // When reselected part-way through the deselect, "select" is triggered again, and the mesh
        // stays animated.
        if (internalSelectedStatus)
        {
            AnimationController.SetTrigger("select");
        }

        //Calling a state, going underneath, then calling another with the same name works.
        //It doesn't matter if we're halfway into our deselect
        Swap(internalSelectedStatus);
        yield return null;
    }

    /// <summary>
    /// Flips which mesh is shown. The two flags are always opposites.
    /// </summary>
    private void Swap()
    {
        skeleStatus = staticStatus;
        staticStatus = !staticStatus;

        SkeletonMeshRef.SetActive(skeleStatus);
        StaticMeshRef.SetActive(staticStatus);
    }
    /// <summary>
    /// A true value shows the animated skeleton; a false value shows the static mesh.
    /// </summary>
    private void Swap (bool on)
    {
        skeleStatus = on;
        staticStatus = !on;

        SkeletonMeshRef.SetActive(skeleStatus);
        StaticMeshRef.SetActive(staticStatus);
    }
}
