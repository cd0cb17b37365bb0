using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spawns coinsNeededToBoost coin icons around centerPos and colours them to show how many boost
/// coins are held.
/// </summary>
public class ManualBoost : MonoBehaviour {
	
	//this script is actually MANUALLY boost
	
	public GameObject centerPos;
	
	public int coinsNeededToBoost = 3;
	public int boostCoinsCollected;
	
	public GameObject boostCoinPrefab;
	private List<SpriteRenderer> boostSpriteRenderers;
	public List<SpriteRenderer> BoostSpriteRenderers
	{ 
		get { return this.boostSpriteRenderers; } 
	}
	
	public float BoostDuration = 3f;
	
	public bool canBoost; //true if player has enough boost coins
	public bool isInventoryMode;
	public Color inactiveSprColour;
	
	private BoostSystem lamperBoostSystem;
	
	// Use this for initialization
	void Start () {
		boostSpriteRenderers = new List<SpriteRenderer>();
		
		lamperBoostSystem = Baselamper.Instance.GetComponent<BoostSystem>();
		
		Transform centerTransform = centerPos.transform;
		
		float centerSize = centerTransform.GetComponent<SpriteRenderer>().GetComponent<Renderer>().bounds.size.x;
		// Icons are a third of the centre sprite's width, with one centre width plus one coin
		// width between the starts of neighbouring icons.
		float coinSize = centerSize / 3;
		
		for(int i = 0; i < coinsNeededToBoost; i++){
			Vector3 Pos = centerTransform.position;
			
			// The row is centred on centerPos. Example: with 3 coins, centerSize 3 and coinSize 1,
			// the offsets are -4, 0 and +4.
			Pos.x = Pos.x + (centerSize / 2f) + (coinSize / 2f) - ((coinsNeededToBoost * (centerSize + coinSize)) / 2f)
							+ (centerSize + coinSize) * i; //finds pos of boost coins
		
			GameObject newBoostCoin = Instantiate(boostCoinPrefab, Pos, Quaternion.identity);
			
			newBoostCoin.transform.localScale = centerTransform.localScale;
		
			newBoostCoin.transform.parent = Baselamper.Instance.transform; //in case player dies and this becomes inactive
			
			boostSpriteRenderers.Add(newBoostCoin.GetComponent<SpriteRenderer>());
			newBoostCoin.SetActive(true);
		}
		
		//set num of boost coins, positions may have changed
		SetBoostCoins(boostCoinsCollected);
		
		// centerPos is only a layout reference, so it is destroyed after the positions are taken.
		Destroy(centerPos);
		
	}
	
	public void IncrementBoostCoins(){
		if(boostCoinsCollected < coinsNeededToBoost){
			SetBoostCoins(boostCoinsCollected + 1);
		}
	}
	
	public void UseBoostCoin(){
		// There is no lower bound here; a count below zero leaves every icon inactive.
		SetBoostCoins(boostCoinsCollected - 1);
	}
	
	/// <summary>
	/// The value is not clamped, and the list must already be filled by Start before this is
	/// called.
	/// </summary>
	public void SetBoostCoins(int count){
		boostCoinsCollected = count;
		
		Color tempColor;
		
		for(int i = 0; i < coinsNeededToBoost; i++){//set boost coins to active/inactive
			if(boostCoinsCollected > i){
				tempColor = Color.white;
			}
			else{
				tempColor = inactiveSprColour;
			}
			
			boostSpriteRenderers[i].color = tempColor;
		}
		
		// In normal mode, boosting needs a full set of coins.
		if(boostCoinsCollected == coinsNeededToBoost){
			canBoost = true;
		}
		else{
			canBoost = false;
		}
		
		if(isInventoryMode){//will show up as active if at least 1 boost coin
			if(boostCoinsCollected > 0){
				canBoost = true;
			}
		}
	}
	
	private void ActivateBoost(){
		
		// Inventory mode spends one coin per boost; normal mode empties the meter.
		lamperBoostSystem.ActivateFireball(0f); //activate boost
		
		if(!isInventoryMode){//reset boost coins, power-up collected after boost
			SetBoostCoins(0);
		}
		else{
			SetBoostCoins(boostCoinsCollected - 1);
		}
	}
}
