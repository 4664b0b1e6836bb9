/*
 * Cycles a UI Image through a list of sprites, each with its own position offset. Next, Prev and
 * SetSpriteIndex all go through UpdateSprite, which swaps the sprite, resizes the Image and places
 * it relative to the anchored position captured in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[RequireComponent(typeof(Image))]
public class ChangeSprite : MonoBehaviour
{
	[System.Serializable]
	public class Entry
	{
		public Sprite sprite;
		public Vector2 offset;
	}

	public List<Entry> sprites;
	Image image;
	Vector2 pos;
	int spriteIndex;
	bool prevTransparency;
	Color backupColor;

	public int SpriteIndex { get { return spriteIndex; } }

	void Awake () 
	{
		image = GetComponent<Image>();
		// Every offset is added to this base position, never to the current one, so offsets do not
		// pile up.
		pos = image.rectTransform.anchoredPosition;
		backupColor = image.color;

		if(image.sprite)
		{
			spriteIndex = IndexOf(image.sprite);
			// A sprite not in the list falls back to index 0. At index 0 the authored sprite and
			// position are left untouched.
			if(spriteIndex == -1) 
			{
				spriteIndex = 0;
			}
			if(spriteIndex > 0)
			{
				UpdateSprite();
			}
		}
	}

	int IndexOf(Sprite sprite)
	{
		for(int i = 0; i < sprites.Count; i++)
		{
			if(sprites[i].sprite == sprite)
			{
				return i;
			}
		}	
		return -1;
	}

	/// <summary>
	/// The index must lie in 0..sprites.Count-1, because UpdateSprite reads sprites[index]
	/// directly.
	/// </summary>
	public void SetSpriteIndex(int index) 
	{
		spriteIndex = index;
		UpdateSprite();
	}
	
	public void Next()
	{
		spriteIndex ++;
		// Wraps around: with 3 entries, index 2 becomes 3 and then 0.
		if(spriteIndex > sprites.Count - 1)
		{
			spriteIndex = 0;
		}
		UpdateSprite();
	}

	public void Prev()
	{
		spriteIndex --;
		if(spriteIndex < 0)
		{
			spriteIndex = sprites.Count - 1;
		}
		UpdateSprite();
	}

	void UpdateSprite()
	{
		Entry entry = sprites[spriteIndex];
		image.sprite = entry.sprite;

		// An entry with no sprite hides the Image by clearing its color. A later entry with a
		// sprite restores the color saved in Awake.
		if(image.sprite == null)
		{
			image.color = Color.clear;
			prevTransparency = true;
		}
		else if(prevTransparency)
		{
			image.color = backupColor;
		}
		
		image.SetNativeSize();

		Vector2 offset = entry.offset;
		
		// The offset is mirrored on a flipped axis: (10, 5) with localScale.x exactly -1 becomes
		// (-10, 5).
		if(image.rectTransform.localScale.x == -1)
		{
			offset.x *= -1;
		}
		if(image.rectTransform.localScale.y == -1)
		{
			offset.y *= -1;
		}
		
		image.rectTransform.anchoredPosition = pos + offset;
	}

}
