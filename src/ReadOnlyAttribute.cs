using UnityEngine;

/// <summary>
/// Add above SerializeField to make this field read-only in Editor but visible in Inspector.
/// Optionally: set linkedBoolPropertyName to link its readonly state to a bool property instead.
/// Optionally: set indentPropertyLabel to indent the property label itself. Used only if linkedBoolPropertyName specified.
/// </summary>
public class ReadOnlyAttribute : PropertyAttribute
{
    public string linkedBoolPropertyName;
    
    public bool inverseLinkedBoolValue;
    
    public bool indentPropertyLabel = true;
    
    public ReadOnlyAttribute() { }
    
    /// <summary>
    /// Passing a bool property name makes the read-only state follow that property. Label
    /// indentation defaults to off here, while the parameterless form keeps it on.
    /// </summary>
    public ReadOnlyAttribute(string linkedBoolPropertyName, bool inverseLinkedBoolValue = false, bool indentPropertyLabel = false)
    {
        this.linkedBoolPropertyName = linkedBoolPropertyName;
        this.inverseLinkedBoolValue = inverseLinkedBoolValue;
        this.indentPropertyLabel = indentPropertyLabel;
    }
}
