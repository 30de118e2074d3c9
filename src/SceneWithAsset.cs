/*
 * Base for scene components that wait for a global loading sequence before they set themselves up.
 * WaitLoading must be run as a coroutine. It optionally counts this object as a linker and polls
 * every frame until the scene load is complete. It then calls LinkObject, waits until the global
 * count of completed links reaches the expected count, and calls InitScene. The recursive helpers
 * apply a font to a whole hierarchy or find a child by name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class SceneWithAsset : MonoBehaviour {
	protected bool isInitScene = false;

	protected virtual void ChangeObjectName() {
	}

	/// <summary>
	/// Walks the whole subtree depth-first and sets the font on every Text found, root included.
	/// </summary>
	protected void FindAndRegisterFont(Transform root, Font uiFont) {
		Text text = root.GetComponent<Text> ();
		if (text != null) {
			text.font = uiFont;
		}
		for (int i = 0; i < root.childCount; i++) {
			FindAndRegisterFont (root.GetChild (i), uiFont);
		}
	}

	/// <summary>
	/// Depth-first, pre-order search that returns the first node with an exactly matching name. The
	/// childCount argument limits how many of root's children are checked, while the recursive
	/// calls always pass each child's full count.
	/// </summary>
	protected Transform FindChild(Transform root, int childCount, string childName) {
		if (root.name.Equals (childName)) {
			return root;
		} else {
			for (int i=0; i<childCount; i++) {
				Transform child = root.GetChild (i);
				Transform result = FindChild (child, child.childCount, childName);
				if (result != null) {
					return result;
				}
			}
		}
		return null;
	}

	protected virtual void InitScene() {
	}

	protected virtual void LinkObject() {
	}

	protected virtual void LinkTextFont() {
	}

	protected IEnumerator WaitLoading(bool isLinkObject) {
		bool isEnd = false;
		isInitScene = true;
		if (isLinkObject) {
			// The count must be raised before the wait, so the later check expects this object's
			// link too.
			Global.GlobalInstance.Instance.LinkObjectCount++;
		}
		while (!isEnd) {
			// The yield comes before each check, so at least one frame passes even when loading is
			// already complete.
			yield return null;
			if (Global.GlobalInstance.Instance.SceneLoadComplete) {
				isEnd = true;
			}
		}
		isEnd = false;
		LinkObject ();
		while (!isEnd) {
			yield return null;
			if (Global.GlobalInstance.Instance.CurrentLinkObjectCount >= Global.GlobalInstance.Instance.LinkObjectCount) {
				isEnd = true;
			}
		}
		InitScene ();
	}
}
