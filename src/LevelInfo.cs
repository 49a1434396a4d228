/*
 * Describes one level with its world id, sky color and prefabs. It counts the rows of its child
 * LevelSection components and tracks how many sections have been spawned.
 */
using UnityEngine;

public class LevelInfo : MonoBehaviour 
{
	public int worldID;
	public Color skyboxColor;
	public GameObject[] prefabsUsedInLevel;

	private LevelSection[] levelSections;
	private int levelSectionsAmount;
	private int spawnedSections;

	void Start () 
	{
		levelSections = GetComponentsInChildren<LevelSection> ();
		// The total is computed in Start, so before Start runs it is 0, and IsComplete compares
		// against -1 and returns true.
		levelSectionsAmount = amountOfRowsInLevel (levelSections);
	}

	void Update () 
	{
	
	}

	public bool IsComplete()
	{
		// Example: with sections of Length 4 and 6, the total is 10, and this returns true after
		// nine NextSection calls.
		return spawnedSections >= levelSectionsAmount - 1;
	}

	public void NextSection()
	{
		spawnedSections += 1;
	}

	int amountOfRowsInLevel(LevelSection[] sectionsInLevel)
	{
		int i = 0;
		for (int j = 0; j < sectionsInLevel.Length; j++) 
		{
			// Sums each section's Length, so the count is rows across all sections, not the number
			// of sections.
			i += sectionsInLevel[j].Length;
		}
		return i;
	}
}
