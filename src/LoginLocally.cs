/*
 * Answers the HandleLogin message that LoginHandler.Login sends by broadcasting an Exit action on
 * the Logic channel.
 */
using UnityEngine;

public class LoginLocally : MonoBehaviour {
    public void HandleLogin() {
        CustomEventStream.Instance.Broadcast(new ActionEvent("Exit"), "Logic");
    }
}
