/*
 * Closes the purchase-failed popup by destroying its GameObject at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchaseFailed : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		
	}

	public void clickCancel(){
		DestroyImmediate(gameObject);
	}
}
