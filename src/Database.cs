using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's content: fighter and flail prefabs, the chain every fighter gets, and the AI
/// profiles. List index is the unlock index and the store index, so the lists are kept in name
/// order.
/// </summary>
public class Database : MonoBehaviour
{
    public List<Fighter> fighters;
    public List<Weapon> weapons;
    public GameObject weaponChain;
    public EnemyBehaviour playerBehaviour;
    public List<EnemyBehaviour> enemyBehaviours;

    public void LoadFromResources()
    {
        fighters = Load<Fighter>("Fighters");
        weapons = Load<Weapon>("Weapons");
    }

    static List<T> Load<T>(string path) where T : Component
    {
        List<T> list = new List<T>();
        foreach (GameObject prefab in Resources.LoadAll<GameObject>(path))
        {
            T component = prefab.GetComponent<T>();
            if (component != null)
            {
                list.Add(component);
            }
        }
        // Ordinal order: names must be zero-padded ("fighter_02" before "fighter_10").
        list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        return list;
    }
}
