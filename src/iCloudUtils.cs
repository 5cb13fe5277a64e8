/*
 * Keeps one persistent object that merges level star values between PlayerPrefs and iCloud. A sync
 * requests each key, and the replies arrive asynchronously in OnCloudDataReceivedAction. That
 * handler keeps the higher value and writes it to whichever side is lower. Deleting progress needs
 * a yes in a native dialog, and it resets both stores to -1.
 */
using UnityEngine;
using System;

public class iCloudUtils : MonoBehaviour {
    private void Awake() {
		// Survives scene loads; handlers are attached before init so the init result is not
		// missed, and a sync starts right away.
		DontDestroyOnLoad(transform.gameObject);
        //Listen core events
        iCloudManager.OnCloundInitAction += OnCloundInitAction;

        //Listen data related events
        iCloudManager.OnCloudDataReceivedAction += OnCloudDataReceivedAction;

        iCloudManager.instance.init();

        SyncWithCloud();
    }

	public void SyncWithCloud() {
		// Backs up local progress first. It then requests the easy and normal keys of every level,
		// plus the two Intro keys.
		GameData.BackUpProgress ();
		foreach (string level in LevelConfig.GetAllLevels()) {
			iCloudManager.instance.requestDataForKey(level + "_" + GameData.GetStarPrefix(Difficulty.NORMAL));
			iCloudManager.instance.requestDataForKey(level + "_" + GameData.GetStarPrefix(Difficulty.EASY));
		}
		iCloudManager.instance.requestDataForKey("Intro" + "_" + GameData.GetStarPrefix(Difficulty.NORMAL));
		iCloudManager.instance.requestDataForKey("Intro" + "_" + GameData.GetStarPrefix(Difficulty.EASY));

	}
	
	private void OnCloundInitAction(ISN_Result result) {
		if(result.IsSucceeded) {
			Debug.Log ("iCloud Initialization Success!");
		} else {
			Debug.Log ("iCloud Initialization Failed!");
		}
	}

	// Merges the values read from iCloud with the local ones
	private void OnCloudDataReceivedAction(iCloudData data) {
		if (data.IsEmpty) {
			Debug.Log ("iCloud data is empty");
			// PlayerPrefs stores ints and -1 marks a missing key; a local value of 0 or more is
			// pushed as a float.
			float localData = PlayerPrefs.GetInt(data.key, -1);
			if (localData > -1) {
				//cloud is reset but exist local data; this can happen if user resets iCloud
				Debug.Log("No cloud data, update cloud" + data.key + " - " + localData);
				iCloudManager.instance.setFloat(data.key, localData);
			}
			return;
		}
		Debug.Log ("iCloud merge data");
		float localValue = PlayerPrefs.GetInt (data.key, -1);
		// Example: cloud 3 with local 2 sets local to 3; cloud 1 with local 2 sets cloud to 2;
		// equal values write nothing. A missing local value (-1) loses to any cloud value of 0 or
		// more.
		if (data.floatValue > localValue) {
			Debug.Log("Better in cloud, update local" + data.key + " - " + data.floatValue);
			PlayerPrefs.SetInt (data.key, Mathf.RoundToInt (data.floatValue));
		} else if (localValue > data.floatValue) {
			Debug.Log("Better local, update cloud" + data.key + " - " + localValue);
			iCloudManager.instance.setFloat(data.key, localValue);
		}
	}

	// Resync if data was changed by other device
	private void OnCloundDataChangedAction() {
		Debug.Log ("iCloud Cloud Data Was Changed On Other Device");
		SyncWithCloud ();
	}
	
	// Remove iCloud event listeners:
	private void OnDestroy() {
		//Listen core events
		iCloudManager.OnCloundInitAction -= OnCloundInitAction;
		
		//Listen data related events
		iCloudManager.OnCloudDataReceivedAction -= OnCloudDataReceivedAction;
		
	}

	private void onDialogClose(IOSDialogResult result) {
		switch(result) {
		case IOSDialogResult.YES:
			Debug.Log("Yes button pressed");
			ActuallyDeleteCloudData();
			break;
		case IOSDialogResult.NO:
			Debug.Log("No button pressed");
			break;
		}
	}

	private void ActuallyDeleteCloudData() {
		Debug.Log ("Delete cloud data");
		// Writes -1, the same mark used for a missing key, to both stores for each level's easy
		// and normal keys.
		foreach (string level in LevelConfig.GetAllLevels()) {
			string keyEasy = level + "_" + GameData.GetStarPrefix(Difficulty.EASY);
			iCloudManager.instance.setFloat(keyEasy, -1);
			PlayerPrefs.SetInt(keyEasy, -1);
			string keyNormal = level + "_" + GameData.GetStarPrefix(Difficulty.NORMAL);
			iCloudManager.instance.setFloat(keyNormal, -1);
			PlayerPrefs.SetInt(keyNormal, -1);
		}
	}
	
	public void DeleteCloudData() {
		// Only shows the dialog; onDialogClose deletes on YES and does nothing on NO.
		IOSDialog dialog = IOSDialog.Create("Reset Game Progress", "It will delete iCloud data, are you sure?");
		dialog.OnComplete += onDialogClose;
	}
	
}
