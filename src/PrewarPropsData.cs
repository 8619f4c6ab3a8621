/*
 * Holds one prewar prop's ID, its stored count, its config and its resolved effect type. It
 * converts to and from a dictionary for saving. The count is not kept in a field but in DataLock,
 * under a key built from the prop ID.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Prewar props item.
/// </summary>
public class PrewarPropsData {

	public int nPropsID;

	public int nPropsNum {

		get {
			
			int tempBaseValue = DataLock.Instance.getSimpleData("PrewarPropsData_nPropsNum" + nPropsID);
			
			// Stored values of 999999999 or more read back as 0.
			tempBaseValue = tempBaseValue >= 999999999 ? 0 : tempBaseValue;
			
			return tempBaseValue;
			
		} 
		set { 
			
			DataLock.Instance.setSimpleData("PrewarPropsData_nPropsNum" + nPropsID, value);
		} 
	}

	public PrewarPropConfigData configData;
	
	public PrewarPropEffectType ePrewarPropEffectType;

	public PrewarPropsData(PrewarPropConfigData data) {

		nPropsID = data.nPropID;
		
		nPropsNum= 0;

		// A single-function prop takes its effect from its first function ID. Otherwise the effect
		// is set to Max, until PrewarPropsDataMgr.ChangePropsCount picks one.
		if (data.nFunctionNum == 1) {
			ePrewarPropEffectType = (PrewarPropEffectType)data.nPropFunctionId[0];
		}  else {
			ePrewarPropEffectType = PrewarPropEffectType.PrewarPropEffectType_Max;
		} 

		configData = data;
	}

	public PrewarPropsData(Dictionary<string, object> data) {

		// The ID must be read before the count, because the count's storage key includes the ID.
		// If the ID is missing it stays 0.
		if (data.ContainsKey("nPropsID")) {

			object obj = data["nPropsID"];

			nPropsID = JSONTools.ReadInt(obj);
		}

		if (data.ContainsKey("nPropsNum")) {
			
			object obj = data["nPropsNum"];
			
			nPropsNum = JSONTools.ReadInt(obj);
		}

		LoadConfigMgr.Instance.LoadPrewarPropConfigData ();

		PrewarPropConfigData tempConfigData = null;

		// If no config entry exists for the ID, configData and the effect type keep their default
		// values.
		if (LoadConfigMgr.Instance.mDicPrewarPropConfigData.TryGetValue(nPropsID, out tempConfigData)) {

			configData = tempConfigData;

			if (tempConfigData.nFunctionNum == 1) {

				ePrewarPropEffectType = (PrewarPropEffectType)tempConfigData.nPropFunctionId[0];

			} else  {
				
				ePrewarPropEffectType = PrewarPropEffectType.PrewarPropEffectType_Max;
			}
		}
	}

	
	public Dictionary<string, object> ToDict()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
			
		dict.Add("nPropsID", nPropsID);

		dict.Add("nPropsNum", nPropsNum);
		
		return dict;
	}
}
