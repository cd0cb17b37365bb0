/*
 * Keeps one persistent instance that, on Awake, loads every row of G2ULamperText into a static
 * dictionary keyed by row name, using the column named by languageCode. Readers go through
 * Instance and the indexer, which returns null for unknown ids. Instance stays null until Awake
 * has run.
 */
using UnityEngine;
using System.Collections.Generic; //(need to use Collections.Generic;
using Google2u; //(need to use Google2u;

namespace Norlanor.Game
{
    public class ContextMenuTextDictionary : MonoBehaviour
    {
        public string languageCode;
        static ContextMenuTextDictionary instance;
        static Dictionary<string, string> textDictionary;

        #region Properties
        public static ContextMenuTextDictionary Instance
        {
            get { return instance; }
        }

        // returns null if key isn't found
        public string this[string id]
        {
            get {
                if (textDictionary.ContainsKey(id))
                {
                    return textDictionary[id];
                }
                else
                {
                    return null;
                }
            }
        }
        #endregion
        
        #region Unity system Functions
        void Awake()
        {
            //code for singleton pattern
            if (instance != null && instance != this)
            { Destroy(gameObject); return; }
            if (instance == null)
            { instance = this; }
            DontDestroyOnLoad(instance);

            // get the data here
            textDictionary = new Dictionary<string, string>();
            G2ULamperText db = G2ULamperText.Instance;
            string[] RowNames = db.rowNames;

            foreach (string s in RowNames)
            {
                // Assigning by key makes a repeated row name overwrite the earlier entry instead
                // of throwing.
                textDictionary[s] = db.GetRow(s).GetStringData(languageCode);
            }
        }
        void Start()
        { return; }
        #endregion
    }
}
