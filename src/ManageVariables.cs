using UnityEngine;

/// <summary>
/// The game's settings asset: the planes' sound and each plane's values.
/// </summary>
public class ManageVariables : ScriptableObject
{
    public AudioClip planeSound;
    public PlaneSettings[] planes;
}

[System.Serializable]
public class PlaneSettings
{
    public Sprite planeSprite;
    public int health;
    public int mines;
    public int missiles;
    public int rotationAngle;
}
