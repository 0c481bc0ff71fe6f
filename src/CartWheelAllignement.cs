/*
 * Keeps a wheel model on its WheelCollider each frame. It places the model at the ground contact
 * or at full suspension droop, turns it by the collider's steer angle and an accumulated spin, and
 * spawns a slip prefab at the contact point while sideways slip is large.
 */
using UnityEngine;

[System.Serializable]
public class CartWheelAllignement  : MonoBehaviour{

	public WheelCollider CorrespondingCollider;
	private float RotationValue;
	public GameObject SlipPrefab;

		public void Update () {
   	 	
   	 	RaycastHit Hit;
   	 	Vector3 TargetPosition;
		TargetPosition = CorrespondingCollider.transform.TransformPoint(CorrespondingCollider.center);

		// The ray is cast down from the collider centre and reaches as far as the suspension
		// travel plus the radius.
		if (Physics.Raycast(TargetPosition, -CorrespondingCollider.transform.up, out Hit, CorrespondingCollider.suspensionDistance + CorrespondingCollider.radius)) {	
			// On a hit, the centre is raised by one radius so the tyre rests on the hit point.
			transform.position = Hit.point + (CorrespondingCollider.transform.up * CorrespondingCollider.radius);
		}
		else {
			transform.position = TargetPosition - (CorrespondingCollider.transform.up * CorrespondingCollider.suspensionDistance);
		}

		// The -90 about Z turns the model upright, and the steer angle about Y follows the
		// collider.
		transform.rotation =  CorrespondingCollider.transform.rotation * Quaternion.Euler(RotationValue,CorrespondingCollider.steerAngle, -90);
		// Converts rpm to degrees per second, since 360/60 = 6. For example, 60 rpm adds 360
		// degrees each second.
		RotationValue += CorrespondingCollider.rpm * 6 * Time.deltaTime;

		WheelHit wheelhitvar;
		CorrespondingCollider.GetGroundHit(out wheelhitvar);
		
		// This runs every frame the slip stays above 2, so one prefab is spawned per frame.
		if (Mathf.Abs(wheelhitvar.sidewaysSlip) > 2.0f) {
			if (SlipPrefab)
				Instantiate(SlipPrefab, wheelhitvar.point, Quaternion.identity);
		}
}
}
