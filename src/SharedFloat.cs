/*
 * Asset-menu ScriptableObject holding one shared float through SharedVariable.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "SharedFloat", menuName = "Scriptable Objects/Shared Vars/SharedFloat")]
public class SharedFloat : SharedVariable<float>
{
    
}
