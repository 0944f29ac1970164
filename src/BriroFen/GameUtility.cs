/*
 * Helpers used by the window scripts. FindDeepChild searches depth first for a descendant
 * transform by name or by slash path, and its typed form returns a component on that transform.
 * DelayToInvokeDo is a coroutine that runs an action after a delay. AddChildToTarget reparents a
 * child and resets its local position, rotation and scale.
 */
using UnityEngine;
using System;
using System.Collections;

namespace BriroFen
{
    public static class GameUtility
    {
        /// <summary>
        /// Finds a descendant by name or by a path such as "Top/Coin/cnt", depth first, whether it
        /// is active or not.
        /// </summary>
        public static Transform FindDeepChild(GameObject root, string childName)
        {
            // Transform.Find resolves a direct child name or a relative path, so a match at this
            // level wins before any subtree is searched.
            Transform found = root.transform.Find(childName);
            if (found != null)
                return found;
            foreach (Transform child in root.transform)
            {
                found = FindDeepChild(child.gameObject, childName);
                if (found != null)
                    return found;
            }
            return null;
        }

        public static T FindDeepChild<T>(GameObject root, string childName) where T : Component
        {
            Transform found = FindDeepChild(root, childName);
            return found == null ? null : found.GetComponent<T>();
        }

        public static IEnumerator DelayToInvokeDo(Action action, float delaySeconds)
        {
            yield return new WaitForSeconds(delaySeconds);
            action();
        }

        public static void AddChildToTarget(Transform target, Transform child)
        {
            child.parent = target;
            child.localPosition = Vector3.zero;
            child.localEulerAngles = Vector3.zero;
            child.localScale = Vector3.one;
        }
    }
}
