/*
 * Drives a UI slider from the tagged player's current life every frame. Start finds the player and
 * takes the slider's maximum from the boost system. It also copies the life handler's warning and
 * base colours into two colour blocks.
 */
using UnityEngine;
using UnityEngine.UI;
using Norlanor.Framework;


public class HealthbarTest : MonoBehaviour {
    public GameObject player = null;
    public LamperLifeHandler lifeHandler;
    public Slider mySlider;
    public ColorBlock warningColorBlock;
    public ColorBlock baseColorBlock;
    BoostSystem boost;
	void Start () {
        player = GameObject.FindGameObjectWithTag("Player");
        lifeHandler = player.GetComponent<LamperLifeHandler>();
        boost = player.GetComponent<BoostSystem>();

        // The maximum comes from the boost system while the value comes from the life handler, so
        // the bar shows life measured against MaxBoostHP.
        mySlider.maxValue = boost.MaxBoostHP;
        mySlider.value = lifeHandler.currentLife;
        warningColorBlock.normalColor = lifeHandler.buttWarningCol;
        baseColorBlock.normalColor = lifeHandler.buttBaseCol;

    }
	
	void Update () {
        mySlider.value = lifeHandler.currentLife; 
	}
}
