/* 
 * 提供给仓库选人界面，在更换人物皮肤时，两个同时出现，实现帅的只是更换mesh的功能
 */
using UnityEngine;


public class CharacterThemeMeshs : MonoBehaviour {

    [SerializeField]
    private SkinnedMeshRenderer[] meshLists;

	/// <summary>
	/// With fewer than two renderers nothing is toggled; otherwise only index 0, the default mesh,
	/// is left enabled.
	/// </summary>
	public void Awake(){
        if (this.meshLists == null || this.meshLists.Length <=1)
        {
			return;
		}
        for (int i = 0; i < this.meshLists.Length;i++)
        {
            if (this.meshLists[i] != null)
            {
                this.meshLists[i].enabled = (i == 0);
            }
        }

	}
    /// <summary>
    /// 根据皮肤id设置当前应该显示的mesh
    /// </summary>
	public void setCharacterTheme(int charId,int themeId)
    {
        
		// The renderer index is the theme's position in the character's nCharacterThemeList plus
		// one, with 0 as the default. For example, with a list of {101, 102} and themeId 102 the
		// index is 2. An unlisted theme or a missing character config keeps 0.
		int targetIndex = 0;
        if (this.meshLists == null || this.meshLists.Length <= 1)
        {
			return;
		}
		
		if(themeId != 0)//当提供0 到皮肤的时候 只启用默认的，仓库地图上的升级界面需要这么做
		{
			CharacterInitData initData = null;
			if(LoadConfigMgr.Instance.mDicCharaterInitData.TryGetValue(charId, out initData))
			{
				int[] ThemeList = initData.nCharacterThemeList;
				for(int i=0; i<ThemeList.Length; ++i)
				{
					if(ThemeList[i] == themeId)
					{
						targetIndex = i+1;
						break;
						
					}
				}
			}
		}
		
        for (int i = 0; i < this.meshLists.Length; i++)
        {
            if (this.meshLists[i] != null)
            {
                this.meshLists[i].enabled = (i == targetIndex);
            }
        }
    }

    /// <summary>
    /// 获取当前正在显示的mesh
    /// </summary>
    public SkinnedMeshRenderer GetCurrentActiveMesh()
    {
        // Returns the first enabled renderer; if none is enabled it logs an error and returns
        // null.
        for (int i = 0; i < this.meshLists.Length; i++)
        {
            if (this.meshLists[i] != null && this.meshLists[i].enabled)
            {
                return this.meshLists[i];
            }
        }
        Debug.LogError("There is not active mesh , this is impossible");
        return null;
    }
}
