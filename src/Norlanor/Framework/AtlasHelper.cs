/*
 * Builds a lookup from sprite name to the sprite's rectangle, pivot and normalized UV bounds
 * inside an atlas texture by parsing a semicolon-separated sheet file. LoadData reads the sprite
 * names from the atlas's Resources folder. It keeps only sheet lines whose name matches one of
 * those sprites and which carry all seven fields. Each kept line is written into AtlasDictionary,
 * replacing any earlier entry of the same name.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Norlanor.Framework
{
    [System.Serializable]
    public class AtlasHelper : MonoBehaviour
    {
        [System.Serializable]
        public struct AtlasCoordinates
        {
            public float XPos;
            public float YPos;
            public float width;
            public float height;

            public float XPivot;
            public float YPivot;

            public float minX;
            public float maxX;

            public float minY;
            public float maxY;

            /// <summary>
            /// Maps a 0..1 position across the sprite to atlas U; minX 0.25, maxX 0.375 and target
            /// 0.5 give 0.3125.
            /// </summary>
            public float getUFromTarget(float target)
            {
                float range = (maxX - minX);
                return minX + target * range;
            }

            public float getVFromTarget(float target)
            {
                float range = (maxY - minY);
                return minY + target * range;
            }
        }

        [System.Serializable]
        public class SerializableDictionary_string_AtlasCoords : SerializableDictionary<string, AtlasCoordinates> { }

        public UnityEngine.Object
            AtlasTPSheet;       // this is set to the field in the editor by the editor script so that you can set the atlasTPSheet file

        public Texture2D Atlas;

        private string filePath;
        private Sprite[] spriteList;
        private HashSet<string> setOfSpriteNames;


        // read this dictionary as - give spriteName ->get AtlasCoordinates
        public SerializableDictionary_string_AtlasCoords AtlasDictionary;

        /// <summary>
        /// A usable sheet line has seven fields: the name, four integer rectangle values and two
        /// pivot floats.
        /// </summary>
        private int ArrayLength = 7;

        public void LoadDictionary()
        {
        }

        //will take a tpSheetFile as input and generate a dictionary
        public bool LoadData(string fileName)
        {
            // Only the assignment of AtlasTPSheet is checked here; the lines themselves are read
            // from fileName.
            if (AtlasTPSheet == null)
            {
                Debug.LogError("No tp sheet assigned to field");
                return false;
            }
            AtlasCoordinates target = new AtlasCoordinates();

            string line;
            try
            {
                filePath = fileName;
                // Sprite names come from Resources.LoadAll on a path equal to the atlas texture's
                // name, so lines for sprites not found there are skipped.
                spriteList = Resources.LoadAll<Sprite>(Atlas.name);
                setOfSpriteNames = new HashSet<string>(System.Array.ConvertAll(spriteList, s => s.name));
                StreamReader theReader = new StreamReader(filePath, System.Text.Encoding.Default);

                using (theReader)
                {
                    do
                    {
                        line = theReader.ReadLine();
                        if (line != null)
                        {
                            string[] entries = line.Split(';');
                            if (setOfSpriteNames.Contains(entries[0])) // some entries don't have pivot data in them and in that case need to be skipped
                                if 
                                    (entries.Length == ArrayLength)
                                {
                                    target.XPos = int.Parse(entries[1]);
                                    target.YPos = int.Parse(entries[2]);
                                    target.width = int.Parse(entries[3]);
                                    target.height = int.Parse(entries[4]);
                                    target.XPivot = float.Parse(entries[5]);
                                    target.YPivot = float.Parse(entries[6]);

                                    // XPos is a float, so this divides in floating point, and the
                                    // +1 reaches past the last pixel: XPos 64 and width 31 on a
                                    // 256-wide atlas give minX 0.25 and maxX 0.375.
                                    target.minX = (target.XPos) / Atlas.width;
                                    target.maxX = (target.XPos + target.width + 1) / Atlas.width;

                                    target.minY = (target.YPos) / Atlas.height;
                                    target.maxY = (target.YPos + target.height + 1) / Atlas.height;

                                    // target is a struct, so each assignment stores a copy, and
                                    // reusing target for the next line leaves stored entries
                                    // unchanged.
                                    AtlasDictionary[entries[0]] = target;
                                }
                        }
                    } while (line != null);
                    theReader.Close();
                    return true;
                }
            }
            catch (IOException e)
            {
                // Only an IOException is turned into false; a malformed number makes int.Parse or
                // float.Parse throw out of this method.
                Debug.LogError(e);
                return false;
            }
        }
    }
}
