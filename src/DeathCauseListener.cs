/*
 * On a Death notification, fills two TextMeshes with a death message: this object's TextMesh holds
 * the first line and secondLineObject's holds the second. The cause arrives either as a Transform
 * (when isTransform is true) or as a string key, and both are looked up in DeathCauseDictionary.
 * With no cause, both lines are left empty.
 */
using UnityEngine;

public class DeathCauseListener : LogicListener {

    private TextMesh firstLine;
    public GameObject secondLineObject;
    private TextMesh secondLine;

    /// <summary>
    /// Messages of 28 characters or fewer go on the first line. Longer ones without a newline are
    /// word-wrapped, and any message with a newline is split there. Only the first two
    /// newline-separated parts are shown; further parts are dropped.
    /// </summary>
    void UpdateUIText(Transform whatKilledLamper = null) {
        firstLine = GetComponent<TextMesh>();
        secondLine = secondLineObject.GetComponent<TextMesh>();

        if(firstLine == null || secondLine == null) {
            Debug.LogWarning("Couldn't find one of the text components on DeathMessage!");
            return;
        }

        firstLine.text = string.Empty;
		secondLine.text = string.Empty;

        if(whatKilledLamper != null) {
            string deathMessage = DeathCauseDictionary.Instance.GetDeathMessage(whatKilledLamper);
			
			if(deathMessage.Length <= 28) {
				if(deathMessage.Contains("\n")) {
					char[] delimeter = { '\n' };
					
					string[] result = deathMessage.Split(delimeter);
					
					deathMessage = result[0];
					secondLine.text = result[1];
				}
				
				firstLine.text = deathMessage;
			}
			else {
				if(deathMessage.Contains("\n")) {
					char[] delimeter = { '\n' };
					
					string[] result = deathMessage.Split(delimeter);
					
					deathMessage = result[0];
					secondLine.text = result[1];
					firstLine.text = deathMessage;
					return;
				}

				char[] delimeters = { ' ' };
				
				string[] wordResult = deathMessage.Split(delimeters);
				
				int wordCount = wordResult.Length;
				
				int count = 0;
				// Words fill the first line while it stays within 23 characters, and everything
				// from the first word that does not fit goes to the second line. Both lines start
				// with a space. Example: "Crushed by a falling rock near the bridge" gives "
				// Crushed by a falling" (21) and " rock near the bridge", since adding " rock"
				// would reach 26.
				for(int i = 0; i < wordCount; i++) {
					if((firstLine.text + " " + wordResult[i]).Length > 23) break;
					firstLine.text = firstLine.text + " " +wordResult[i];
					count++;
				}
				
				for(int i = count; i < wordCount; i++) {
					secondLine.text = secondLine.text +  " " + wordResult[i];
				}
			}
        }
    }

    /// <summary>
    /// Uses the same layout as the Transform overload, but the key is always looked up, even when
    /// it is null.
    /// </summary>
    void UpdateUIText(string whatKilledLamper) {
		
		
		firstLine = GetComponent<TextMesh>();
        secondLine = secondLineObject.GetComponent<TextMesh>();

        if(firstLine == null || secondLine == null) {
            Debug.LogWarning("Couldn't find one of the text components on DeathMessage!");
            return;
        }

        firstLine.text = string.Empty;
		secondLine.text = string.Empty;

        string deathMessage = DeathCauseDictionary.Instance.GetDeathMessage(whatKilledLamper);
        
		
		if(deathMessage.Length <= 28) {
			
			firstLine.text = deathMessage;
			if(deathMessage.Contains("\n")) {
				char[] delimeter = { '\n' };
				
				string[] result = deathMessage.Split(delimeter);
				
				deathMessage = result[0];
				secondLine.text = result[1];
			}
			
			firstLine.text = deathMessage;
		}
		else {
			if(deathMessage.Contains("\n")) {
				char[] delimeter = { '\n' };
				
				string[] result = deathMessage.Split(delimeter);
				
				deathMessage = result[0];
				secondLine.text = result[1];
				firstLine.text = deathMessage;
				return;
			}

			char[] delimeters = { ' ' };
			
			string[] wordResult = deathMessage.Split(delimeters);
			
			int wordCount = wordResult.Length;
			
			int count = 0;
			for(int i = 0; i < wordCount; i++) {
				if((firstLine.text + " " + wordResult[i]).Length > 23) break;
				firstLine.text = firstLine.text + " " +wordResult[i];
				count++;
			}
			
			for(int i = count; i < wordCount; i++) {
				secondLine.text = secondLine.text +  " " + wordResult[i];
			}
		}
    }

    public override void LogicEventHandler(CustomEvent logicEvent) {
        if(logicEvent.ContainsKey("Notification") && (string)logicEvent["Notification"] == "Death") {
            if(logicEvent.ContainsKey("CauseOfDeath")) {
                // The casts assume that CauseOfDeath matches the isTransform flag; if isTransform
                // is missing or false, the cause is read as a string.
                if(logicEvent.ContainsKey("isTransform") && (bool)logicEvent["isTransform"]) {
                    UpdateUIText((Transform)logicEvent["CauseOfDeath"]);
                }
                else {
                    UpdateUIText((string)logicEvent["CauseOfDeath"]);
                }
                
            }
            else {
                UpdateUIText();
            }
        }
    }
}
