/*
 * Shows one character's portrait on its sprite, plus a dot when CharacterNameTagMgr reports that
 * character as exchangeable.
 */
using UnityEngine;

public class CharacterListItem : MonoBehaviour
{
    public int mCharacterId;
    private UISprite mCharacterIcon;

    public int width;
    public int height;

    public CharacterListItem preItem;

    [SerializeField] private UISprite mCircleDot;

    /// <summary>
    /// Caches the sprite and its size. setCharacterId relies on this having run, because it writes
    /// to mCharacterIcon.
    /// </summary>
    private void Awake()
    {
        if (mCharacterIcon == null)
        {
            mCharacterIcon = GetComponent<UISprite>();
            width = mCharacterIcon.width;
            height = mCharacterIcon.height;
        }
    }

    public void setCharacterId(int charId)
    {
        mCharacterId = charId;
        // The dictionary indexer throws if charId has no config entry. A head ID of 12 gives the
        // sprite name Face12.
        int portratiId = LoadConfigMgr.Instance.mDicCharaterInitData[charId].nRankingHeadID;
        mCharacterIcon.spriteName = "Face" + portratiId;
        NGUITools.SetActive(mCircleDot.gameObject, CharacterNameTagMgr.CanCurrentCharIdExchange(charId));
    }

    void Start()
    {
    }

    void Update()
    {
    }
}
