using UnityEngine;

/// <summary>
/// A building the player must destroy. The first time its health reaches zero it leaves
/// GameManager.destructibles, whose emptying completes the mission; the building stays in the scene.
/// </summary>
public class Building_Destructible : MonoBehaviour
{
    public int health = 30;
    [HideInInspector] public bool destroyed;

    public void CallDamage(int damage)
    {
        health -= damage;

        if (health <= 0 && !destroyed)
        {
            destroyed = true;
            GameManager.instance.destructibles.Remove(gameObject);
        }
    }
}
