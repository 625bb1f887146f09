using UnityEngine;

public enum pickupType
{
    Health,
    Weapon
}

public class pickupScript : MonoBehaviour
{
    public pickupType Type;

    public void Take(Damageable taker)
    {
        if (Type == pickupType.Health && taker is Character)
            ((Character)taker).doHeal();

        gameObject.SetActive(false);
    }
}
