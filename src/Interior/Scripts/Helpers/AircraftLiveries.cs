using System;
using UnityEngine;

// One livery of an aircraft model (a child of its ModelListData): store product, icon and flag, whether bought and selected, and the textures it puts on the model.
[Serializable]
public class AircraftLiveries : MonoBehaviour
{
    public string productID = string.Empty;
    public string IconPath = string.Empty;
    public string FlagPath = string.Empty;
    public bool Buyed;
    public bool Selected;
    public LiveryTexture[] Textures;
}

[Serializable]
public class LiveryTexture
{
    public string @object = string.Empty;
    public string texturePath = string.Empty;
    public int materialIndex;
}
