/*
 * GraphicRaycaster whose sortOrderPriority returns the priority field set in the inspector instead
 * of the base calculation.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// GraphicRaycasterの優先度拡張クラス
/// </summary>
public class GraphicRaycasterExtendPriority : GraphicRaycaster {
    public int priority;

    public override int sortOrderPriority{
       get{
          return priority;
       }        
    }
}
