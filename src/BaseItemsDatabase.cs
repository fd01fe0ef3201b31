using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

/// <summary>
/// holds the master Database with available items for games
/// </summary>
public abstract class BaseItemsDatabase : ScriptableObject
{
    //region Class functions
    public ItemProperties.Color getRandomColor(Dictionary<ItemProperties.Color, int>.KeyCollection colorCollection = null)
    {
        Array colorArray;
        if (colorCollection == null)
        {
            colorArray = Enum.GetValues(typeof(ItemProperties.Color));
        }
        else
        {
            colorArray = colorCollection.ToArray();
        }

        return (ItemProperties.Color)colorArray.GetValue(UnityEngine.Random.Range(0, colorArray.Length));
    }

}

/// <summary>
/// Defines the color property for all item prefabs
/// </summary>
[System.Serializable]
public static class ItemProperties
{
    public enum Color
    {
        RED,
        YELLOW,
        GREEN,
        ORANGE,
        PURPLE
    }

    /// <summary>
    /// Maps each game colour to a render colour; any value outside the enum falls back to white.
    /// </summary>
    public static UnityEngine.Color EngineColor(this Color color)
    {
        switch (color)
        {
            case Color.GREEN:
                return UnityEngine.Color.green;
            case Color.ORANGE:
                // Orange and purple have no built-in Unity constant, so they are given as 0-255
                // channel values.
                return new UnityEngine.Color32(255, 140, 0, 255);
            case Color.PURPLE:
                return new UnityEngine.Color32(128, 0, 128, 255);
            case Color.RED:
                return UnityEngine.Color.red;
            case Color.YELLOW:
                return UnityEngine.Color.yellow;
            default:
                return UnityEngine.Color.white;
        }

    }
}

/// <summary>
/// Contains the main structure for an item on the database
/// </summary>
[System.Serializable]
public class BaseItem
{
    /// <summary>
    /// supposed to be the name of the item. Is currently used to find strings in the localization files
    /// </summary>
    public string Id;
    public Sprite Texture;
    public ItemProperties.Color Color;
}
