/*
 * Copies an achievement's level, icon, name, description and evaluation text onto the panel's
 * sprites and labels.
 */
using UnityEngine;

public class ShareAchievementPanel : MonoBehaviour
{

    public UISprite levelSprite;
    public UISprite iconSprite;
    public UILabel nameLabel;
    public UILabel descriptionLabel;
    public UILabel evaluateLabel;

    public void SetValue(int level, string iconName, string _name, string description, string evaluate)
    {
        // The level is appended to a fixed prefix, so level 3 selects the sprite named
        // AchievementLeve3.
        levelSprite.spriteName = "AchievementLeve" + level;

        iconSprite.spriteName = iconName;


        nameLabel.text = _name;
        descriptionLabel.text = description;
        evaluateLabel.text = evaluate;


    }
}
