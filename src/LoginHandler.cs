using System.Collections.Generic;
using UnityEngine;

public class LoginHandler : MonoBehaviour {
    /// <summary>
    /// Shared across all handlers so that one login disables every handler. Entries are never
    /// removed, so destroyed handlers stay in the list and are skipped.
    /// </summary>
    private static List<LoginHandler> loginHandler;

    public void Start() {
        if (loginHandler == null) {
            loginHandler = new List<LoginHandler>();
        }
        loginHandler.Add(this);
    }

    public void Login() {
        // Disabled handlers ignore Login, which stops a second login after the first.
        if (this.enabled) {
            this.SendMessage("HandleLogin");
            DisableScript();
        }
    }

    private void DisableScript() {
        for (int i = 0, cap = loginHandler.Count; i < cap; i++) {
            if (loginHandler[i] != null)
                loginHandler[i].enabled = false;
        }
    }
}
