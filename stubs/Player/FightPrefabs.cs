// Stand-in for the fight prefab assets (weapons, explosions, the target marker): builds in code the
// objects, components and Inspector values that the fight scripts load from Resources.
using UnityEngine;
using static Player.Build;

namespace Player
{
    public static class FightPrefabs
    {
        public static void Register()
        {
            EngineHost.BuildPrefab("UI/TargetLabel", () => Add<TargetLabel>("TargetLabel").gameObject);
            // BulletController.Launch scales a bullet to (0.05, 0.05, 1): its box is then 1x1x5, as long as
            // its 5-unit step per frame.
            foreach (var name in new[] { "Bullet", "BulletExplosive", "BulletEnemy" })
            {
                EngineHost.BuildPrefab("Weapons/" + name, () => Bullet(name));
            }
            EngineHost.BuildPrefab("Weapons/Rocket", () => Shell<RocketController>("Rocket", new Vector3(1, 1, 2), true).gameObject);
            EngineHost.BuildPrefab("Weapons/Bomb", Bomb);
            EngineHost.BuildPrefab("Weapons/EMP", () => Add<MeshRenderer>(Add<EMController>(Obj("EMP", (Transform)null, false)).gameObject).gameObject);
            EngineHost.BuildPrefab("Weapons/Marker", Marker);
            EngineHost.BuildPrefab("Weapons/AirStrike", () => Add<AirStrikeController>(Obj("AirStrike", (Transform)null, false)).gameObject);
            foreach (var name in new[] { "BigExplosion", "SmallExplosion", "CloudExplosion" })
            {
                EngineHost.BuildPrefab("Explosions/" + name, () => Obj(name, (Transform)null, false));
            }
        }

        // Pooled shells start inactive: the pools hand them out and the launch activates them.
        static T Shell<T>(string name, Vector3 size, bool trigger) where T : Component
        {
            var go = Obj(name, (Transform)null, false);
            var box = Add<BoxCollider>(go);
            box.size = size;
            box.isTrigger = trigger;
            return Add<T>(go);
        }

        static GameObject Bullet(string name)
        {
            var bullet = Shell<BulletController>(name, new Vector3(20, 20, 5), true);
            bullet.tail = Obj("tail", bullet.transform).transform;
            bullet.head = Obj("head", bullet.transform).transform;
            return bullet.gameObject;
        }

        static GameObject Bomb()
        {
            var bomb = Shell<BombController>("Bomb", Vector3.one, false);
            Add<Rigidbody>(bomb.gameObject);
            return bomb.gameObject;
        }

        static GameObject Marker()
        {
            var marker = Shell<MarkerController>("Marker", Vector3.one, true);
            marker.gameObject.layer = FightScenes.MarkerLayer;
            marker.tr = Add<TrailRenderer>(marker.gameObject);
            marker.markerSmoke = Obj("smoke", marker.transform, false);
            marker.body = Obj("body", marker.transform);
            return marker.gameObject;
        }
    }
}
