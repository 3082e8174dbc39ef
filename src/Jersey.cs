/*
 * Two serializable sets of Sprite fields for the Inspector to fill; they hold no logic.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Jersey
{
	public Sprite Tshirt;
	public Sprite shirtArm;
	public Sprite pant;
	public Sprite sock;
	public Sprite shoe;
}

[System.Serializable]
public class CharacterSprites
{
	public Sprite face;
	public Sprite neck;
	public Sprite upperArm;
	public Sprite lowerArm;
	public Sprite thigh;
	public Sprite eyeBrow;
}
