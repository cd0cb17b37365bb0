/*
 * Unloads unused assets on every Update and forces a garbage collection every 30th Update, counted
 * in a static shared by all instances.
 */
using UnityEngine;

public class GarbageMan : MonoBehaviour
{
    static int frame = 0;
    void Update()
    {
        frame++;
        if (frame % 30 == 0)
        {
            System.GC.Collect();
            frame = 0;
        }
        Resources.UnloadUnusedAssets();
    }
}
