using UnityEngine;

public class BondOpenUrl : MonoBehaviour {

	public string andoidURL;
	// Use this for initialization
	void Awake () {
	
	}
	
	/// <summary>
	/// NGUI sends OnClick to the clicked object. The URL comes from the inspector.
	/// </summary>
	void OnClick(){
		
		
		Application.OpenURL(andoidURL);
		
	}
}
