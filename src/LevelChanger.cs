/*
 * Forwards a 1-based world number from the UI to LevelManager as a 0-based index. On Awake it also
 * gathers the LevelInfo components among its active children.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LevelChanger : MonoBehaviour 
{
	private List<LevelInfo> levelInfoList;

	private LevelManager levelManager;

	void Awake()
	{
		levelManager = FindObjectOfType<LevelManager>();

		LevelInfo[] l = GetComponentsInChildren<LevelInfo>();
		levelInfoList = new List<LevelInfo>();
		for (int i = 0; i < l.Length; i++)
		{
			levelInfoList.Add(l[i]);
		}
	}

	public void SelectWorld(int worldID)
	{
		// Example: SelectWorld(1) calls ChooseLevel(0).
		levelManager.ChooseLevel(worldID - 1);
	}
}
