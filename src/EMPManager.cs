using UnityEngine;

public class EMPManager : MonoBehaviour
{
    GOStack bombs;

    void Start()
    {
        // Only three charges fit in the pool, so further shots do nothing until one is free.
        bombs = new GOStack(Resources.Load("Weapons/EMP") as GameObject, 3, this.gameObject);
    }

    public void Shot(Vector3 from)
    {
        GameObject obj = bombs.Get();

        if (obj != null)
        {
            obj.GetComponent<EMController>().Launch(from);
        }
    }
}
