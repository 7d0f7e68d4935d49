/*
 * While start is set, shows Loading and loads scene whichlevel once fully streamed; otherwise
 * blanks the label.
 */
using UnityEngine;


public class loading : MonoBehaviour {

	public int whichlevel;
	public bool start = false;
	public GUIText loadingGUiText;
	public void Update(){    
		if (start){
			loadingGUiText.text = "Loading";
			if (Application.GetStreamProgressForLevel(whichlevel) == 1f){				
				Application.LoadLevel(whichlevel);        
			}
        }
		else if (!start){
			loadingGUiText.text = string.Empty;
		}
	}
}
