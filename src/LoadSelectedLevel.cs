/*
 * Loads the level named by LevelMap, either from the build or after downloading it as an asset
 * bundle. OnEnable chooses the path and starts the download coroutine only when one is needed.
 * Update polls each frame until the streamed level is complete or the bundle exists, then loads
 * the scene once and stops polling.
 */
using UnityEngine;
using System.Collections;

public class LoadSelectedLevel : MonoBehaviour {

	private bool isRunning;
	private AssetBundle levelBundle;
	private string levelName;
	private bool requiresDownload;
	
	private UILabel label;
	public static string levelsHost = "https://www.levels-host.example/levels/";
	
	public void OnEnable () {
		
		isRunning = true;
		label = gameObject.GetComponentInChildren<UILabel>();
		levelName = LevelMap.GetLoadingLevelName(out requiresDownload);
		
		if(!ACPrefsManager.GetFullVersion()){
			Globals.showFullScreenAd();
		}
		
		if(requiresDownload) {
			label.text = "DOWNLOADING...";
			StartCoroutine("LoadLevel");
		} else {
			label.text = "LOADING...";
		}
		
	}
	
	public void OnDisable () {
		
		isRunning = false;
		
	}
	
	public void Update () {
		
		if(isRunning) {
			
			if((!requiresDownload && Application.GetStreamProgressForLevel(levelName) == 1) || 
				(levelBundle != null)) {
				
				isRunning = false;
				Globals.hideAds();
				// The time scale is static and survives scene loads, so it is reset to normal
				// speed before the switch.
				Time.timeScale = 1;
				Application.LoadLevel(levelName);
				
			}
				
		}
		
	}
	
	public IEnumerator LoadLevel () {
		
		string baseURL = levelsHost;
		
		baseURL += "Android/";
		
		string versionURL = baseURL + levelName + ".txt";
		
		WWW versionWWW = new WWW(versionURL);
		
		yield return versionWWW;
		
		if(versionWWW.error != null) {
			Debug.LogError(versionWWW.error);
			label.text = "CAN'T DOWNLOAD. EXIT GAME AND RETRY.";
			yield break;
		}
		
		// The text body must be a plain integer used as the cache version. A non-numeric body
		// throws here and ends the coroutine.
		int version = int.Parse(versionWWW.text);
		
		string url = baseURL + levelName + ".unity3d";
			
		Debug.Log("Downloading level from " + url);
		
		// Given the same version number, a bundle that is already cached is reused instead of
		// being downloaded again.
		WWW www = WWW.LoadFromCacheOrDownload(url, version);
		
		yield return www;
		
		if(www.error != null) {
			Debug.LogError(www.error);
			label.text = "CAN'T DOWNLOAD. EXIT GAME AND RETRY.";
			yield break;
		}
		
		levelBundle = www.assetBundle;
		label.text = "LOADING...";
		yield break;
		
	}

}
