/*
 * Passes each layer 11 object that enters the box trigger to the callback, if one is set;
 * VechicleController puts itself on layer 11.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(BoxCollider))]
public class MissionAreaCollider : MonoBehaviour {

	public Action<GameObject> callbackOnEnter;

    private void OnTriggerEnter(Collider other)
    {
		if (other.gameObject.layer == 11)
		{//enemy
			if (this.callbackOnEnter != null) {
				this.callbackOnEnter.Invoke (other.gameObject);
			}
		}
	}
}
