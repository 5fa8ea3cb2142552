/*
 * Asset-menu ScriptableObject holding one shared int through SharedVariable.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "SharedInt", menuName = "Scriptable Objects/Shared Vars/SharedInt")]
public class SharedInt : SharedVariable<int>
{
    
}
