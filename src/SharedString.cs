/*
 * Asset-menu ScriptableObject holding one shared string through SharedVariable.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "SharedSrting", menuName = "Scriptable Objects/Shared Vars/SharedString")]
public class SharedString : SharedVariable<string>
{
    
}
