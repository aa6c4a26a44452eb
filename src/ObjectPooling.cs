using UnityEngine;

public class ObjectPooling : MonoBehaviour
{
    public static ObjectPooling instance;
    [SerializeField]
    private GameObject[] clouds = default;
    private int nextCloud;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Hands out the scene's clouds in turn, starting again after the last.
    /// </summary>
    public GameObject GetClouds()
    {
        GameObject _cloud = clouds[nextCloud];
        nextCloud = (nextCloud + 1) % clouds.Length;
        return _cloud;
    }
}
