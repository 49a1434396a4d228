using UnityEngine;

/// <summary>
/// Script which gives name to buttons and implements necessary functionality
/// in different parts of the game
/// </summary>
public class PadButton : MonoBehaviour
{
    /// <summary>
    /// Unity serializes enum fields by index. Inserting or reordering ButtonType members changes
    /// the type of buttons already set up in scenes, so add new members at the end.
    /// </summary>
    public ButtonType button;

    public int buttonId;

    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// Description of all types of buttons in the game
    /// </summary>
    public enum ButtonType
    {
        /// <summary>
        /// Button of unspecified type.
        /// </summary>
        Default,

        /// <summary>
        /// Button type in the store. Allows to buy items for coins in the game.
        /// </summary>
        StoreItem,

        /// <summary>
        /// Prev and Next buttons in the store
        /// </summary>
        ScrollStore,

        /// <summary>
        /// On and Off buttons in the menu
        /// </summary>
        MusicToggle,

        /// <summary>
        /// On and Off buttons for sound option in the menu
        /// </summary>
        SoundToggle,

        /// <summary>
        /// Prev and Next buttons in the map selection
        /// </summary>
        WorldScroll,

        /// <summary>
        /// Buttons which sets the position on the map 
        /// and starts the game
        /// </summary>
        WorldButton,

        /// <summary>
        /// Button similar to a WorldButton, but does not
        /// start the game when clicked
        /// </summary>
        OnceClicked,

        Bridge,
        Cloud,
    }
}
