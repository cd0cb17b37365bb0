/*
 * Reports whether this object's name matches the character stored in PersistantData. When a
 * SelectedCharacter notification arrives on the Logic channel, it stores the new character and
 * asks for a neutral cursor color.
 */
using System.Collections.Generic;
using Norlanor.Framework;
using UnityEngine;

public class IsSelected: Norlanor.Framework.Base
{
    public const string PerDataKeyIsSelected = "Character";
    private PersistantData persistData;

    protected override IEnumerable<Norlanor.Framework.Base.Channel> Channels
    {
        get
        {
            return new Base.Channel[] { new Base.Channel("Logic", ListenForSelectedCharacterUpdate) };
        }
    }

    public PersistantData PersistantData {
        get {
            if( persistData == null){
                persistData = global::PersistantData.Instance;
            }
            return persistData;
        }
    }

    public bool Selected
    {
        get
        {
            // Writes a default character on the first read, so the key exists afterwards even if
            // nothing was ever selected.
            if (!PersistantData.ContainsKey(PerDataKeyIsSelected))
            {
                PersistantData[PerDataKeyIsSelected] = "LamperOriginal";
            }
            if(PersistantData != null && PersistantData[PerDataKeyIsSelected]!=null) {
                return this.PersistantData[PerDataKeyIsSelected].Equals(base.name);
            }
            return false;
        }
    }
    
    protected override void OnStart()
    {
    }
    
    protected override void OnAwake()
    {
    }
    
    private void ListenForSelectedCharacterUpdate(CustomEvent ce)
    {
        // Both keys must be present before the Notification value is compared.
        if (ce.Contains(new string[]
        {
            "Notification",
            "Character"
        }) && ce["Notification"].Equals("SelectedCharacter"))
        {
            string characterName = (string) ce["Character"];
            // This is the same key that Selected reads, so every IsSelected instance sees the
            // change on its next read.
            this.PersistantData["Character"] = characterName;
            this.PersistantData["CharacterName"] = characterName;
            ActionEvent e = new ActionEvent("ColorChangeRequest");
			e["Color"] = CursorColorChanger.StaticNeutralColor;
			CustomEventStream.Instance.Broadcast(e,"Logic");
        }
    }
}
