/*
 * Every half second, checks whether the particle system or any of its children is still alive, and
 * once none is, deactivates or destroys the GameObject.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
	public bool OnlyDeactivate;
	
	void OnEnable()
	{
		// Runs on every enable, so an object that was only deactivated starts checking again when
		// re-enabled.
		StartCoroutine("CheckIfAlive");
	}
		
	IEnumerator CheckIfAlive ()
	{
		ParticleSystem ps = GetComponent<ParticleSystem>();
		
		while(ps != null)
		{
			yield return new WaitForSeconds(0.5f);
			
	        if(!ps.IsAlive(true))
	        {
				if(OnlyDeactivate)
				{							
        			this.gameObject.SetActive(false);
				}
				else
				{
					GameObject.Destroy(gameObject);
				}
				break;
	        }
		}
	}	
}
