using UnityEngine;

/// <summary>
/// The marker on a target in the world: it sits on top of the target's collider and turns to face
/// the fight camera.
/// </summary>
public class TargetLabel : MonoBehaviour
{
    public void Init()
    {
        BoxCollider box = transform.parent != null ? transform.parent.GetComponent<BoxCollider>() : null;
        if (box != null)
            transform.localPosition = new Vector3(0, box.center.y + box.size.y / 2, 0);
        gameObject.SetActive(true);
    }

    void LateUpdate()
    {
        if (WorldManager.instance != null && WorldManager.instance.droneCamera != null)
            transform.rotation = WorldManager.instance.droneCamera.transform.rotation;
    }
}
