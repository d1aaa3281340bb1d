/*
 * Plays pooled explosion effects with a matching sound. Explode picks a pool by type, then places,
 * scales and activates the object. Pools of two big, ten small and five cloud effects are filled
 * at scene start.
 */
using UnityEngine;
using Dordevel;

public class ExplosionManager : MonoBehaviour
{
    public enum Explosion
    {
        Small,
        Big,
        Cloud,
        Shot
    }

    GOStack bigExplosion;
    GOStack smallExplosion;
    GOStack cloudExplosion;

    void Start()
    {
        bigExplosion = new GOStack(Resources.Load("Explosions/BigExplosion") as GameObject, 2, this.gameObject);
        smallExplosion = new GOStack(Resources.Load("Explosions/SmallExplosion") as GameObject, 10, this.gameObject);
        cloudExplosion = new GOStack(Resources.Load("Explosions/CloudExplosion") as GameObject, 5, this.gameObject);
    }

    public void Explode(Explosion explosion, Vector3 pos, Vector3 scale)
    {
        GameObject obj = null;
        switch (explosion)
        {
            case Explosion.Big:
                obj = bigExplosion.Get();
                SoundManager.Play("explosion_building", false, true);
                break;
            case Explosion.Small:
                obj = smallExplosion.Get();
                SoundManager.Play("explosion2", false, true);
                break;
            case Explosion.Cloud:
                obj = cloudExplosion.Get();
                SoundManager.Play("explosion1", false, true);
                break;
            // Shot has no pool of its own, so it reuses the cloud effect and its sound.
            case Explosion.Shot:
                obj = cloudExplosion.Get();
                SoundManager.Play("explosion1", false, true);
                break;
            default: break;
        }

        // The sound has already played even when the pool returns nothing; only the visual is
        // skipped.
        if (obj != null)
        {
            obj.transform.position = pos;
            obj.transform.localScale = scale;
            obj.SetActive(true);
        }
    }
}
