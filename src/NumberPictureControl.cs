/*
 * Displays a non-negative integer either as a row of digit sprites or as text, and hides the whole
 * object for negative numbers. The Gain state builds each sprite name from a prefix plus one digit
 * and turns on only as many sprites as there are digits. Every other state writes the number into
 * CoinLabel instead, adding an m suffix for distance.
 */
using UnityEngine;
using System.Collections.Generic;

public class NumberPictureControl : MonoBehaviour {

    public UILabel CoinLabel;
    public List<UISprite> mNumSprites;
    public UISprite mExplainSprite;

    /// <summary>
    /// 设置数字和内容实现组合 
    /// </summary>
    /// <param name="num">对应的数值</param>
    /// <param name="numState">图片类型</param>
    /// <param name="isReverse">是否要反转数字</param>
    public void SetNum(int num, eNumState numState, bool isReverse, bool isMakePixelPerfect = true , bool isCenter = false)
    {
        
        if (num < 0)
        {
            NGUITools.SetActive(gameObject,false);
            return;
        }
       
        if (numState == eNumState.eNumState_Gain)
        {
            // Digits come from the decimal string, so one sprite is used per digit and extra
            // sprites are deactivated; a number with more digits than sprites fills only as many
            // positions as there are sprites.
            string str = num.ToString();

            char[] currChar = str.ToCharArray(0, str.Length);

            int spriteCount = mNumSprites.Count;

            int currCharLen = currChar.Length;
            int lastIndex = currCharLen - 1;
            for (int i = 0; i < spriteCount; i++)
            {
                if (i >= currCharLen)
                {
                    if (mNumSprites[i].gameObject.activeSelf)
                    {
                        mNumSprites[i].gameObject.SetActive(false);
                    }
                }
                else
                {
                    if (!mNumSprites[i].gameObject.activeSelf)
                    {
                        mNumSprites[i].gameObject.SetActive(true);
                    }
                   
                    // With isReverse false, sprite 0 takes the last digit, so 305 gives TipScore5,
                    // TipScore0, TipScore3; with isReverse true they read TipScore3, TipScore0,
                    // TipScore5. The prefix is TipScore here because only the Gain state reaches
                    // this branch.
                    mNumSprites[i].spriteName = string.Empty + GetStrSpriteHeadName(numState) + (isReverse? currChar[i]:currChar[lastIndex - i]);

                    if (isMakePixelPerfect)
                    {
                        mNumSprites[i].MakePixelPerfect();
                    }
                }
            }

            if (numState == eNumState.eNumState_Distance && mExplainSprite != null)
            {
                mExplainSprite.transform.position = mNumSprites[currCharLen].transform.position;
            }
            
            //让数字组合实现局中
            if(isCenter)
            {
                Vector3 pos = transform.localPosition;
                // Shifts the group left by half a sprite's x scale for each digit after the first;
                // with an x scale of 20 and three digits, x becomes -20.
                pos.x = -mNumSprites[0].transform.localScale.x / 2 * (currCharLen - 1);
                transform.localPosition = pos;
            }
        }
        else
        {
            if(CoinLabel != null)
            {
                // For example 42 is written as "42", and as "42m" in the distance state.
                CoinLabel.text = string.Empty + num;
            }

            if (numState == eNumState.eNumState_Distance)
            {
                CoinLabel.text += "m";
            }
        }

    }

    /// <summary>
    /// 拼接图片名称
    /// </summary>
    /// <param name="numState"></param>
    /// <returns></returns>
    private string GetStrSpriteHeadName(eNumState numState)
    {
        //拼接图片名称
        switch (numState)
        {
            case eNumState.eNumState_Score:
                return "Score";

            case eNumState.eNumState_Distance:
                return "Distance";

            case eNumState.eNumState_Coin:
                return "Coin";

            case eNumState.eNumState_Gain:
                return "TipScore";

            default:
                return string.Empty;
        }
    }
}
