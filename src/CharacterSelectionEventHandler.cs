using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// At the select character scene, adjust the button placement, as needed
/// </summary>
public class CharacterSelectionEventHandler : MonoBehaviour {
	
	#region Public Variable(s)

	public Object[] GameplayLamperPrefabs;

	#endregion

	#region Private Variables

	/// <summary>
	/// Maps the name of the character to the display image control
	/// </summary>
	private Dictionary<string, Object> lamperDict;

	#endregion

	#region Functions

	/// <summary>
	/// Stores the chosen name under "CharacterName" in persistent data for use after the scene
	/// changes.
	/// </summary>
	public void SelectCharacter(string characterName)
	{
	    PersistantData.Instance["CharacterName"] = characterName;
	}

    
	#endregion

}
