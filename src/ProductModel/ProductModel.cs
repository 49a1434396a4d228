using UnityEngine;
using System;

// product for managing and describing type, description and name
namespace ProductModel
{
    /// <summary>
    /// Product base, for inheriting.
    /// </summary>
    public class ItemBase
    {                
        /// <summary>
        /// Must equal the item's index in ProductManager's combined array.
        /// </summary>
        public int id;
        /// <summary>
        /// Used as the lookup key and inside the prefs keys, so renaming an item loses its stored
        /// amount or level.
        /// </summary>
        public string name;
        public string description;
    }


    [Serializable]
    public class Item: ItemBase
    {
        [HideInInspector]
        public bool isConsumable;

        public int cost;

        /// <summary>
        /// Gets or sets the amount of this product
        /// </summary>
        public int Amount
        {
            get
            {
                // Not cached. Every get loads from prefs and every set saves, under "_amount" plus
                // the name. Items that share a name share one count.
                AntiHackInt temporaryInt = new AntiHackInt("_amount"+name);
                temporaryInt.LoadFromPrefs();
                return temporaryInt.p_value;
            }

            set
            {
                AntiHackInt temporaryInt = new AntiHackInt("_amount"+name);
                temporaryInt.p_value = value;
                temporaryInt.SaveToPrefs();
            }
        }
    }

    /// <summary>
    /// Item leveled for managing leveled product
    /// </summary>
    [Serializable]
    public class ItemLeveled: ItemBase
    {
        // costs can be variable
        public int[] costs;
        public float[] modifiers;
        /// <summary>
        /// Independent of costs.Length. GetProductInfo indexes costs by Level, so costs needs at
        /// least numberOfLevels entries.
        /// </summary>
        public int numberOfLevels = 1;

        /// <summary>
        /// Gets or sets the level of given product
        /// </summary>
        [HideInInspector]
        public int Level
        {
            get
            {
                AntiHackInt temporaryInt = new AntiHackInt("_level"+name);
                temporaryInt.LoadFromPrefs();
                return temporaryInt.p_value;
            }
            
            set
            {
                AntiHackInt temporaryInt = new AntiHackInt("_level"+name);
                temporaryInt.p_value = value;
                temporaryInt.SaveToPrefs();
            }
        }
    }
}
