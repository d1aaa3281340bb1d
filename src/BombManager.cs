/*
 * Loads the bomb prefab into a pool of ten at scene start, and launches one pooled bomb from a
 * given position on each shot.
 */
using UnityEngine;

public class BombManager : MonoBehaviour
{
    GOStack bombs;

    void Start()
    {
        bombs = new GOStack(Resources.Load("Weapons/Bomb") as GameObject, 10, this.gameObject);
    }

    public void Shot(Vector3 from)
    {
        GameObject bomb = bombs.Get();

        if (bomb != null)
        {
            bomb.GetComponent<BombController>().Launch(from);
        }
    }
}
