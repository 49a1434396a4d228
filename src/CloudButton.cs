/*
 * Shows a cloud status indicator each frame from the save manager: a spinning loading icon or a
 * clickable conflict icon, with the holder hidden when neither applies.
 */
using UnityEngine;
using UnityEngine.UI;

public class CloudButton : MonoBehaviour 
{
	public Image loadingImage;
	public Image conflictImage;
	public Button conflictButton;

	public GameObject holder;

	void OnEnable(){
	}

	// Update is called once per frame
	void Update () 
	{
		bool loading	= Singleton<SaveLoadManager>.Instance.IsLoading();
		bool conflict	= Singleton<SaveLoadManager>.Instance.IsConflict();

		// Loading wins over conflict, so the two icons never show at once.
		if(loading && conflict)
			conflict = false;

		loadingImage.gameObject.SetActive(loading);
		conflictImage.gameObject.SetActive(conflict);

		conflictButton.enabled = conflict;

		holder.SetActive(loading || conflict);

		// Adds 90 degrees per second of spin about Z, whether or not the icon is visible.
		loadingImage.transform.localRotation = Quaternion.Euler(loadingImage.transform.localRotation.eulerAngles + new Vector3(0,0,1) * 90f * Time.deltaTime);
	}
}
