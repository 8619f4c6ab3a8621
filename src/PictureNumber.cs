/*
 * Rebuilds a row of digit sprites whenever Text is assigned, and Start pushes the inspector value
 * through the same setter.
 */
using UnityEngine;

public class PictureNumber : MonoBehaviour
{
    public UISprite[] mNumSprites;
    public string text;
    private string _text;
    /// <summary>
    /// Horizontal distance in local units between neighbouring digits.
    /// </summary>
    public float wordSpacing = 60f;
	// Use this for initialization
	void Start () {
        Text = text;
	}

    public string Text
    {
        get { return _text; }
        set
        {
            _text = value;
            init();
        }
    }
    void init()
    {
         // Clones from an earlier build are found by their _PictureNumber name and destroyed,
         // while the templates keep their own names and are left in place.
         UISprite[] sprites = GetComponentsInChildren<UISprite>();
        foreach(UISprite sprite in sprites)
        {
            if(sprite.name == "_PictureNumber")
            {
                Destroy(sprite.gameObject);
            }

        }

        for (int i = 0; i < _text.Length; i++)
        {
            // Each character must be a digit because it indexes mNumSprites; for "305" with
            // spacing 60, clones of templates 3, 0 and 5 sit at x 0, 60 and 120.
            int num = int.Parse (_text[i].ToString());
            GameObject go = Instantiate(mNumSprites[num].gameObject) as GameObject;
            go.name = "_PictureNumber";
            go.SetActive(true);
            go.transform.parent = transform;
            go.transform.localScale = mNumSprites[num].transform.localScale;
            go.transform.localRotation = Quaternion.Euler(Vector3.zero);
            Vector3 offset = Vector3.zero;
            offset.x = i * wordSpacing;
            go.transform.localPosition = offset;
        }


    }
}
