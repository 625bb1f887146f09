using UnityEngine;

// Marks the shop display parts of a weapon prefab; previews remove it.
public class ShopUiObject : MonoBehaviour
{
}
