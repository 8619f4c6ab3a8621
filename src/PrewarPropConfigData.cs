/// <summary>
/// Pre-battle prop row extending PropItemConfigData. Price currency, price amount, the new and sale
/// badge flags and the function value are kept through DataLock under a property prefix plus the
/// inherited nPropID, so nPropID must be set first. nPropFunctionId, strGuidTip and mShowSeat are
/// ordinary fields.
/// </summary>
public class PrewarPropConfigData : PropItemConfigData
{
	public int[] nPropFunctionId;
	public string strGuidTip;
	public int mShowSeat;
	public int nCurrencyID { 
		get {
			// These key prefixes differ from those in CharacterThemePropConfigData, so the same
			// nPropID in both classes keeps separate prices.
			int playerData = DataLock.Instance.getSimpleData ("PrewarPropConfigData_nCurrencyID" + nPropID.ToString ());
			playerData = playerData >= 999999999 ? 0 : playerData;
			return playerData;
		} 
		set {
			DataLock.Instance.setSimpleData ("PrewarPropConfigData_nCurrencyID" + nPropID.ToString (), value); 
		}   

	}   			// 价格货币类型
	
	public int nCurrencyNum {
	
		get 
		{
			int playerData = DataLock.Instance.getSimpleData ("PrewarPropConfigData_nCurrencyNum" + nPropID.ToString ());
			playerData = playerData >= 999999999 ? 0 : playerData;
			return playerData;
		} 
		set 
		{
			DataLock.Instance.setSimpleData ("PrewarPropConfigData_nCurrencyNum" + nPropID.ToString (), value); 
		}   
	} 			// 价格货币数量					

	public bool bSuperscriptNew {

		get 
		{
			// Bool entries use DataLock's bool accessors and are returned as read, with no cap.
			// The int properties here map 999999999 and above to 0.
			bool playerData = DataLock.Instance.getSimpleBoolData ("PrewarPropConfigData_bSuperscriptNew" + nPropID.ToString ());

			return playerData;
		} 
		set 
		{
			DataLock.Instance.setSimpleBoolData ("PrewarPropConfigData_bSuperscriptNew" + nPropID.ToString (), value); 
		}   
	} 		// 是否上角标-新

	public bool bsuperscriptSale {
		get 
		{
			bool playerData = DataLock.Instance.getSimpleBoolData ("PrewarPropConfigData_bsuperscriptSale" + nPropID.ToString ());
			return playerData;
		} 
		set 
		{
			DataLock.Instance.setSimpleBoolData ("PrewarPropConfigData_bsuperscriptSale" + nPropID.ToString (), value); 
		}   
	} 	  // 是否上角标-折扣

	public int nFunctionNum {
	
		get 
		{
			int playerData = DataLock.Instance.getSimpleData ("PrewarPropConfigData_nFunctionNum" + nPropID.ToString ());
			playerData = playerData >= 999999999 ? 0 : playerData;
			return playerData;
		} 
		set 
		{
			DataLock.Instance.setSimpleData ("PrewarPropConfigData_nFunctionNum" + nPropID.ToString (), value); 
		}     // 功能值
	}     
}
