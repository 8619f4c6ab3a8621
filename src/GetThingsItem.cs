/*
 * Shows one obtained item by writing its count into the optional label and choosing a fixed sprite
 * for its type, which is then resized to the art's native pixel size.
 */
using UnityEngine;

public class GetThingsItem : MonoBehaviour {
	
	public UISprite sprite;
	public UILabel countLable;
	
	public void GetThingsItemDataUpdate(GetThingInfoData data)
	{
		// Both conditions must hold to return early, so a null label alone still reaches the sprite
		// update.
		if (countLable == null && data.count < 0)
		{
			return;
		}

		if (countLable != null)
		{
			countLable.text = data.count.ToString();
		}

		// A type with no case below leaves the sprite's current name and size as they were.
		switch (data.type)
		{
		case GetThingsItemType.Coin:
			sprite.spriteName = "mini11001";
			sprite.MakePixelPerfect();
			break;
		case GetThingsItemType.CatchAnimal:
			sprite.spriteName = "mini12006";
			sprite.MakePixelPerfect();
			break;
		case GetThingsItemType.Medal1:
			sprite.spriteName = "mini12001";
			sprite.MakePixelPerfect();
			break;
		case GetThingsItemType.Medal2:
			sprite.spriteName = "mini12002";
			sprite.MakePixelPerfect();
			break;
		case GetThingsItemType.Medal3:
			sprite.spriteName = "mini12003";
			sprite.MakePixelPerfect();
			break;
		case GetThingsItemType.Medal4:
			sprite.spriteName = "mini12004";
			sprite.MakePixelPerfect();
			break;
		case GetThingsItemType.Medal5:
			sprite.spriteName = "mini12005";
			sprite.MakePixelPerfect();
			break;
		}
	}
}
