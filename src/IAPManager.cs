/*
 * Lazily built singleton that starts the store integration and tracks purchase state for the two
 * products, Endless and Final Cut, both starting as not purchased. GetInstance stores the new
 * instance before calling Init, so Init's own GetInstance call returns it instead of building
 * another. That call subscribes to purchase events and starts the store, and the product table is
 * filled afterwards. A purchase event awards its product through Stats only when the recorded
 * state changes from not purchased to purchased.
 */
using UnityEngine;
using System.Collections.Generic;

public class IAPManager
{
	private static IAPManager _Inst = null;

	public enum EProductNames
	{
		IAP_Endless,
		IAP_FinalCut,
		IAP_Max
	}

	public static bool bIsProductListInitialized = false;
	public static bool bUseProvider = false;

	private System.Collections.Generic.Dictionary<EProductNames, bool> OfflinePurchaseState = new System.Collections.Generic.Dictionary<EProductNames, bool>();

	private void InitializeProductPlatformNames()
	{
		OfflinePurchaseState.Add( EProductNames.IAP_Endless, false );
		OfflinePurchaseState.Add( EProductNames.IAP_FinalCut, false );
	}

	private void IAPLog( string LogMessage )
	{
		Debug.Log( "IAPLog: " + LogMessage );
	}

	private static IAPManager GetInstance()
	{
		if( _Inst == null )
		{
			_Inst = new IAPManager();
			Init();
			_Inst.InitializeProductPlatformNames();
		}
		
		return _Inst;
	}

	private void OnDestroy() 
	{
		_Inst = null;
	}

	public static void Init()
	{
		UpdateUseProvider();
		// Store setup runs only while the product list is not marked initialized.
		if( !bIsProductListInitialized )
		{
			GetInstance().InitInternal();
		}
	}

	public static void UpdateUseProvider()
	{
		bUseProvider = true;
	}

	public static bool CanPurchaseProducts()
	{
		return bIsProductListInitialized;
	}

	static string GetProductIDStringForEnum( EProductNames Product )
	{
		return string.Empty;
	}

	static EProductNames GetProductEnumForStringID( string Product )
	{
		return EProductNames.IAP_Max;
	}

	public static bool IsProductPurchased( EProductNames Product )
	{
		return false;
	}

	public static void BuyProduct( EProductNames Product )
	{

	}

	public static void RestorePurchases()
	{

	}

	private void InitInternal()
	{
		IAPIntegration.ProductPurchaseStateChange += HandleProductPurchaseStateChange;
		IAPIntegration.AppStoreInit();
	}

	// Handle purchases/restores individually.
	private static void HandleProductPurchaseStateChange( bool bProductPurchased, string Product )
	{
		EProductNames ProductEnum = GetProductEnumForStringID( Product );
		// Awards only when the stored state for the product is false and the event reports a
		// purchase, so a repeated event or a restore of an already recorded product awards
		// nothing. The new state is then recorded either way.
		if( !GetInstance().OfflinePurchaseState[ ProductEnum ] && bProductPurchased )
		{
			Stats.AwardPurchase( ProductEnum );		
		}

		GetInstance().OfflinePurchaseState[ ProductEnum ] = bProductPurchased;
	}
}
