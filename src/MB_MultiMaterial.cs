using System;
using System.Collections.Generic;
using UnityEngine;

// Class for the multiple materials feature

#region Header
[Serializable]
public class MB_MultiMaterial
{
    /// <summary>
    /// The single result material standing in for the source materials listed below.
    /// </summary>
    public Material combinedMaterial;
    // Can be more then one material per sub mesh.
    public List<Material> sourceMaterials = new List<Material>();
}
#endregion
