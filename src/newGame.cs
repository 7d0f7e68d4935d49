/*
 * Clicking this object's collider loads the scene at build index 1.
 */
using UnityEngine;

public class newGame : MonoBehaviour {

	void Start(){
	}
    void OnMouseDown(){
        Application.LoadLevel(1);
    }

    void loadlevel(){
        Application.LoadLevel(1);
    }

    void Update(){
    }
}
