/*
 * Shows only the direct child whose name matches the chosen character. After a scene load it uses
 * the "CharacterName" entry of PersistantData, and while running it reacts to "SelectedCharacter"
 * notifications. In both cases each first-level child is activated if its name equals the
 * character name and deactivated otherwise.
 */
using UnityEngine;

public class SelectedCharacterStand : LogicListener
{
    GameObject character;

	void OnLevelWasLoaded()
	{
		if(PersistantData.ContainsKey("CharacterName"))
		{
			string characterName = PersistantData.Get<string>("CharacterName");
			ChildcareHelper.ModifyFirstLevelOfChildren(gameObject, delegate(Transform trans)
             {
                 trans.gameObject.SetActive(trans.name == characterName);
             });
		}

	}
	public override void LogicEventHandler(CustomEvent info)
	{
		string MessageType = (string)info["Type"];
		switch(MessageType)
		{
            case "Notification":
                string NotifyType = (string)info["Notification"];
                switch (NotifyType)
                {
                    case "SelectedCharacter":
                        // Without a "Character" entry the notification is ignored and the visible
                        // child stays as it was.
                        if (info.ContainsKey("Character"))
                        {
                            string characterName = (string)info["Character"];
                            ChildcareHelper.ModifyFirstLevelOfChildren(gameObject, delegate(Transform trans)
            {
                trans.gameObject.SetActive(trans.name == characterName);
            });
                        }
                        break;
                }
                break;
		}
	}
}
