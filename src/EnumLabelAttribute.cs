/*
 * Attribute for fields or enums that stores a display label and an optional integer order, empty
 * by default.
 */
using UnityEngine;  

[System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Enum)]
public class EnumLabelAttribute : PropertyAttribute {
    public string label;
    public int[] order = {};

    public EnumLabelAttribute(string label){
        this.label = label;
    }
    public EnumLabelAttribute(string label, params int[] order){
        this.label = label;
        this.order = order;
    }
}
