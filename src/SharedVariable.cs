/*
 * ScriptableObject holding one serialized value of type T. SetValue stores a new value and invokes
 * OnValueChanged only when object.Equals reports a difference.
 */
using System;
using UnityEngine;


public class SharedVariable<T> : ScriptableObject
{
    [SerializeField]
    private T value;
    private Action<T> OnValueChanged;
    public T GetValue()
    {
        return value;
    }

    public void SetValue(T newValue)
    {
        if (!object.Equals(this.value, newValue))
        {
            this.value = newValue;
            OnValueChanged?.Invoke(value);
        }
    }
}
