/*
 * Shows one of two pooled explosions at a position. The enum's value indexes the explosions array,
 * so plane takes its first entry and enemy its second.
 */
using UnityEngine;

public enum ObjectDestroyed
{
    plane,
    enemy
}

public class Spawner : MonoBehaviour
{
    public static Spawner instance;
    public int currentPoints;
    [SerializeField]
    private GameObject[] explosions = default;

    private void Awake()
    {
        instance = this;
    }

    public void Explode(ObjectDestroyed _destroyed, Vector3 _position)
    {
        GameObject _explosion = explosions[(int)_destroyed];
        _explosion.transform.position = _position;
        _explosion.SetActive(true);
    }
}
