/*
 * Empty subclass grouping UI load watchers; behaviour is inherited unchanged.
 */
using UnityEngine;

public class AsyncLoadLevelCheck_UI :AsyncLoadLevelCheck
{
}
