/*
 * Holds a lazily cached reference to the Image on the same object; nothing else is defined on it.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeImage : MonoBehaviour {
	
	private Image image;
    private Image Image
    {
        get
        {
            if (image == null)
            {
                image = this.GetComponent<Image>();
            }
            return image;
        }
        set
        {
            image = value;
        }
    }
}
