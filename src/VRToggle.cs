/*
 * Polls MonoCameraScheme every frame to pick this Image's sprite. When SetVRControl is called, it
 * sets the scheme's Enabled flag to the opposite of VROnButton.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using AM;

[RequireComponent(typeof(Image))]
public class VRToggle : MonoBehaviour
{

    public Sprite on;
    public Sprite off;
    public bool VROnButton = true;

    private MonoCameraScheme control;
    private Image image;

    private void Start()
    {
        image = GetComponent<Image>();
        control = MonoCameraScheme.Instance;
    }

    private void Update()
    {
        // The "on" sprite shows while the scheme is disabled.
        image.sprite = !control.Enabled ? on : off;
    }

    public void SetVRControl()
    {
        // A button with VROnButton true disables the scheme, and one with false enables it.
        control.Enabled = !VROnButton;
    }
}
