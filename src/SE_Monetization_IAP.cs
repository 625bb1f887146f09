using UnityEngine;

/// <summary>
/// In-app purchases. A paid result unlocks the character the shop is buying and refreshes the stores.
/// </summary>
public class SE_Monetization_IAP : MonoBehaviour {

    public static SE_Monetization_IAP instance;

    private void Awake()
    {
        if (instance == null)   // a second GAME object destroys itself
            instance = this;
    }

    private void Start()
    {
        // every character needs a product, since the shop reads its price unchecked
        foreach (GameObject character in INVENTORY.instance.Characters)
            AndroidInAppPurchaseManager.Instance.AddProduct(character.GetComponent<ShopItem>().SKU);
        AndroidInAppPurchaseManager.Instance.ActionProductPurchased += OnProductPurchased;
    }

    private void OnDestroy()
    {
        AndroidInAppPurchaseManager.Instance.ActionProductPurchased -= OnProductPurchased;
    }

    public void Purchase(string sku)
    {
        AndroidInAppPurchaseManager.Instance.Purchase(sku);
    }

    private void OnProductPurchased(BillingResult result)
    {
        // The item is read by reference: the shop may have destroyed its preview meanwhile.
        ShopItem item = CharacterMenu.BeingPurchased;
        if (!result.IsSuccess || ReferenceEquals(item, null) || item.SKU != result.SKU)
            return;

        PlayerPrefs.SetInt(item.Name, 1);
        TOOLS.CallMethodOnAll("OnUpdateStores");
    }
}
