/*
 * Takes a snapshot of the level and obstacle materials on Awake as new Material copies, and on
 * destroy writes those copies back into the same list slots, index by index.
 */
using System.Collections.Generic;
using UnityEngine;

public class MaterialManager : MonoBehaviour
{
    public List<Material> levelMaterialList;
    public List<Material> obstacleMaterialList;

    private List<Material> clonedLevelMaterialList;
    private List<Material> clonedObstacleMaterialList;

    private void Awake()
    {
        clonedLevelMaterialList = new List<Material>();
        clonedObstacleMaterialList = new List<Material>();

        for (int index = 0; index < levelMaterialList.Count; index++)
        {
            CloneToList(levelMaterialList[index], clonedLevelMaterialList);
        }

        for (int index = 0; index < obstacleMaterialList.Count; index++)
        {
            CloneToList(obstacleMaterialList[index], clonedObstacleMaterialList);
        }
    }

    private void CloneToList(Material material, List<Material> materialList)
    {
        // new Material(material) copies the source's shader and property values as they are at
        // this moment.
        materialList.Add(new Material(material));
    }

    private void OnDestroy()
    {
        RestoreMaterials(clonedLevelMaterialList, levelMaterialList);
        RestoreMaterials(clonedObstacleMaterialList, obstacleMaterialList);
    }

    /// <summary>
    /// The slots line up by index because the clones were made in list order; any entries the clone
    /// list does not reach are left unchanged.
    /// </summary>
    private void RestoreMaterials(List<Material> clonedList, List<Material> actualList)
    {
        for (int index = 0; index < clonedList.Count; index++)
        {
            actualList[index] = clonedList[index];
        }
    }
}
