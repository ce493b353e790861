/*
 * Declares a Text subclass that adds no members of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedText : Text {

}
