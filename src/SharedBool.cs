/*
 * Asset-menu ScriptableObject holding one shared bool through SharedVariable.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "SharedBool", menuName = "Scriptable Objects/Shared Vars/SharedBool")]
public class SharedBool : SharedVariable<bool>
{
    
}
