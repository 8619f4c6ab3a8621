using UnityEngine;

/// <summary>
/// The quiz's answer object frozen in ice: it shows the sprite of the answer type.
/// </summary>
public class QuizAnswerObjectWithIce : MonoBehaviour
{
    public UISprite mAnswerObjectSprite;
    public int mAnswerObjectType;

    public void setAnswerObjectType(int type)
    {
        mAnswerObjectType = type;
        mAnswerObjectSprite.spriteName = "AnswerObject" + type;
    }
}
