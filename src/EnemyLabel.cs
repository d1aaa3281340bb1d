/*
 * Keeps a screen-space UI label over a target object, showing its health fill and, for vehicles,
 * whether the target is disabled. The first unpaused frame with a target caches the label's
 * RectTransform and the target's controllers, and lifts the anchor to the top of the target's box
 * collider. Later frames project that point to the screen, enlarge the label as the drone gets
 * closer, and refresh the health fill and pointer color. The label hides when the mission is
 * complete and destroys itself once the target is gone.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyLabel : MonoBehaviour {
    [SerializeField]
    public Transform target;
    private RectTransform label;
    public Image health;
    public Image pointer;

    private VechicleController targetVechicle;
    private BuildingController targetBuilding;

    private Vector3 offset = Vector3.zero;

    private bool isInited;

    private Vector2 screenPosition = Vector2.zero;

    public Vector2 GetScreenPosition()
    {
        return this.screenPosition;
    }
	// Update is called once per frame
	void Update () {
	    if (Time.timeScale == 0) {
                    return;
                }
	    if (WorldManager.instance.isMissionComplete)
	    {
	        this.gameObject.SetActive(false);
	        return;
	    }
	    // Initialisation waits until a target is assigned; until then nothing moves and
	    // GetScreenPosition returns zero.
	    if (!this.isInited)
	    {
            if (this.target != null)
            {
                this.isInited = true;
                this.label = GetComponent<RectTransform>();
                this.targetVechicle = this.target.GetComponent<VechicleController>();
                this.targetBuilding = this.target.GetComponent<BuildingController>();
                
                if (this.health != null)
                {
                    if (this.targetVechicle != null || this.targetBuilding != null)
                    {
                        this.health.gameObject.SetActive(true);

                    }
                    else
                    {
                        this.health.gameObject.SetActive(false);
                    }
                }
                    
                if (this.target.GetComponent<BoxCollider>() != null) {
                    // The collider's bounds height is added to the target's position, so the label
                    // sits one collider height above the pivot.
                    this.offset = new Vector3(0, this.target.GetComponent<BoxCollider> ().bounds.size.y, 0);
                }
            }
        }
	    else
	    {
	        if (this.label != null && this.target != null)
	        {
	            this.screenPosition = WorldManager.instance.fightUI.GetScreenPosition(this.target.position + this.offset);
	            this.label.anchoredPosition = this.screenPosition;

                if (WorldManager.instance.GetDrone () != null)
                {
                    var d = (WorldManager.instance.GetDrone().GetPosition() - target.position).magnitude;
                    if (d > 250)
                        d = 250;
                    // The scale runs from 6 at distance 0 down to 1 at 250 or beyond; for example,
                    // d = 125 gives (1 - 0.5) * 5 + 1 = 3.5.
                    this.label.transform.localScale = Vector3.one * ((1 - d / 250) * 5 + 1);
                } else
                {
                    this.label.transform.localScale = Vector3.one;
                }
                
                
	            if (this.health != null)
	            {
	                if (this.targetVechicle != null)
	                {
	                    // The fill is current health divided by starting health, so a fresh target
	                    // shows full.
	                    this.health.fillAmount = this.targetVechicle.health / this.targetVechicle.startHealth;
	                }
	                else if (this.targetBuilding != null)
	                {
	                    this.health.fillAmount = this.targetBuilding.health / this.targetBuilding.startHealth;
	                }
	            }

	            if (this.targetVechicle != null)
	            {
	                if (this.targetVechicle.isDisabled)
	                {
	                    this.pointer.color = Constants.DISABLED_COLOR;
	                }
	                else
	                {
	                    this.pointer.color = Color.white;
	                }
	            }
	        }
	        else
	        {
	            // A destroyed target compares equal to null here, so the label removes itself
	            // along with its target.
	            Destroy(this.gameObject);
	        }
	    }
	}
}
