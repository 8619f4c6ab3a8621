/// <summary>
/// Prop row tied to a character, extending PropItemConfigData. Its price currency and price amount
/// are kept through DataLock under keys built from a prefix plus the inherited nPropID. Set nPropID
/// before reading or writing either. Stored values of 999999999 or more read back as 0.
/// </summary>
public class CharacterThemePropConfigData : PropItemConfigData
{
	public int characterId;

	public int nCurrencyID {
		get
		{
			int playerData = DataLock.Instance.getSimpleData ("CharacterThemePropConfigData_nCurrencyID" + nPropID.ToString ());
			playerData = playerData >= 999999999 ? 0 : playerData;
			return playerData;
		}
		set {
			DataLock.Instance.setSimpleData ("CharacterThemePropConfigData_nCurrencyID" + nPropID.ToString (), value); 
		}   

	}   			// 价格货币类型

	public int nCurrencyNum {
		
		get 
		{
			int playerData = DataLock.Instance.getSimpleData ("CharacterThemePropConfigData_nCurrencyNum" + nPropID.ToString ());
			playerData = playerData >= 999999999 ? 0 : playerData;
			return playerData;
		} 
		set 
		{
			DataLock.Instance.setSimpleData ("CharacterThemePropConfigData_nCurrencyNum" + nPropID.ToString (), value); 
		}   
	} 			// 价格货币数量

}
