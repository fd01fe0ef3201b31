/*
 * Serializable BaseItem that adds a variant number and a text sprite.
 */
using UnityEngine;

[System.Serializable]
public class FruitItem : BaseItem {
    public int variant;
    public Sprite textTexture;
}
