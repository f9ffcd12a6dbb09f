/*
 * Declares an empty view class that adds nothing to MyUIUnit_MultiViewBase, so all its behavior is
 * inherited.
 */
using UnityEngine;

public class View_New_Friend_Recommend : MyUIUnit_MultiViewBase {
}
