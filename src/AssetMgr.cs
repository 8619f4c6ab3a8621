/*
 * Loads prefabs and atlases from Resources by a short name and an asset kind, places them under a
 * parent, and finds descendants by name. GetLoadObject maps the kind to a folder path, and
 * AddChlidTrans builds on it. GetTransObj works on its own. Instance is set only in Awake, so it
 * is null until an AssetMgr has awoken, and the last one to wake replaces any earlier one.
 */
using UnityEngine;

public class AssetMgr : MonoBehaviour {

	private static AssetMgr instance;
	public static AssetMgr Instance
	{
		get{ 
			
				return instance;			
		}
	}

	void Awake()
	{		
		instance = this;
	}
	
	/// <summary>
	/// For path "Hero" and eAssetType_Character the load path is Characters/Hero/Hero_prefab. A
	/// kind not in the switch returns null without loading anything.
	/// </summary>
	public Object GetLoadObject(string path,eAssetType assetType)
	{
		string strLoadPath = string.Empty;
		switch(assetType)
		{
		case eAssetType.eAssetType_Character:
			strLoadPath = "Characters/" + path + "/" + path + "_prefab"; 
			break;
		case eAssetType.eAssetType_Character_UI:
			strLoadPath = "Characters/" + path + "/" +path + "_UI_prefab"; 
			break;  
		case eAssetType.eAssetType_Guns:
			strLoadPath = "Guns/" + path + "_prefab";
			break;
		case  eAssetType.eAssetType_GunsUI:
			strLoadPath = "Guns/" + path + "_UI_prefab";
			break;
		case eAssetType.eAssetType_Atlas:
			strLoadPath = "Atlas/" + path + "/" + path;
			break;
		default:
			return null;
		}
		
		Object goCharacter = null;
		if(assetType == eAssetType.eAssetType_Atlas)
		{
			goCharacter = Resources.Load(strLoadPath,typeof(UIAtlas));
		}else
		{
			goCharacter = Resources.Load(strLoadPath);
		}
		
		return goCharacter;
	}
	
	public GameObject AddChlidTrans(Transform paraTrans,string path,eAssetType assetType)
	{
		float t1 = System.DateTime.Now.Second;
		Object loadObject = GetLoadObject(path,assetType);
        if(loadObject == null)
        {
           Debug.LogError("load path is error = " + path );
            return null;
        }

		// The local transform is reset after parenting, so the instance sits at the parent's
		// origin whatever the prefab's saved transform.
		GameObject inst = Object.Instantiate(loadObject) as GameObject;
		inst.transform.parent = paraTrans;	
		inst.transform.localPosition = Vector3.zero;
		inst.transform.localRotation = Quaternion.identity;
		inst.transform.localScale = Vector3.one;
		return inst;
	}
	
	
	/// <summary>
	/// Depth-first search that checks the node itself, then each child in order. It returns the
	/// first name match, or null if there is none.
	/// </summary>
	public Transform GetTransObj(string nodeName,Transform trans)
	{
		if(trans.gameObject.name.Equals(nodeName))
		{
			return trans;
		} 
		Transform returnTans = null;
		for(int i = 0; i < trans.childCount; i++)
		{
			returnTans = GetTransObj(nodeName,trans.GetChild(i));
			if(returnTans != null)
			{
				return returnTans;
			}
		}
		return null;
	}


   
	
}
