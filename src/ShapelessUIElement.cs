/*
 * An abstract UIComponent that declares no members of its own.
 */
using UnityEngine;

public abstract class ShapelessUIElement : UIComponent
{

}
