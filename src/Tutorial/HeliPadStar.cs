/*
 * Acts as a pickup star. Initialize spawns a hidden effect from Resources under the given parent,
 * 0.1 below the star, and must run before any trigger because OnTriggerEnter uses that effect. The
 * first trigger entry while enabled hides the mesh, shows the effect and calls gainStarAction; two
 * seconds later both effect and star are hidden.
 */
using UnityEngine;

namespace Tutorial
{
	public class HeliPadStar : MonoBehaviour {
		
		public System.Action gainStarAction;
		
		bool isEnabled = false;
		
		GameObject StarEffect;
		Transform parentTrans;
		
		public void Initialize(Transform trans)
		{
			isEnabled = true;
			parentTrans = trans;
			StarEffect = Instantiate(Resources.Load("Tutorial/GoldStar_Effect")) as GameObject;
			StarEffect.transform.parent = parentTrans;
			StarEffect.transform.position = new Vector3(transform.position.x, transform.position.y - 0.1f, transform.position.z);
			StarEffect.transform.localScale = new Vector3(1,1,1);
			StarEffect.SetActive(false);
		}
		
		public bool IsEnable()
		{
			return isEnabled;
		}
		
		public void ReSetEffectPostion()
		{
			StarEffect.transform.position = new Vector3 (transform.position.x, transform.position.y - 0.1f, transform.position.z);
		}
		
		public void EnableObject()
		{
			isEnabled = true;
			gameObject.SetActive(true);
			GetComponent<MeshRenderer>().enabled = true;
		}
		
		public void DisableObject()
		{
			gameObject.SetActive(false);
		}
		
		void DestroyEffect()
		{
			StarEffect.SetActive(false);
			gameObject.SetActive(false);
		}
		
		void OnTriggerEnter(Collider other)
		{
			// The flag is cleared on the first hit, so further contacts during those two seconds
			// neither replay the effect nor call the action again.
			if(isEnabled == false)
				return;
			
			isEnabled = false;
			GetComponent<MeshRenderer>().enabled = false;
			StarEffect.SetActive(true);
			Invoke("DestroyEffect", 2.0f);
			
			if(gainStarAction != null)
				gainStarAction();
		}
	}
}// namespace
