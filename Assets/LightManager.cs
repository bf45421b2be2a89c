using UnityEngine;

public class LightManager : MonoBehaviour {

    public static LightManager instance;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
