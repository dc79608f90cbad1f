using UnityEngine;
using System.Collections.Generic;

public class ScriptCasting : MonoBehaviour {
	
	public bool[] 		showTargetPointCast;
	
	public Transform[]  targetPointCastHit;
	public LayerMask[] 	castMask;
	public float[]    	radiusCastTargetHit;
	
	public Color[]		colorGizmos;
	
	private Transform  	iTransform;
	private Rigidbody  	iRigidbody;
	private Transform 	varEnemyInSightTargetLock;
	
	// Use this for initialization
	void Start () {
		iTransform 		= transform;
		iRigidbody 		= rigidbody;
	}
	
	
	/// <summary>
	/// By input casting index, return multiple target.
	/// </summary>
	/// <returns>
	/// The attack.
	/// </returns>
	/// <param name='castIndex'>
	/// Cast index.
	/// </param>
	public Transform[] CastAttack(int castIndex){
		LinkedList<Transform> listTarget = new LinkedList<Transform>(); //warning, linklist have different method
		
		// castIndex indexes castMask, targetPointCastHit and radiusCastTargetHit alike, so these
		// arrays must line up.
		int layerMask 		= (castMask[castIndex]);
		
		Collider[] hitColliders = Physics.OverlapSphere(targetPointCastHit[castIndex].position, radiusCastTargetHit[castIndex], layerMask);
		
		for (int i=0   ; i<hitColliders.Length ;  i++){
			// AddFirst puts the colliders in reverse OverlapSphere order.
			listTarget.AddFirst(hitColliders[i].transform);
		}
		
		// Returns null rather than an empty array when nothing is hit.
		if (listTarget.Count>0){
			Transform[] array = new Transform[listTarget.Count];
			listTarget.CopyTo(array, 0);
			return array;
		}else{
	    	return null;
		}
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	
	void OnDrawGizmos(){
		if (showTargetPointCast!=null){
			for (int i=0 ; i<showTargetPointCast.Length ;  i++){
				// colorGizmos and radiusCastTargetHit must be at least as long as
				// showTargetPointCast.
				if (showTargetPointCast[i] && targetPointCastHit[i]!=null){
					// Forces full alpha so a transparent inspector colour still draws.
					colorGizmos[i].a = 1;
					Gizmos.color	 = colorGizmos[i];
					Gizmos.DrawWireSphere(targetPointCastHit[i].position, radiusCastTargetHit[i]);
				}
			}
		}
	}
	
}
