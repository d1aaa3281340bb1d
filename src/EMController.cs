/*
 * Plays an expanding pulse that disables nearby vehicles and buildings. Launch resets the sphere
 * to scale 1 at the source and at once disables every vehicle and building within 175 units for 15
 * seconds. Update then grows the mesh by 10% per frame and scales its texture along with it. When
 * the scale passes 175, the pulse hides.
 */
using UnityEngine;
using UnityEngine.UI;

public class EMController : MonoBehaviour {
	 private bool isLaunched;

    private Material material;
	private float maxDistance = 175;
	 private float disableTime = 15;

	// Update is called once per frame
	void
	Update () {
        if (Time.timeScale == 0) {
                    return;
                }
		if (this.isLaunched)
		{
			// Growth is geometric: starting from 1, the scale passes 175 after about 55 frames,
			// since 1.1^55 is about 189.
			transform.localScale = transform.localScale * 1.1f;
			material.mainTextureScale = Vector2.one * transform.localScale.x / 4;
			material.mainTextureOffset = Vector2.one * transform.localScale.x / 2;
			if (transform.localScale.x > this.maxDistance)
			{
				this.isLaunched = false;
				this.gameObject.SetActive(false);
			}
		}
	}

	public void Launch (Vector3 from)
	{
        Dordevel.SoundManager.Play("emp");
		this.isLaunched = true;
		transform.position = from;
		this.transform.localScale = new Vector3(1, 1, 1);
        // Renderer.material returns a per-renderer instance, so the texture changes in Update
        // affect only this pulse.
        this.material = GetComponent<MeshRenderer>().material;
        
        this.gameObject.SetActive(true);
		foreach (var item in WorldManager.instance.GetVechicles())
        {
            if (item != null)
            {
                var m = (item.transform.position - this.transform.position).magnitude;
                if (m <= maxDistance)
                {
                    item.Disable(this.disableTime);
                }
            }
        }
        
		foreach (var item in WorldManager.instance.GetBuildings())
        {
            if (item != null)
            {
                var m = (item.transform.position - this.transform.position).magnitude;
                if (m <= this.maxDistance)
                {
                    item.Disable(this.disableTime);
                }
            }
        }
	}   
}
