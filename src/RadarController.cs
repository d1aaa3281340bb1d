/*
 * Draws a top-down radar of friend and enemy targets around the drone, refreshed every 0.1 s by
 * UpdateAll. AddTarget creates an icon from the matching template for each transform. On each
 * tick, the target's offset in the x/z plane becomes an angle relative to the drone's heading and
 * a distance scaled by borderDistance, which together place the icon. Enemies play a sound when
 * they enter the forward half within range.
 */
using System.Collections.Generic;
using UnityEngine;
using Dordevel;

public class RadarController : MonoBehaviour
{
    class Target
    {
        public Transform trans;
        public RectTransform icon;
        public bool inView;

        public Target(Transform parent, Transform tr, GameObject tpl)
        {
            trans = tr;
            var ic = GameObject.Instantiate(tpl);
            // The copy is activated so the template itself can stay inactive. It is parented under
            // the radar so its anchoredPosition is relative to the radar.
            ic.SetActive(true);
            ic.transform.SetParent(parent);
            icon = ic.GetComponent<RectTransform>();
        }
    }

    List<Target> friends = new List<Target>();
    List<Target> enemies = new List<Target>();
    public GameObject enemyPoint;
    public GameObject friendPoint;

    Vector2 dronePos = Vector2.zero;
    Vector2 center;
    float radius;
    float aspect;

    [Tooltip("Дистанция, дальше которой цели будут на границе радара")]
    public float borderDistance = 200f;

    void Start()
    {
        center = GetComponent<RectTransform>().anchoredPosition;
        // Radius is 90% of half the width, leaving a margin inside the edge. Aspect later squashes
        // the vertical offset: a 200x100 rect gives aspect 2 and halves every y.
        radius = GetComponent<RectTransform>().rect.width / 2 * .9f;
        aspect = GetComponent<RectTransform>().rect.width / GetComponent<RectTransform>().rect.height;
        CancelInvoke();
        InvokeRepeating("UpdateAll", 0, .1f);
    }

    void UpdateAll()
    {
        if (WorldManager.instance.GetDrone() != null)
        {
            var droneWorldPos = WorldManager.instance.GetDrone().GetPosition();
            dronePos = new Vector2(droneWorldPos.x, droneWorldPos.z);
            Vector2 dronefwd = new Vector2(WorldManager.instance.GetDrone().GetForward().x,
                                           WorldManager.instance.GetDrone().GetForward().z);
            foreach (var item in friends)
            {
                if (item.trans != null)
                {
                    Vector2 rpos = new Vector2(item.trans.position.x, item.trans.position.z) - dronePos;
                    // The target's angle minus the drone heading's angle, so a target dead ahead
                    // gives 0. Distance is clamped: with borderDistance 200, a target 100 away
                    // sits at half the radius and one 400 away sits on the border.
                    float rotAngle = (Mathf.Atan2(rpos.y, rpos.x) - Mathf.Atan2(dronefwd.y, dronefwd.x)) * Mathf.Rad2Deg;
                    Vector2 pos = Vector2Extension.Rotate(Vector2.up, rotAngle)
                        * radius * Mathf.Min(1, rpos.magnitude / borderDistance);
                    item.icon.anchoredPosition = new Vector2(pos.x, pos.y / aspect);
                }
                else
                {
                    // A destroyed target only has its icon hidden; its entry stays in the list and
                    // is checked on every tick.
                    item.icon.gameObject.SetActive(false);
                }
            }

            foreach (var item in enemies)
            {
                if (item.trans != null)
                {
                    Vector2 rpos = new Vector2(item.trans.position.x, item.trans.position.z) - dronePos;
                    float rotAngle = (Mathf.Atan2(rpos.y, rpos.x) - Mathf.Atan2(dronefwd.y, dronefwd.x)) * Mathf.Rad2Deg;
                    float distance = rpos.magnitude / borderDistance;
                    Vector2 pos = Vector2Extension.Rotate(Vector2.up, rotAngle)
                        * radius * Mathf.Min(1, distance);
                    item.icon.anchoredPosition = new Vector2(pos.x, pos.y / aspect);
                    // The sound plays once when an enemy enters the upper half within range.
                    // Leaving resets inView, so entering again plays it again.
                    if (pos.y > 0 && distance < 1)
                    {
                        if (!item.inView)
                        {
                            SoundManager.Play("target_radar", false, true);
                            item.inView = true;
                        }
                    }
                    else item.inView = false;
                }
                else
                {
                    item.icon.gameObject.SetActive(false);
                }

            }
        }
    }


    public void AddTarget(Transform t, bool isEnemy = false)
    {
        if (isEnemy)
            enemies.Add(new Target(transform, t, enemyPoint));
        else
            friends.Add(new Target(transform, t, friendPoint));
    }
}
