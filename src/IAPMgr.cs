/*
 * Handles Unity IAP purchase callbacks. A completed purchase credits paid stone through PlayerMgr
 * by product id, marks hasPurchased, hides the banner ad and saves IAP data, while a failure only
 * logs and shows an alert.
 */
using UnityEngine;
using UnityEngine.Purchasing;

///==========

public class IAPMgr : SingletonMonoBehaviour<IAPMgr>{

    ////=========
    /// Field

	public bool hasPurchased;


    /// << public projective methods >> ///
    //=========

    public void OnPurchaseComplete(Product product){
		Debug.Log(product.definition.id + ": purchased ");
		// Unrecognised ids credit nothing, but the flag, banner and save steps below still run.
		switch(product.definition.id){
			case "grasstier01": 
				PlayerMgr.Instance.addPaidStone(1000);
				break;
			case "grasstier03": 
				PlayerMgr.Instance.addPaidStone(3150);
				break;
			case "grasstier05": 
				PlayerMgr.Instance.addPaidStone(5250);
				break;
			case "grasstier10": 
				PlayerMgr.Instance.addPaidStone(11000);
				break;
			case "grasstier20": 
				PlayerMgr.Instance.addPaidStone(22000);
				break;
		}
		hasPurchased = true;
		AdMgr.Instance.showAdmobBanner(false);
		SaveMgr.Instance.saveIAPdata();
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason reason) {
		Debug.Log(product.definition.id + ": purchase failed ");
		ViewMgr.Instance.showAlartMsg("purchase failed." , 1.4f);
	}

}
//=========
/// end of script
