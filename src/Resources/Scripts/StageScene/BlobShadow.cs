/*
 * Each frame, places this object under the player using a downward raycast of up to 5 units.
 */
using UnityEngine;

public class ScriptBlobShadow : MonoBehaviour {
	private RaycastHit hit;
	
	private Transform player;
	private Transform iTransform;
	
	// Use this for initialization
	void Start () {
		player      = GlobalVar.player;
		iTransform  = gameObject.transform;
	}
	
	// Update is called once per frame
	void Update () {
		if (Physics.Raycast(player.position+Vector3.up*0.1f, Vector3.down, out hit, 5)){
			// Only Terrain hits set the height, 0.01 above the surface; other hits keep the
			// previous y.
			if (hit.transform.tag == "Terrain")
				iTransform.position = hit.point + Vector3.up*0.01f;
			
			iTransform.position = new Vector3(hit.point.x, iTransform.position.y, hit.point.z);
		}
	}
}
