/*
 * Marker type whose Obsolete attribute makes any use a compile error.
 */
using System;
using UnityEngine;

[Obsolete("Plates are no longer created with this item. Please refer DragAndDropItem and PlateCell.", true)]
public class PlateItem : DragAndDropItem
{
}
