/*
 * On Awake, uses the first list entry that matches the current level theme, applying its sprite
 * and its scale to this object. With no match, the default sprite is used and the scale stays
 * unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

public class ThemedSprite : MonoBehaviour
{
    [System.Serializable]
    public class ThemedSpriteItem
    {
        public LevelTheme LevelTheme;
        public Sprite Sprite;
        public Vector3 Scale = Vector3.one;
    }

    [SerializeField]
    private SpriteRenderer m_SpriteRenderer;
    
    [SerializeField]
    private Sprite m_DefaultSprite;

    [SerializeField]
    private List<ThemedSpriteItem> m_ThemedSprites;

    private void Awake()
    {
        LevelTheme currentLevelTheme = LevelProgressionManager.Instance.LevelTheme;

        Sprite newSprite = m_DefaultSprite;
        foreach (ThemedSpriteItem spriteData in m_ThemedSprites)
        {
            if (spriteData.LevelTheme == currentLevelTheme)
            {
                // A matching entry with no sprite leaves the renderer without a sprite rather than
                // falling back to the default.
                newSprite = spriteData.Sprite;
                transform.localScale = spriteData.Scale;
                break;
            }
        }
        m_SpriteRenderer.sprite = newSprite;
    }
}
