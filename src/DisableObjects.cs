using UnityEngine;

/// <summary>
/// Hides every renderer under theObject while something is inside this trigger and shows them again
/// on exit; the renderer list is taken once in Start.
/// </summary>
public class DisableObjects : MonoBehaviour {
	public GameObject theObject;
	private Renderer[] renders;

	// Use this for initialization
	void Start () {
	// Get all the renderer components from all the children
		Component[] componentList;
	
		componentList = theObject.transform.GetComponentsInChildren(typeof(Renderer));
		renders = new Renderer[componentList.Length];
		for(int i = 0; i < componentList.Length; i++){
			renders[i] = componentList[i] as Renderer;
		}

	}
	
	void OnTriggerEnter() {
		foreach (Renderer renderer in renders) {
			renderer.enabled = false;
		}
	}

	
	void OnTriggerExit () {
		foreach (Renderer renderer in renders) {
			renderer.enabled = true;
		}
	}
}
