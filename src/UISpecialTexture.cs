using UnityEngine;

/// <summary>
/// A texture widget for head pictures.
/// </summary>
public class UISpecialTexture : UITexture
{
}

/// <summary>
/// A sprite widget for the map's special nodes.
/// </summary>
public class UISpecialSprite : MonoBehaviour
{
    public string spriteName { get; set; }
}
