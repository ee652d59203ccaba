using UnityEngine;

/// <summary>
/// Shared stat asset; each Enemy copies these values in Start, so changes at runtime do not reach
/// it.
/// </summary>
[CreateAssetMenu(fileName = "Enemy", menuName = "ScriptableObjects/Enemy", order = 1)] // easier to create SO objects
public class EnemySO : ScriptableObject
{
    public float HP;
    public float movementSpeed;
    public float damage;

}
